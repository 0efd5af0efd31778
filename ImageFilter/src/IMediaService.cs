/*
 * Contract for resizing or cropping encoded image bytes to a width and height.
 */
namespace ImageFilter
{
    public interface IMediaService
    {
        byte[] GetResizeImg(byte[] imageData, float width, float height);

        byte[] GetCrop(byte[] imageData, float width, float height);

    }
}
