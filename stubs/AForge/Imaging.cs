// Stand-in for AForge.Imaging (AForge.NET is not served by NuGet here): images kept as grey
// values, which is all the frame comparison of the callers needs.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge
{
    /// <summary>
    /// Moves the pixels of a bitmap to and from an array of 32 bpp ARGB values, row after row.
    /// </summary>
    internal static class Pixels
    {
        public static int[] Read(Bitmap image)
        {
            int w = image.Width, h = image.Height;
            int[] pixels = new int[w * h];
            BitmapData data = image.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * w, w);
            image.UnlockBits(data);
            return pixels;
        }

        public static Bitmap Write(int[] pixels, int w, int h)
        {
            Bitmap image = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData data = image.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++)
                Marshal.Copy(pixels, y * w, data.Scan0 + y * data.Stride, w);
            image.UnlockBits(data);
            return image;
        }
    }
}

namespace AForge.Imaging
{
    /// <summary>
    /// An image as one grey value (0..255) per pixel.
    /// </summary>
    public class UnmanagedImage
    {
        internal readonly int Width;
        internal readonly int Height;
        internal readonly byte[] Grey;

        private UnmanagedImage(int width, int height, byte[] grey)
        {
            Width = width;
            Height = height;
            Grey = grey;
        }

        public static UnmanagedImage FromManagedImage(Bitmap image)
        {
            int[] argb = Pixels.Read(image);
            byte[] grey = new byte[argb.Length];
            for (int i = 0; i < argb.Length; i++)
            {
                int c = argb[i];
                grey[i] = (byte)((((c >> 16) & 255) * 299 + ((c >> 8) & 255) * 587 + (c & 255) * 114) / 1000);
            }
            return new UnmanagedImage(image.Width, image.Height, grey);
        }

        public UnmanagedImage Clone()
        {
            return new UnmanagedImage(Width, Height, (byte[])Grey.Clone());
        }
    }
}

namespace AForge.Imaging.Filters
{
    public class ResizeNearestNeighbor
    {
        private readonly int newWidth;
        private readonly int newHeight;

        public ResizeNearestNeighbor(int newWidth, int newHeight)
        {
            this.newWidth = newWidth;
            this.newHeight = newHeight;
        }

        /// <summary>
        /// Returns a new bitmap of the set size; each pixel takes the source pixel it falls on.
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            int w = image.Width, h = image.Height;
            int[] source = Pixels.Read(image);
            int[] result = new int[newWidth * newHeight];
            for (int y = 0; y < newHeight; y++)
            {
                int sourceRow = (y * h / newHeight) * w;
                for (int x = 0; x < newWidth; x++)
                    result[y * newWidth + x] = source[sourceRow + x * w / newWidth];
            }
            return Pixels.Write(result, newWidth, newHeight);
        }
    }
}
