/*
 * Runs three BackgroundWorker jobs for the user interface. Start performs a single scan and
 * recognition, StartStack keeps adding captures to PageStack, and RecognizePage recognizes an
 * already acquired image. Each completion handler turns its worker's outcome into a Success,
 * Failure or Cancelled event. The single scan also forwards progress. Cancel sets a flag and asks
 * the worker to stop, and the progress handlers pass that request back through CancelRequested.
 * The stack loop polls flags set by ImmediateNext and EndStack. The singleton constructor also
 * creates the SceyeScanner and Camera instances that GetScanners lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using BelsaVan.Properties;
using System.Threading;
using System.Globalization;

namespace BelsaVan.Model
{
  //! The Scan and Read Manager
  /*!
   * This class hides all the details of how to acquire paper documents.
   * It performs this task asynchronously, so it must also inform
   * the caller of its progress and similar status information.
   */
  public class ScanAndReadManager : IScanAndReadManager
  {
    private static ScanAndReadManager s_theManager;
    public static IScanAndReadManager Manager
    {
      get
      {
                if (s_theManager == null) s_theManager = new ScanAndReadManager(CsdkOcrEngine.Engine);
          return s_theManager;
      }
    }

    private IOcrEngine m_engine;
    /// <summary>
    /// Set by Cancel and reset by Start; the completion handler reads it instead of e.Cancelled.
    /// </summary>
    private bool m_cancelled;
    /// <summary>
    /// Written by EndStack and ImmediateNext on the caller's thread and polled by the stack worker
    /// loop.
    /// </summary>
    private bool m_endStack;
    private bool m_immediateNext;

    //! Constructor.
    private ScanAndReadManager(IOcrEngine engine)
    {
      m_engine = engine;
      // Only the single scan worker reports progress. The stack worker accepts cancellation
      // requests, while the recognition worker supports neither.
      worker.WorkerReportsProgress = true;
      worker.WorkerSupportsCancellation = true;
      worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
      stackWorker.WorkerReportsProgress = false;
      stackWorker.WorkerSupportsCancellation = true;
      stackWorker.DoWork += new DoWorkEventHandler(stackWorker_DoWork);
      stackWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(stackWorker_RunWorkerCompleted);
      recognitionWorker.WorkerReportsProgress = false;
      recognitionWorker.WorkerSupportsCancellation = false;
      recognitionWorker.DoWork += new DoWorkEventHandler(recognitionWorker_DoWork);
      recognitionWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(recognitionWorker_RunWorkerCompleted);
      SceyeScanner.Instantiate();
      // Creates a new Camera, which opens the video device and starts its motion detection thread.
      Camera.Instantiate();
    }

    private void recognitionWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      RecognizePageCompleteEvent completeEvent;
      // An error, or a null result (no page content), is reported as failure; e.Result can't be
      // read when e.Error is set.
      if (e.Error == null && e.Result != null)
        completeEvent =
        new RecognizePageCompleteEvent(
          RecognizePageCompleteEvent.RecognizePageResult.Success, (Page) e.Result);
      else
        completeEvent =
        new RecognizePageCompleteEvent(
          RecognizePageCompleteEvent.RecognizePageResult.Failure, null);
      if (RecognizePageComplete != null)
        RecognizePageComplete(this, completeEvent);
    }

    /// <summary>
    /// The image is disposed even if Recognize throws. That exception reaches e.Error, so the
    /// completion event reports Failure.
    /// </summary>
    private void recognitionWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      IPageImage img = (IPageImage) e.Argument;
      RecognitionSettings recSettings = new RecognitionSettings();
      recSettings.SingleColumn = !Settings.Default.ColumnSeparation;
      RecognitionResult recResult;
      try
      {
        recResult = img.Recognize(recSettings, Document.CurrentDocument);
      }
      finally
      {
        img.Dispose();
      }
      // Passes only the page content; a null content is reported as Failure.
      e.Result = recResult.Content;
    }

    private void stackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      ScanStackCompleteEvent completeEvent;
      // e.Result can't be read when e.Error is set.
      if (e.Error != null)
        completeEvent =
          new ScanStackCompleteEvent(ScanStackCompleteEvent.ScanStackResult.Failure,
          null);
      else completeEvent =
          new ScanStackCompleteEvent(ScanStackCompleteEvent.ScanStackResult.Success,
          (IImageSource) e.Result);
      if (ScanStackComplete != null) ScanStackComplete(this, completeEvent);
    }

    private void stackWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // Worker threads don't inherit the UI culture, so it is set from the language setting for
      // any messages raised from this thread.
      CultureInfo newCulture = new CultureInfo(Settings.Default.Language);
      Thread.CurrentThread.CurrentUICulture = newCulture;
      IScanner scanner = (IScanner) e.Argument;

      // Wait for the Flexicam to flash its LED.
      // Tell the user that by beeping.
      for (int i = 0; i < 3; i++)
      {
        Console.Beep();
        Thread.Sleep(1000);
      }

      // Cleared before the loop so flags left from an earlier stack do not end this one at once.
      m_immediateNext = false;
      m_endStack = false;
      do
      {
        IPageImage img = scanner.AcquireImage();
        // add image
        PageStack.TheStack.AddImage(img);

        stackTimer.Stop();
        stackTimer.Reset();
        // Restarted after each capture, so StackTime is measured from the latest image.
        stackTimer.Start();

        // wait, with checks for immediate return
        do
        {
          Thread.Sleep(10);
        } while (!m_immediateNext
                 && !m_endStack
                 && (Settings.Default.StackManual || Settings.Default.StackAutomatic ||
                     stackTimer.ElapsedMilliseconds <= Settings.Default.StackTime) &&
                     (!Settings.Default.StackAutomatic ||
                      scanner.ImageCount <= 0));
        // Cleared so one ImmediateNext call triggers exactly one early capture.
        m_immediateNext = false;
      } while (!m_endStack);
    }

    public void ImmediateNext()
    {
      m_immediateNext = true;
    }

    public void EndStack()
    {
      m_endStack = true;
    }

    private void worker_RunWorkerCompleted(object sender,
                                           RunWorkerCompletedEventArgs e)
    {
      // Notify the caller that scan and read is completed.
      ScanAndReadCompleteEvent evnt;
      // An error takes precedence over cancellation. DoWork never sets e.Cancel, so cancellation
      // is detected only through m_cancelled.
      if (e.Error != null)
      {
        evnt = new ScanAndReadCompleteEvent(
          ScanAndReadCompleteEvent.ScanAndReadResult.Failure, null);
        if (ScanAndReadComplete != null)
          ScanAndReadComplete(this, evnt);
      }
      else if (m_cancelled)
      {
        evnt = new ScanAndReadCompleteEvent(
          ScanAndReadCompleteEvent.ScanAndReadResult.Cancelled, null);
        if (ScanAndReadComplete != null)
          ScanAndReadComplete(this, evnt);
      }
      else
      {
        evnt = new ScanAndReadCompleteEvent(
          ScanAndReadCompleteEvent.ScanAndReadResult.Success,
          (RecognitionResult) e.Result);
        if (ScanAndReadComplete != null)
          ScanAndReadComplete(this, evnt);
      }
    }

    private void worker_ProgressChanged(object sender,
                                        ProgressChangedEventArgs e)
    {
      // Forward the progress update to the event sink, if any
      if (ScanAndReadProgressChanged != null)
      {
        // UserState carries the event object built in worker_DoWork alongside the percentage.
        ScanAndReadProgressChangedEvent progressEvent =
          (ScanAndReadProgressChangedEvent) e.UserState;
        ScanAndReadProgressChanged(this, progressEvent);
      }
    }

    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      CultureInfo newCulture = new CultureInfo(Settings.Default.Language);
      Thread.CurrentThread.CurrentUICulture = newCulture;
      IScanner scanner = (IScanner) e.Argument;

      // Connect to a scan progress event, once however often this scanner is used.
      scanner.ScanProgress -= new ScanProgressEventHandler(scanner_ScanProgress);
      scanner.ScanProgress += new ScanProgressEventHandler(scanner_ScanProgress);

      // Report that scanning has commenced.
      ScanAndReadProgressChangedEvent progressEvent =
        new ScanAndReadProgressChangedEvent(0,
                                            ScanAndReadProgressChangedEvent.
                                              ProcessingStage.Scanning);
      worker.ReportProgress(0, progressEvent);

      try
      {
        // Acquire the image.
        IPageImage img = scanner.AcquireImage();
        // Cancellation is checked only after acquisition returns; leaving here sets no result, and
        // the completion handler reports Cancelled.
        if (worker.CancellationPending)
          return;

        // We are nominally half done after the OCR transfer is complete.
        progressEvent = new ScanAndReadProgressChangedEvent(
          50, ScanAndReadProgressChangedEvent.ProcessingStage.Recognizing);
        // No 100 percent report follows; the completion event marks the end.
        worker.ReportProgress(50, progressEvent);

        // Recognize the page.
        RecognitionSettings recSettings = new RecognitionSettings();
        recSettings.SingleColumn = !Settings.Default.ColumnSeparation;
        // Lets the recognition engine see cancellation requests through image_RecognitionProgress.
        img.RecognitionProgress +=
          new RecognitionProgressEventHandler(image_RecognitionProgress);
        RecognitionResult recResult = img.Recognize(recSettings, Document.CurrentDocument);
        img.Dispose();
        e.Result = recResult;
      }
      catch (Exception ex)
      {
        // Rethrown so the worker stores it in e.Error and the completion handler reports Failure.
        throw ex;
      }
    }

    private void image_RecognitionProgress(object sender,
                                           RecognitionProgressEvent e)
    {
      // The engine polls this callback, so a pending CancelAsync becomes a cancel request during
      // recognition.
      e.CancelRequested = worker.CancellationPending;
    }

    private void scanner_ScanProgress(object sender,
                                      ScanProgressEvent e)
    {
      e.CancelRequested = worker.CancellationPending;
    }

    public void Start(IScanner scanner)
    {
      // Reset before each run so an earlier Cancel does not mark this run as cancelled.
      m_cancelled = false;

      // Start the background scan and read worker.
      worker.RunWorkerAsync(scanner);
    }

    public void StartStack(IScanner scanner)
    {
      // Start the background stack worker.
      stackWorker.RunWorkerAsync(scanner);
    }

    public void Cancel()
    {
      // Set even when no scan is running; the next Start clears it.
      m_cancelled = true;

      if (worker.IsBusy)
        worker.CancelAsync();
    }

    public void RecognizePage(IPageImage img)
    {
      // Start the background recognizing worker.
      recognitionWorker.RunWorkerAsync(img);
    }

    // Events to inform the user interface of recognition progress.
    public event ScanAndReadProgressChangedEventHandler
      ScanAndReadProgressChanged;

    public event ScanAndReadCompleteEventHandler ScanAndReadComplete;

    public event ScanStackCompleteEventHandler ScanStackComplete;

    public event RecognizePageCompleteEventHandler RecognizePageComplete;

    public IList<IScanner> GetScanners()
    {
      IList<IScanner> scanners = m_engine.GetScanners();
      // The engine's scanners come first, followed by the Sceye scanner and the camera singleton.
      scanners.Add(SceyeScanner.Scanner);
      scanners.Add(Camera.TheCamera);
      return scanners;
    }

    public IScanner PreferredScanner
    {
      set
      {
        // A null value clears both stored strings, so the getter then matches no scanner.
        if (value == null)
        {
          Settings.Default.ScannerManufacturer = null;
          Settings.Default.ScannerModel = null;
          return;
        }
        Settings.Default.ScannerManufacturer = value.Manufacturer;
        Settings.Default.ScannerModel = value.Model;
      }
      get
      {
        IList<IScanner> scanners = GetScanners();

        string manu = Settings.Default.ScannerManufacturer;
        string model = Settings.Default.ScannerModel;

        foreach (IScanner scan in scanners)
        {
          // Returns the first connected scanner whose manufacturer and model both match the stored
          // settings, or null if none does.
          if (scan.Manufacturer == manu &&
              scan.Model == model && scan.IsConnected)
            return scan;
        }
        return null;
      }

    }




    private BackgroundWorker worker = new BackgroundWorker();
    private BackgroundWorker stackWorker = new BackgroundWorker();
    private BackgroundWorker recognitionWorker = new BackgroundWorker();
    /// <summary>
    /// Measures the time since the last stack capture for the StackTime wait.
    /// </summary>
    private Stopwatch stackTimer = new Stopwatch();
  }
}
