namespace AxSC_MVCAM1Lib
{
    using System.Windows.Forms;
    using SC_MVCAM1Lib;

    public delegate void _DSC_MVCam1Events_NewObjectDetectedEventHandler(object sender, _DSC_MVCam1Events_NewObjectDetectedEvent e);

    public class _DSC_MVCam1Events_NewObjectDetectedEvent
    {
    }

    /// <summary>
    /// Windows Forms wrapper of the camera control. The device behind it is SceyeDevice, whose
    /// events arrive through the connection point via _DSC_MVCam1Events_EventProvider.
    /// </summary>
    public class AxSC_MVCam1 : Control
    {
        private readonly SceyeDevice device = new SceyeDevice();

        /// <summary>
        /// Raised on the device's thread when a new object lies under the camera.
        /// </summary>
        public event AxSC_MVCAM1Lib._DSC_MVCam1Events_NewObjectDetectedEventHandler NewObjectDetected;

        public AxSC_MVCam1()
        {
            new _DSC_MVCam1Events_EventProvider(device).add_NewObjectDetected(
                new SC_MVCAM1Lib._DSC_MVCam1Events_NewObjectDetectedEventHandler(RaiseOnNewObjectDetected));
        }

        private void RaiseOnNewObjectDetected()
        {
            AxSC_MVCAM1Lib._DSC_MVCam1Events_NewObjectDetectedEventHandler handler = NewObjectDetected;
            if (handler != null)
                handler(this, new _DSC_MVCam1Events_NewObjectDetectedEvent());
        }

        /// <summary>
        /// 0 driver failed, 1 no camera, 2 camera failed to open, 3 camera open.
        /// </summary>
        public int GetConnectionStatus()
        {
            return device.GetConnectionStatus();
        }

        /// <summary>
        /// 0 switches the detection of new objects off, other values switch it on.
        /// </summary>
        public void SetAutoDetection(int mode)
        {
            device.SetAutoDetection(mode);
        }

        public void SetSaveDPI(int dpi)
        {
            device.SetSaveDPI(dpi);
        }

        public void SetSaveColorMode(int colorMode)
        {
            device.SetSaveColorMode(colorMode);
        }

        /// <summary>
        /// 1 once brightness and focus have settled.
        /// </summary>
        public int GetAutoBrightnessSteadyState()
        {
            return device.GetAutoBrightnessSteadyState();
        }

        /// <summary>
        /// Saves the current picture to path as TIFF.
        /// </summary>
        public void GetLastFrameExt(ref string path, int mode)
        {
            device.GetLastFrameExt(ref path, mode);
        }
    }
}
