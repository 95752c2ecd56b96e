/*
 * Opens the first DirectShow video input device and keeps its latest frame both at full size and
 * scaled to 400x300. A background thread compares consecutive scaled frames every 100 ms and feeds
 * a motion flag to a StateMachine. When the state machine raises its snapshot event, ImageCount
 * becomes 1. AcquireImage then saves the full-size frame as a temporary TIFF, loads it through the
 * OCR engine and returns a page image, clearing that flag and resetting the state machine. The
 * frame fields are shared by the capture callback, the detection thread and callers. The frame
 * writes and the save are guarded by thisLock.
 */
using System;
using System.Threading;

using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Imaging;
using AForge.Imaging.Filters;

using System.IO;
using BelsaVan.Properties;
using CAPI_PInvoke;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace BelsaVan.Model
{
  //! This class offers a Camera object that listens for motions and determines
  //  picture-taking events.  When such an event occurs, this class
  //! takes a picture and sends it to OCR.
  
  internal class Camera : IScanner, IImageSource, IDisposable
  {
    private AForge.Video.DirectShow.VideoCaptureDevice videoSource;
    private static Camera s_theCamera = null;
    private Bitmap webcamFrameLarge;
    private Bitmap webcamFrameManaged;
    /// <summary>
    /// Starts as a blank 400x300 image so DetectRest can clone it even before the first camera
    /// frame arrives.
    /// </summary>
    private UnmanagedImage webcamFrame = UnmanagedImage.FromManagedImage(new Bitmap(400, 300));
    private object thisLock = new object();
    private bool m_isConnected;
    //! automatic OCR
    private StateMachine myStateMachine;
    private SoundPlayer soundPlayer;
    string m_temporaryImageFileName;
    /// <summary>
    /// Set by the snapshot event and cleared by AcquireImage; ImageCount reports it as 1 or 0.
    /// </summary>
    bool m_hasNewObject;
    /// <summary>
    /// Loop condition of DetectRest; only Dispose(true) clears it.
    /// </summary>
    private bool restDetectionActive;

    //! Camera instance as Singleton
    /*!
     * Only one instance of the Camera may exist at a time.
     */
    public static Camera TheCamera
    {
      get
      {
        // Created lazily only if Instantiate has not already set the field.
        if (s_theCamera == null)
          s_theCamera = new Camera();
        return s_theCamera;
      }
    }

    //!Forced instantiation (called in startup)
    public static void Instantiate()
    {
      s_theCamera = new Camera();
    }

    //! Constructor
    /*!
     * Acquire operating system resources here (files, devices, threads,...)
     */
    private Camera()
    {
      // Derives a ".tif" path from a fresh temporary file name; every AcquireImage overwrites this
      // one file.
      m_temporaryImageFileName = Path.ChangeExtension(Path.GetTempFileName(), ".tif");
      try
      {
        AForge.Video.DirectShow.FilterInfoCollection videoDevices = new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
        if (videoDevices != null)
        {
          // Takes the first device. With no devices, the index throws, and the empty catch leaves
          // m_isConnected false and the sound player, state machine and detection thread
          // uncreated.
          videoSource = new AForge.Video.DirectShow.VideoCaptureDevice(videoDevices[0].MonikerString);
          // set NewFrame event handler
          videoSource.NewFrame += new AForge.Video.NewFrameEventHandler(videoSource_NewFrame);
          // start the video source
          videoSource.Start();
          m_isConnected = true;
          soundPlayer = new SoundPlayer();
          soundPlayer.SoundLocation = "camera_click.wav";
          myStateMachine = new StateMachine();
          myStateMachine.OnSnapshot+=new StateMachine.SnapshotDelegate(sm_OnSnapshot);
          restDetectionActive = true;
          // Runs as a foreground thread until restDetectionActive is cleared.
          Thread restDetectionThread = new Thread(new ThreadStart(this.DetectRest));
          restDetectionThread.Start();
        }
      }
      catch (Exception)
      {
      }

    }

    /// <summary>
    /// Runs for each captured frame. The frame is cloned so it outlives the event, kept at full
    /// size for AcquireImage, and scaled by nearest neighbour to the 400x300 size DetectRest
    /// compares.
    /// </summary>
    private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
    {
      lock(thisLock)
      {
        webcamFrameLarge = (Bitmap) eventArgs.Frame.Clone();
        ResizeNearestNeighbor filter = new ResizeNearestNeighbor(400,300);
        webcamFrameManaged = filter.Apply(webcamFrameLarge);
        webcamFrame = UnmanagedImage.FromManagedImage(webcamFrameManaged);
      }
    }

    public void DetectRest()
    {
      Bitmap blankFrame = new Bitmap(400, 300);
      UnmanagedImage previousFrame = UnmanagedImage.FromManagedImage(blankFrame);
      // On the first pass this clone becomes previousFrame, so the blank frame above is replaced
      // before any comparison.
      UnmanagedImage currentFrame = webcamFrame.Clone();
      while(restDetectionActive)
      {
        Thread.Sleep(100);
        previousFrame = currentFrame;
        // Reads the shared field without a lock, taking a reference to whatever frame the callback
        // last stored.
        currentFrame = webcamFrame;
        ImageProcessor processor = new ImageProcessor(previousFrame, currentFrame);
        processor.DifferenceRaw();
        processor.Difference();
        bool hasMotion = processor.hasMotion();

        myStateMachine.transition(hasMotion);
        GC.Collect();
        GC.WaitForPendingFinalizers();
      }
    }

    /// <summary>
    /// Only raises the flag; the picture is taken when a caller sees ImageCount 1 and calls
    /// AcquireImage.
    /// </summary>
    private void sm_OnSnapshot(CameraSnapshotArgs sa)
    {
      m_hasNewObject = true;
    }

    /// Returns the last picture taken by the camera
    /// <returns></returns>
    public IPageImage AcquireImage()
    {
      m_hasNewObject = false;
      if (ScanProgress != null)
      {
        // Progress is reported as 50 before the save and 100 after loading.
        ScanProgress(this, new ScanProgressEvent(50));
      }

      // play a sound
      try
      {
        // Any playback exception is swallowed, so a missing sound file does not stop acquisition.
        soundPlayer.Play();
      }
      catch (Exception)
      {
      }

      myStateMachine.Reset(); // resets the stateMachine

      IImageSource img;
      // copy frame
      lock (thisLock)
      {
         // Saved under the lock so the callback cannot replace the full-size frame mid-save. If no
         // frame has arrived yet, webcamFrameLarge is still null and this throws.
         webcamFrameLarge.Save(m_temporaryImageFileName, ImageFormat.Tiff);
      }
      img = CsdkOcrEngine.Engine.LoadImageFile(m_temporaryImageFileName);
        

      if (ScanProgress != null)
      {
        ScanProgress(this, new ScanProgressEvent(100));
      }
      IPageImage pageImage = img.AcquireImage();
      // The page image is taken before the loaded source is disposed.
      img.Dispose();
      return pageImage;
    }

    public string Manufacturer
    {
      get { return "Other Manufacturer"; }
    }
    public string Model
    {
      get { return "Other Camera Model"; }
    }

    public event ScanProgressEventHandler ScanProgress;

    public bool IsConnected
    {
      get { return m_isConnected; }
    }

    public int ImageCount
    {
      get { return m_hasNewObject ? 1 : 0; }
    }

    public override string ToString()
    {
      return Manufacturer + ' ' + Model;
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private bool disposed = false;

    /// <summary>
    /// Both paths signal the video source to stop, but only an explicit Dispose ends the detection
    /// loop. A second call does nothing because of the disposed flag.
    /// </summary>
    public void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {          
          restDetectionActive = false;          
        }
        if (videoSource!=null)
        {
          videoSource.SignalToStop();
          videoSource = null;
        }
      }
      disposed = true;
    }

    ~Camera()
    {
      Dispose(false);
    }

    #endregion
  }
}
