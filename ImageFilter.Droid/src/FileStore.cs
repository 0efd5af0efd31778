/*
 * Saves image bytes under the given name in an "Image Filter" folder at the root of external
 * storage, then returns the full path of the written file.
 */
using System;
using System.IO;
using ImageFilter.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(FileStore))]
namespace ImageFilter.Droid
{
    public class FileStore : IFileStore
    {
        public string GetFilePath(byte[] img, string fileName)
        {
            string localpath =
              Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Image Filter");
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(localpath);
            string localFilename =
              Path.Combine(localpath, fileName);
            // An existing file with the same name is overwritten.
            File.WriteAllBytes(localFilename, img);
            return localFilename;
        }
    }
}
