// Stand-in for Plugin.Media, which no registry serves here: the phone's gallery. It asks on standard
// input for the path of the photo to pick; an empty line cancels, and the pick returns null.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Gallery Current { get; } = new Gallery();
    }

    public class Gallery
    {
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            Console.WriteLine("gallery: path of the photo to pick (empty line cancels)?");
            string path = Console.ReadLine();
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() { return File.OpenRead(Path); }

        public void Dispose() { }
    }
}
