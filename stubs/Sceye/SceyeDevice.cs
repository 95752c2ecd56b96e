// Stand-in for the Sceye document camera behind the control's type library (compiled into
// Interop.SC_MVCAM1Lib). There is no camera: when the environment setting BELSAVAN_SCEYE_DIR
// names an existing folder, the camera counts as open and the folder's images are what lies under
// it; each image that appears in the folder later is a new object, and the newest image is the
// current picture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace SC_MVCAM1Lib
{
    internal sealed class SceyeDevice : IConnectionPointContainer, IConnectionPoint
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };
        private readonly string folder = Environment.GetEnvironmentVariable("BELSAVAN_SCEYE_DIR");
        private readonly Dictionary<int, _DSC_MVCam1Events> sinks = new Dictionary<int, _DSC_MVCam1Events>();
        private readonly HashSet<string> seen = new HashSet<string>();
        private int nextCookie = 1;
        private volatile bool autoDetection = true;
        private volatile string current;
        private int dpi;

        public SceyeDevice()
        {
            if (GetConnectionStatus() != 3)
                return;
            // Images already in the folder are no new objects; the last one is the current picture.
            foreach (string file in ImageFiles())
                if (seen.Add(file))
                    current = file;
            Thread watcher = new Thread(Watch);
            watcher.IsBackground = true;
            watcher.Start();
        }

        public int GetConnectionStatus()
        {
            return !string.IsNullOrEmpty(folder) && Directory.Exists(folder) ? 3 : 1;
        }

        public void SetAutoDetection(int mode)
        {
            autoDetection = mode != 0;
        }

        public void SetSaveDPI(int dpi)
        {
            this.dpi = dpi;
        }

        public void SetSaveColorMode(int colorMode)
        {
            // The pictures are saved in the colours of their files.
        }

        /// <summary>
        /// Brightness needs no settling for pictures from files.
        /// </summary>
        public int GetAutoBrightnessSteadyState()
        {
            return 1;
        }

        public void GetLastFrameExt(ref string path, int mode)
        {
            string file = current;
            if (file == null)
                throw new COMException("No picture under the camera.");
            using (Stream stream = File.OpenRead(file))
            using (Image image = Image.FromStream(stream))
            using (Bitmap frame = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(frame))
                    graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                // Mono's libgdiplus writes no resolution into TIFF files; .NET does.
                if (dpi > 0)
                    frame.SetResolution(dpi, dpi);
                frame.Save(path, ImageFormat.Tiff);
            }
        }

        private List<string> ImageFiles()
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
                if (Array.IndexOf(ImageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    files.Add(file);
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        /// <summary>
        /// Looks for new images twice a second while detection is on, and tells the sinks.
        /// </summary>
        private void Watch()
        {
            while (true)
            {
                Thread.Sleep(500);
                if (!autoDetection || !Directory.Exists(folder))
                    continue;
                bool found = false;
                foreach (string file in ImageFiles())
                    if (seen.Add(file))
                    {
                        current = file;
                        found = true;
                    }
                if (!found)
                    continue;
                List<_DSC_MVCam1Events> advised;
                lock (sinks)
                    advised = new List<_DSC_MVCam1Events>(sinks.Values);
                foreach (_DSC_MVCam1Events sink in advised)
                    sink.NewObjectDetected();
            }
        }

        #region Connection point for _DSC_MVCam1Events

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_DSC_MVCam1Events).GUID)
                throw new COMException("No such connection point.", unchecked((int)0x80040200));
            ppCP = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(_DSC_MVCam1Events).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            _DSC_MVCam1Events sink = pUnkSink as _DSC_MVCam1Events;
            if (sink == null)
                throw new COMException("The sink does not implement _DSC_MVCam1Events.", unchecked((int)0x80040202));
            lock (sinks)
            {
                pdwCookie = nextCookie++;
                sinks.Add(pdwCookie, sink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
                sinks.Remove(dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
