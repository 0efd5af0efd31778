/*
 * Takes image bytes and a file name and returns a path.
 */
namespace ImageFilter
{
    public interface IFileStore
    {
        string GetFilePath(byte[] img, string fileName);
    }
}
