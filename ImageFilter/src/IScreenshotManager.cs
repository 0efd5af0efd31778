/*
 * Contract that returns a screen capture as bytes, which ProcessPage then crops.
 */
namespace ImageFilter
{
    public interface IScreenshotManager
    {
        byte[] Capture();
    }
}
