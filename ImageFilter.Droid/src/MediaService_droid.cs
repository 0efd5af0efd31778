using Android.Graphics;
using System.IO;
using System;
using ImageFilter.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(MediaService_droid))]
namespace ImageFilter.Droid
{
    internal class MediaService_droid : IMediaService
    {
        /// <summary>
        /// Returns the input bytes unchanged if decoding or scaling throws.
        /// </summary>
        public byte[] GetResize(byte[] imageData, float width, float height)
        {
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true };
                var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
                return CreateImage(bitmap, width, height);

            }
            catch (Exception)
            {
                return imageData;
            }
        }
        /// <summary>
        /// Unlike the byte-array overloads, this returns an empty array on failure.
        /// </summary>
        public byte[] ResizeImage(string imagePath, float width, float height)
        {
            try
            {

                BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true };
                var bitmap = BitmapFactory.DecodeFile(imagePath, options);
                return CreateImage(bitmap, width, height);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Fits the longer side to the requested size and keeps the aspect ratio. For example,
        /// 3000x2000 scaled to width 600 gives ratio 5, so the result is 600x400. Ignores height
        /// when the image is landscape or square.
        /// </summary>
        private Byte[] CreateImage(Bitmap bitmap, float width, float height)
        {
            float newHeight = 0f; float newWidth = 0f;

            int originalHeight = bitmap.Height;
            int originalWidth = bitmap.Width;

            if (originalHeight > originalWidth)
            {
                newHeight = height;
                float ratio = originalHeight / height;
                // Integer pixel counts are divided by a float here, so the division is done in
                // floating point.
                newWidth = originalWidth / ratio;
            }
            else
            {
                newWidth = width;
                float ratio = originalWidth / width;
                newHeight = originalHeight / ratio;
            }
            // Truncates rather than rounds. If a side falls to 0 px, CreateScaledBitmap throws and
            // the caller's catch takes over.
            int h = (int)newHeight;
            int w = (int)newWidth;
            var scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, w, h, true);
            // The source bitmap is recycled as soon as the scaled copy exists, so it cannot be
            // used after this point.
            bitmap.Recycle();
            // create a stream to get the data out of the image 
            using (MemoryStream ms = new MemoryStream())
            {
                // push the image data into the stream as PNG
                scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                // Recycling after Compress is safe because the PNG bytes are already in the
                // stream.
                scaledBitmap.Recycle();


                // Now we're going to turn that stream into an array of bytes 
                return ms.ToArray();
            }
        }
        public byte[] GetCrop(byte[] imageData, float width, float height)
        {
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true };
                var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
                return CropImg(bitmap, width, height);
            }
            catch (Exception)
            {
                return imageData;
            }
        }
        public byte[] GetResizeImg(byte[] imageData, float width, float height)
        {
            try
            {

                BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true };
                var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
                return SizeImage(bitmap, width, height);

            }
            catch (Exception)
            {
                return imageData;
            }
        }
        /// <summary>
        /// Stretches to the exact width and height given, without keeping the aspect ratio.
        /// </summary>
        private Byte[] SizeImage(Bitmap bitmap, float width, float height)
        {
            int setHeight = (int)height;
            int setWidth = (int)width;

            var scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, setWidth, setHeight, true);
            bitmap.Recycle();
            // create a stream to get the data out of the image 
            using (MemoryStream ms = new MemoryStream())
            {
                // push the image data into the stream as PNG
                scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                scaledBitmap.Recycle();


                // Now we're going to turn that stream into an array of bytes 
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Keeps the full width and the top rows down to the given height. A height larger than the
        /// bitmap makes CreateBitmap throw, and GetCrop then returns the original bytes.
        /// </summary>
        private Byte[] CropImg(Bitmap bitmap, float width, float height)
        {
            int setHeight = (int)height;
            int setWidth = bitmap.Width;
            Bitmap croppedBitmap;
            try
            {
                croppedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, setWidth, setHeight);
            }
            finally
            {
                // Recycled also when CreateBitmap throws, so the source is never left behind.
                bitmap.Recycle();
            }
            // create a stream to get the data out of the image 
            using (MemoryStream ms = new MemoryStream())
            {
                // push the image data into the stream as PNG
                croppedBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                croppedBitmap.Recycle();


                // Now we're going to turn that stream into an array of bytes 
                return ms.ToArray();
            }
        }
    }
}
