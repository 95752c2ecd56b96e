// Stand-in for AForge.Video and AForge.Video.DirectShow (AForge.NET is not served by NuGet here).
// There is no webcam: when the environment setting BELSAVAN_WEBCAM_DIR names a folder, one video
// input device is listed that plays the image files of that folder in name order, in a loop,
// about ten frames a second; without it no device is found.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        private readonly Bitmap frame;

        public NewFrameEventArgs(Bitmap frame)
        {
            this.frame = frame;
        }

        /// <summary>
        /// Valid only while the handler runs; the device disposes it afterwards.
        /// </summary>
        public Bitmap Frame
        {
            get { return frame; }
        }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        /// <summary>
        /// DirectShow's video input device category.
        /// </summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        private readonly string monikerString;

        internal FilterInfo(string monikerString)
        {
            this.monikerString = monikerString;
        }

        /// <summary>
        /// For the frame folder device this is the folder's full path.
        /// </summary>
        public string MonikerString
        {
            get { return monikerString; }
        }
    }

    public class FilterInfoCollection : ReadOnlyCollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            string folder = Environment.GetEnvironmentVariable("BELSAVAN_WEBCAM_DIR");
            if (category == FilterCategory.VideoInputDevice && !string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                InnerList.Add(new FilterInfo(Path.GetFullPath(folder)));
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when there is no device at index.
        /// </summary>
        public FilterInfo this[int index]
        {
            get { return (FilterInfo)InnerList[index]; }
        }
    }

    public class VideoCaptureDevice
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };
        private readonly string folder;
        private volatile bool stopRequested;
        private Thread thread;

        public event NewFrameEventHandler NewFrame;

        public VideoCaptureDevice(string deviceMoniker)
        {
            folder = deviceMoniker;
        }

        /// <summary>
        /// Starts playing the frames on a background thread.
        /// </summary>
        public void Start()
        {
            if (thread != null && thread.IsAlive)
                return;
            stopRequested = false;
            thread = new Thread(Play);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The playing thread ends after the frame it is at.
        /// </summary>
        public void SignalToStop()
        {
            stopRequested = true;
        }

        private void Play()
        {
            while (!stopRequested)
            {
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.Ordinal);
                bool played = false;
                foreach (string file in files)
                {
                    if (stopRequested)
                        return;
                    if (Array.IndexOf(ImageExtensions, Path.GetExtension(file).ToLowerInvariant()) < 0)
                        continue;
                    Bitmap frame;
                    try
                    {
                        using (Stream stream = File.OpenRead(file))
                        using (Image image = Image.FromStream(stream))
                        {
                            frame = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                            using (Graphics graphics = Graphics.FromImage(frame))
                                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                        }
                    }
                    catch (Exception)
                    {
                        // A file still being written or not an image is skipped.
                        continue;
                    }
                    NewFrameEventHandler handler = NewFrame;
                    if (handler != null)
                        handler(this, new NewFrameEventArgs(frame));
                    frame.Dispose();
                    played = true;
                    Thread.Sleep(100);
                }
                if (!played)
                    Thread.Sleep(100);
            }
        }
    }
}
