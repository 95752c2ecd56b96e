/*
 * Wraps the OmniPage CSDK native OCR engine behind the IOcrEngine, IImageSource, IPageImage and
 * IScanner interfaces, so callers can get page images from TIFF files, raw memory buffers or
 * scanners and turn them into document pages. A single engine instance sets up the native session
 * and its fixed settings, including recognition languages. Every nested type then works against
 * session 0 of that shared native state. Page images own native page handles and go through zone
 * location, recognition and RTF export. Progress callbacks feed managed events, and cancellation
 * works by returning a scanning-cancelled code that CheckedApiCall lets pass without throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using AForge.Vision;
using System.Drawing;
using System.Drawing.Imaging;
using Nuance.OmniPage.CSDK;
using System.Runtime.InteropServices;
using System.Media;
using System.Management;
using BelsaVan.Properties;

namespace BelsaVan.Model
{
    public class CsdkOcrEngine : IOcrEngine
    {
        /// <summary>
        /// Holds the engine created on the first read of Engine.
        /// </summary>
        private static CsdkOcrEngine s_theEngine;
        
        /// <summary>
        /// Native scanner enumeration, called directly because the results come back as one packed
        /// buffer of ANSI names that the wrappers below split into strings.
        /// </summary>
        [DllImport("KernelAPI.dll",
            EntryPoint = "kRecGetAllScannersA",
            CharSet = CharSet.Unicode,
            CallingConvention= CallingConvention.StdCall)]
        private static extern RECERR _kRecGetAllScanners(out int pNum, out IntPtr pScanners);

        [DllImport("KernelAPI.dll",
            EntryPoint = "kRecGetScannersA",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScanners(int sid, out int pNum, out IntPtr pScanners);

        /// <summary>
        /// Returns every scanner name the native layer reports. pScanners is null when the count is
        /// zero, so callers must handle null as well as an empty list.
        /// </summary>
        public static RECERR kRecGetAllScanners(out string[] pScanners)
        {
            IntPtr intPtr = IntPtr.Zero;
            int pNum = 0;
            RECERR recerr = CsdkOcrEngine._kRecGetAllScanners(out pNum, out intPtr);
            // A zero count leaves pScanners null and passes the native result code through
            // unchanged.
            if (pNum == 0)
            {
                pScanners = null;
                return recerr;
            }
            pScanners = new string[pNum];
            IntPtr ptr = intPtr;
            for (int index = 0; index < pNum; ++index)
            {
                pScanners[index] = Marshal.PtrToStringAnsi(ptr);
                // The native call returns one buffer of pNum ANSI strings packed back to back,
                // each ending in a null byte, so the pointer advances by the string length plus
                // one. Example: "WIA: X" of 6 characters moves the pointer 7 bytes to the next
                // name. IntPtr.Add keeps the whole pointer in a 64-bit process.
                ptr = IntPtr.Add(ptr, pScanners[index].Length + 1);
            }
            return recerr;
        }

        /// <summary>
        /// Splits the native name buffer the same way kRecGetAllScanners does. GetScanners calls it
        /// with 0 to get the list of scanners that are already configured, which decides whether
        /// the scanner wizard runs.
        /// </summary>
        public static RECERR kRecGetScanners(int sid, out string[] pScanners)
        {
            IntPtr intPtr = IntPtr.Zero;
            int pNum = 0;
            RECERR recerr = CsdkOcrEngine._kRecGetScanners(sid, out pNum, out intPtr);
            if (pNum == 0)
            {
                pScanners = null;
                return recerr;
            }
            pScanners = new string[pNum];
            IntPtr ptr = intPtr;
            for (int index = 0; index < pNum; ++index)
            {
                pScanners[index] = Marshal.PtrToStringAnsi(ptr);
                ptr = IntPtr.Add(ptr, pScanners[index].Length + 1);
            }
            return recerr;
        }

        /// <summary>
        /// The engine is built on the first read, and later reads return that same instance. If the
        /// constructor throws after its third failed initialization, the field stays null, so the
        /// next read tries again.
        /// </summary>
        public static IOcrEngine Engine
        {
            get
            {
                if (s_theEngine == null)
                    s_theEngine = new CsdkOcrEngine();
                return s_theEngine;
            }
        }

        /// <summary>
        /// Exposes an opened TIFF file as an image source. The native file handle stays open from
        /// construction until Dispose or finalization.
        /// </summary>
        private class ImageFile : IImageSource
        {
            private IntPtr m_imageFileHandle = IntPtr.Zero;

            public ImageFile(string filename)
            {
                Logger.Logger.Instance.AddLogMessage("Before opening image file.");
                // A failed open throws from CheckedApiCall, so no ImageFile exists without an open
                // handle.
                CheckedApiCall(RecAPI.kRecOpenImgFile(filename, out m_imageFileHandle, FILEOPENMODE.IMGF_READ, IMF_FORMAT.FF_TIFNO));
                Logger.Logger.Instance.AddLogMessage("After opening image file.");
            }

            ~ImageFile()
            {
                Dispose();
            }

            /// <summary>
            /// Each call loads a page into a new native page handle and hands ownership of it to a
            /// CsdkPageImage, which frees it on Dispose.
            /// </summary>
            public IPageImage AcquireImage()
            {
                Logger.Logger.Instance.AddLogMessage("Before acquiring image from open file.");
                IntPtr pageHandle;
                CheckedApiCall(RecAPI.kRecLoadImg(0, m_imageFileHandle, out pageHandle, -1));
                Logger.Logger.Instance.AddLogMessage("After acquiring image from open file.");
                return new CsdkPageImage(pageHandle);
            }

            public int ImageCount
            {
                get
                {
                    Logger.Logger.Instance.AddLogMessage("Before requesting image count of file.");
                    int pimages;
                    CheckedApiCall(RecAPI.kRecGetImgFilePageCount(m_imageFileHandle, out pimages));
                    Logger.Logger.Instance.AddLogMessage("After requesting image count from file.");
                    return pimages;
                }
            }

            /// <summary>
            /// Setting the handle to zero after closing makes a second call, such as the finalizer
            /// running after an explicit Dispose, do nothing.
            /// </summary>
            public void Dispose()
            {
                if (m_imageFileHandle != IntPtr.Zero)
                {
                    Logger.Logger.Instance.AddLogMessage("Before closing image file.");
                    RecAPI.kRecCloseImgFile(m_imageFileHandle);
                    Logger.Logger.Instance.AddLogMessage("After closing image file.");
                    m_imageFileHandle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Owns one native page handle and runs recognition on it. It reports progress through
        /// RecognitionProgress and lets a handler cancel the job.
        /// </summary>
        private class CsdkPageImage : IPageImage
        {
            private IntPtr m_pageHandle;
            /// <summary>
            /// Set by the progress callback when a handler asks to cancel. Recognize clears it at
            /// the start and checks it after each long native step.
            /// </summary>
            private bool m_cancelRequested;

            public CsdkPageImage(IntPtr pageHandle)
            {
                m_pageHandle = pageHandle;
                // The callback object is created once per page, and that same object is registered
                // with the engine for the duration of Recognize.
                m_callback = new CsdkCallBack(this);
            }

            /// <summary>
            /// Frees the native image only once; the zeroed handle guards against a repeated call
            /// from the finalizer.
            /// </summary>
            public void Dispose()
            {
                if(m_pageHandle!=IntPtr.Zero)
                {
                    Logger.Logger.Instance.AddLogMessage("Before freeing image memory.");
                    RecAPI.kRecFreeImg(m_pageHandle);
                    Logger.Logger.Instance.AddLogMessage("After freeing image memory.");
                    m_pageHandle = IntPtr.Zero;
                }
            }

            ~CsdkPageImage()
            {
                Dispose();
            }

            private class CsdkCallBack : PROGMON_CB
            {
                public CsdkCallBack(CsdkPageImage backReference)
                {
                    m_backReference = backReference;
                }

                /// <summary>
                /// Called by the native engine while it works. It forwards the percentage to
                /// RecognitionProgress subscribers, if any exist.
                /// </summary>
                public override RECERR CallBack(PROGRESSMONITOR progressMonitor)
                {
                    RecognitionProgressEvent e = new RecognitionProgressEvent(progressMonitor.Percent);
                    if (m_backReference.RecognitionProgress!=null)
                        m_backReference.RecognitionProgress(m_backReference, e);
                    // Returning RE_SCANNING_CANCELLED makes the native call stop. CheckedApiCall
                    // does not throw for that code, so Recognize sees the cancel only through
                    // m_cancelRequested and then returns null.
                    if (e.CancelRequested)
                    {
                        m_backReference.m_cancelRequested = true;
                        return RECERR.RE_SCANNING_CANCELLED;
                    }
                    return RECERR.RE_OK;
                }

                private CsdkPageImage m_backReference;
            }

            private CsdkCallBack m_callback;

            /// <summary>
            /// Returns a page holding the recognized text and the detected orientation. It returns
            /// null if a handler cancels, and returns a page holding only Resources.TextPageIsEmpty
            /// when zones cannot be found, when every zone is graphic, or when any step throws.
            /// </summary>
            public RecognitionResult Recognize(RecognitionSettings settings, Document targetDocument)
            {
                // Portrait is the orientation reported if an exception occurs before skew
                // detection assigns one.
                PageOrientation pageOrientation = PageOrientation.Portrait;
                try
                {
                    m_cancelRequested = false;

                    // The page description is a session-wide setting, so it is set again on every
                    // call to follow the current settings.
                    if (settings.SingleColumn)
                    {
                        Logger.Logger.Instance.AddLogMessage("Before configuring recognition.");
                        RecAPI.kRecSetPageDescription(0, PAGEDESCRIPTION.PD_ONE_COLUMN);
                        Logger.Logger.Instance.AddLogMessage("After configuring recognition.");
                    }
                    else
                    {
                        Logger.Logger.Instance.AddLogMessage("Before configuring recognition.");
                        RecAPI.kRecSetPageDescription(0, PAGEDESCRIPTION.PD_COLUMNS);
                        Logger.Logger.Instance.AddLogMessage("After configuring recognition.");
                    }

                    int angle;
                    IMG_ROTATE rotate;
                    Logger.Logger.Instance.AddLogMessage("Before detecting image position.");
                    CheckedApiCall(RecAPI.kRecDetectImgSkew(0, m_pageHandle, out angle, out rotate));
                    Logger.Logger.Instance.AddLogMessage("After detecting image position.");
                    // Maps the detected rotation onto a page orientation. IMGR_CLOCK and
                    // IMGR_ANTICLOCK give Portrait. IMGR_180 and IMGR_CLOCK with IMG_BOTHMIRROR
                    // give PortraitUpsideDown. IMG_ANTIMIRROR and IMGR_180 with IMG_BOTHMIRROR
                    // give LandscapeUpsideDown. Every other value, including no rotation, gives
                    // Landscape.
                    switch (rotate)
                    {
                        case IMG_ROTATE.IMGR_CLOCK:
                        case IMG_ROTATE.IMGR_ANTICLOCK:
                            pageOrientation = PageOrientation.Portrait;
                            break;
                        case IMG_ROTATE.IMGR_180:
                        case IMG_ROTATE.IMGR_CLOCK|IMG_ROTATE.IMG_BOTHMIRROR:
                            pageOrientation = PageOrientation.PortraitUpsideDown;
                            break;
                        case IMG_ROTATE.IMG_ANTIMIRROR:
                        case IMG_ROTATE.IMGR_180 | IMG_ROTATE.IMG_BOTHMIRROR:
                            pageOrientation = PageOrientation.LandscapeUpsideDown;
                            break;
                        default:
                            pageOrientation = PageOrientation.Landscape;
                            break;
                    }

                    // Preprocessing uses the deskew and rotation settings made once in
                    // InitializeSettings.
                    CheckedApiCall(RecAPI.kRecPreprocessImg(0, m_pageHandle));
                    Logger.Logger.Instance.AddLogMessage("Before correcting image rotation.");
                    Logger.Logger.Instance.AddLogMessage("After correcting image rotation.");
                    Logger.Logger.Instance.AddLogMessage("Before deskewing image.");
                    Logger.Logger.Instance.AddLogMessage("After deskewing image.");
                    // The progress callback is registered only from here on; the finally block
                    // removes it on every exit path, including early returns.
                    RecAPI.kRecSetCBProgMon(0, m_callback);
                    try
                    {
                        Logger.Logger.Instance.AddLogMessage("Before detecting blocks.");
                        CheckedApiCall(RecAPI.kRecLocateZones(0, m_pageHandle));
                        Logger.Logger.Instance.AddLogMessage("After detecting blocks.");
                    }
                    catch (Exception exc)
                    {
                        // If we cannot detect any zone, we assume that we have an empty page.
                        Page emptyPage = new Page(targetDocument);
                        emptyPage.Append(Resources.TextPageIsEmpty);
                        return new RecognitionResult(emptyPage, pageOrientation);
                    }
                    // A cancel during zone location returns a success code through CheckedApiCall,
                    // so this flag is the only sign of it.
                    if(m_cancelRequested)
                        return null;
                    int zoneCount;
                    Logger.Logger.Instance.AddLogMessage("Before requesting zone count.");
                    RecAPI.kRecGetOCRZoneCount(m_pageHandle, out zoneCount);
                    Logger.Logger.Instance.AddLogMessage("After requesting zone count.");
                    bool allZonesAreGraphics = true;
                    // Stops at the first non-graphic zone. When zoneCount is zero, the loop never
                    // runs and the page counts as empty.
                    for (int i = 0; i < zoneCount; ++i)
                    {
                        ZONE zone;
                        RecAPI.kRecGetOCRZoneInfo(m_pageHandle, IMAGEINDEX.II_CURRENT, out zone, i);
                        if (zone.type != ZONETYPE.ZT_GRAPHIC)
                        {
                            allZonesAreGraphics = false;
                            break;
                        }
                    }
                    if (allZonesAreGraphics)
                    {
                        Page emptyPage = new Page(targetDocument);
                        emptyPage.Append(Resources.TextPageIsEmpty);
                        return new RecognitionResult(emptyPage, pageOrientation);

                    }
                    Logger.Logger.Instance.AddLogMessage("Before recognition.");
                    // Recognition runs on the zones just located on this page handle.
                    CheckedApiCall(RecAPI.kRecRecognize(0, m_pageHandle, null));
                    Logger.Logger.Instance.AddLogMessage("After recognition.");
                    if (m_cancelRequested)
                        return null;
                    // Extract text
                    RecAPIPlus.RecSetOutputFormat(0, "WordPad");
                    // The document is created on one temporary file and converted into a second
                    // one, which RtfImporter then reads.
                    string rtfFilename = Path.GetTempFileName();
                    Logger.Logger.Instance.AddLogMessage("Before exporting to rtf.");
                    IntPtr csdkDocument = IntPtr.Zero;
                    CheckedApiCall(RecAPIPlus.RecCreateDoc(0, rtfFilename, ref csdkDocument, DOCOPENMODE.DOM_READWRITE));
                    CheckedApiCall(RecAPIPlus.RecInsertPage(0, csdkDocument, m_pageHandle, -1));
                    string tempFilename = Path.GetTempFileName();
                    CheckedApiCall(RecAPIPlus.RecConvert2Doc(0, csdkDocument, tempFilename));
                    CheckedApiCall(RecAPIPlus.RecCloseDoc(0, csdkDocument));
                    Logger.Logger.Instance.AddLogMessage("After exporting to rtf.");
                    Logger.Logger.Instance.AddLogMessage("Before freeing recognition data.");
                    // Recognition data is released once the export is finished; the image itself
                    // stays owned by this object until Dispose.
                    RecAPI.kRecFreeRecognitionData(m_pageHandle);
                    Logger.Logger.Instance.AddLogMessage("After freeing recognition data.");
                    Page page = new Page(targetDocument);
                    RtfImporter.RtfToPage(tempFilename, page);
                    File.Delete(tempFilename);
                    File.Delete(rtfFilename);
                    // The trailing newline separates this page's text from whatever is appended
                    // after it in the target document.
                    page.Append("\n");
                    return new RecognitionResult(page, pageOrientation);
                }
                catch (Exception e)
                {
                    // We assume something went wrong with the layout and we have to create an empty page.
                    Page emptyPage = new Page(targetDocument);
                    // The orientation returned here is whatever was detected before the failure.
                    emptyPage.Append(Resources.TextPageIsEmpty);
                    return new RecognitionResult(emptyPage, pageOrientation);
                }
                finally
                {
                    // Unregistering here means a later engine call never invokes this page's
                    // callback.
                    RecAPI.kRecSetCBProgMon(0, null);
                }
            }

            public event RecognitionProgressEventHandler RecognitionProgress;

            public void SaveToFile(string filename)
            {
                Logger.Logger.Instance.AddLogMessage("Before saving image to file.");
                // Writes the page image in the same FF_TIFNO format that ImageFile opens.
                RecAPI.kRecSaveImgF(0, filename, IMF_FORMAT.FF_TIFNO, m_pageHandle, IMAGEINDEX.II_CURRENT, false);
                Logger.Logger.Instance.AddLogMessage("After saving image to file.");
            }
        }

        /// <summary>
        /// One scanner device, identified only by its manufacturer and model strings. Joining them
        /// with a space rebuilds the full name the native layer uses to select it, so "TWAIN: Model
        /// X" becomes manufacturer "TWAIN:" and model "Model X", and joins back to the original
        /// name.
        /// </summary>
        private class Scanner : IScanner
        {
            private string m_manufacturer;
            private string m_model;
            private CsdkCallBack m_callback;
            private bool m_cancelRequested;

            /// <summary>
            /// No native resource is taken here; the scanner is selected by name on each acquire
            /// and on each connection check.
            /// </summary>
            public Scanner(string manufacturer, string model)
            {
                m_manufacturer = manufacturer;
                m_model = model;
                m_callback = new CsdkCallBack(this);
            }

            public string Manufacturer
            {
                get { return m_manufacturer; }
            }

            public string Model
            {
                get { return m_model; }
            }

            /// <summary>
            /// Equality is by manufacturer and model only. GetScanners relies on this when it
            /// checks List.Contains against newly built Scanner objects.
            /// </summary>
            public override bool Equals(object other)
            {
                if (other == null)
                    return false;
                IScanner cOther = (IScanner)other;
                return Manufacturer == cOther.Manufacturer && Model == cOther.Model;
            }

            public override int GetHashCode()
            {
                // Hashes the same joined string used for selection, so equal scanners get equal
                // hash codes.
                return (Manufacturer + " " + Model).GetHashCode();
            }

            private class CsdkCallBack : PROGMON_CB
            {
                public CsdkCallBack(Scanner backReference)
                {
                    m_backReference = backReference;
                }

                /// <summary>
                /// Mirrors the page-image callback but raises ScanProgress. A cancel is recorded in
                /// the scanner's own flag and returned to the engine as RE_SCANNING_CANCELLED.
                /// </summary>
                public override RECERR CallBack(PROGRESSMONITOR progressMonitor)
                {
                    ScanProgressEvent e = new ScanProgressEvent(progressMonitor.Percent);
                    if (m_backReference.ScanProgress!=null)
                        m_backReference.ScanProgress(m_backReference, e);
                    if(e.CancelRequested)
                    {
                        m_backReference.m_cancelRequested = true;
                        return RECERR.RE_SCANNING_CANCELLED;
                    }
                    return RECERR.RE_OK;
                }

                private Scanner m_backReference;
            }

            public event ScanProgressEventHandler ScanProgress;

            /// <summary>
            /// Selects this scanner for session 0, sets 8 bits per sample and the start mode, and
            /// registers the progress callback before loading. It returns null on cancel, throws if
            /// no page comes back, and otherwise returns a page image that owns the new handle.
            /// </summary>
            public IPageImage AcquireImage()
            {
                m_cancelRequested = false;
                CheckedApiCall(RecAPI.kRecSetScannerSelected(0, m_manufacturer + " " + m_model));
                RecAPI.kRecSetScanBitsPerSample(0, RSDII.RSD_8);
                RecAPI.kRecSetCBProgMon(0, m_callback);
                RecAPI.kRecSetScanStartMode(0, RSDST.RSD_WAITUSER | RSDST.RSD_CHANGED);
                // The model check is case-insensitive through ToLower; the sound file path is
                // relative, so it is looked up from the process's working directory.
                if (m_model.ToLower().StartsWith("hover")) // Play a different sound for the Optelec Eschenbach Hover since this one is not loud enough.
                {
                    SoundPlayer sp = new SoundPlayer();
                    sp.SoundLocation = "camera_click.wav";
                    sp.Play();
                }

                try
                {
                    IntPtr page = IntPtr.Zero;
                    CheckedApiCall(RecAPI.kRecLoadImg(0, (IntPtr)(-1), out page, -1));
                    // A cancelled scan does not throw because CheckedApiCall tolerates
                    // RE_SCANNING_CANCELLED, so the flag is checked here instead.
                    if (m_cancelRequested)
                        return null;
                    if (page==IntPtr.Zero)
                    {
                        RecAPI.kRecSetCBProgMon(0, null);
                        throw new Exception("Scanning returned no image");
                    }
                    return new CsdkPageImage(page);
                }
                finally
                {
                    // The callback is removed on every exit, whether the method returns a page,
                    // returns null or throws.
                    RecAPI.kRecSetCBProgMon(0, null);
                }
            }

            public int ImageCount
            {
                get { return -1; }
            }

            /// <summary>
            /// Selecting the scanner here changes the session's selected scanner as a side effect.
            /// The result is true only when the ready check and the feeder query both return RE_OK.
            /// </summary>
            public bool IsConnected
            {
                get {
                    string selectedScanner = Manufacturer + " " + Model;
                    RecAPI.kRecSetScannerSelected(0, selectedScanner);
                    RECERR rc1 = RecAPI.kRecCheckScannerReady(0);
                    RSDAS eOut;

                    if (rc1 == RECERR.RE_OK && RecAPI.kRecGetScanADF(0, out eOut) == RECERR.RE_OK)
                    {
                        return true;
                    }
                    return false;
                }
            }

            public void Dispose()
            {
            }

            ~Scanner()
            {
                Dispose();
            }

            public override string ToString()
            {
                // Drops the first four characters of WIA model names, so "WIA-Scanner 1" is shown
                // as "Scanner 1".
                if (m_model.StartsWith("WIA"))
                    return m_model.Substring(4);
                else
                    return m_model;
            }
        }

        /// <summary>
        /// Initializes the native engine and scanning, then applies the fixed settings. A failure
        /// in InitializeSettings throws straight from the constructor without a retry.
        /// </summary>
        public CsdkOcrEngine()
        {
            bool connectedSuccesfully = false;
            int failedAttempts = 0;
            // Initialization is tried three times, a second apart; the third failure is thrown to
            // the caller instead of blocking the constructor for good.
            do
            {
                try
                {
                    // The license is set again before every initialization attempt because it sits
                    // inside the retry loop.
                    RecAPI.kRecSetLicense("YOUR_LICENSE_FILE.lcx", "YOUR_OEM_CODE");
                    CheckedApiCall(RecAPIPlus.RecInitPlus("Sample Vendor Corp", "iRead"));
                    // Scanning initialization runs only after the engine initialization succeeds;
                    // a failing return code from either throws into the catch below.
                    CheckedApiCall(RecAPI.kRecScanInit(null, SCAN_INI.INI_USEXSCANMAN, null));
                    connectedSuccesfully = true;
                }
                catch(Exception)
                {
                    if (++failedAttempts == 3)
                        throw;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            while (!connectedSuccesfully);

            // Initialize program settings that are not changed later
            InitializeSettings();
        }
       
        /// <summary>
        /// Applies session-wide settings once per engine. Automatic deskew and rotation are
        /// switched off, so Recognize only detects rotation and reports it as an orientation.
        /// </summary>
        private void InitializeSettings()
        {
            RecAPI.kRecSetPdfTagInfo(0, true);
            RecAPI.kRecSetImgDeskew(0, IMG_DESKEW.IMGD_OFF);
            RecAPI.kRecSetImgRotation(0, IMG_ROTATE.IMGR_NOROTATION);

            // Specific language settings
            string[] languages = Settings.Default.RecognitionLanguages.Split(',');
            // One entry for each language up to LANGUAGES.LAST, all disabled first, so only the
            // configured languages end up enabled.
            LANG_ENA[] langEnabled = new LANG_ENA[(int)LANGUAGES.LAST];
            for (int i = 0; i < langEnabled.Length; ++i)
                langEnabled[i] = LANG_ENA.LANG_DIS;
            // The setting is a comma-separated list, so "English,German" enables two languages. A
            // name the engine cannot find makes CheckedApiCall throw.
            foreach (string language in languages)
            {
                LANGUAGES cnLangID = new LANGUAGES();
                CheckedApiCall(RecAPI.kRecFindLanguage(language, ref cnLangID));
                langEnabled[(int)cnLangID] = LANG_ENA.LANG_ENA;
            }
            CheckedApiCall(RecAPI.kRecSetLanguages(0, langEnabled));

        }

        ~CsdkOcrEngine()
        {
            // Shuts down the native engine when the object is finalized.
            RecAPIPlus.RecQuitPlus();
        }

        public IImageSource LoadImageFile(string filename)
        {
            return new CsdkOcrEngine.ImageFile(filename);
        }

        /// <summary>
        /// The image is 8 bits per pixel with no palette, and BytesPerLine equals the width, so
        /// rows have no padding and imageData must hold width times height bytes. For example, 640
        /// by 480 needs 307200 bytes. The resolution is fixed at 300 DPI.
        /// </summary>
        public IPageImage LoadImageFromMemory(byte[] imageData, int width, int height)
        {
            IntPtr hdest;
            IMG_INFO imageInfo = new IMG_INFO();
            imageInfo.BitsPerPixel = 8;
            imageInfo.BytesPerLine = (uint)width;
            imageInfo.DPI.cx = 300;
            imageInfo.DPI.cy = 300;
            imageInfo.IsPalette = false;
            imageInfo.Size.cx = width;
            imageInfo.Size.cy = height;
            Logger.Logger.Instance.AddLogMessage("Before loading image from memory.");
            CheckedApiCall(RecAPI.kRecLoadImgM(0, imageData, imageInfo, out hdest));
            Logger.Logger.Instance.AddLogMessage("After loading image from memory.");
            return new CsdkPageImage(hdest);
        }

        /// <summary>
        /// Lists all detected scanners and runs the native wizard for any that are not yet
        /// configured. It then filters out duplicate or unwanted entries before returning them.
        /// </summary>
        public IList<IScanner> GetScanners()
        {
            List<IScanner> allScanners = new List<IScanner>();
            string[] scanners = new string[0];
            Logger.Logger.Instance.AddLogMessage("Before requesting all scanners.");
            CheckedApiCall(CsdkOcrEngine.kRecGetAllScanners(out scanners));
            Logger.Logger.Instance.AddLogMessage("After requesting all scanners.");
            // kRecGetAllScanners gives null when no scanner is found, so an empty array keeps the
            // loop below simple.
            if(scanners==null)
                scanners=new string[0];

            {

                string[] wizardedScanners = new string[0];
                Logger.Logger.Instance.AddLogMessage("Before requesting configured scanners.");
                CheckedApiCall(CsdkOcrEngine.kRecGetScanners(0, out wizardedScanners));
                Logger.Logger.Instance.AddLogMessage("After requesting configured scanners.");
                foreach (string detectedScanner in scanners)
                {
                    bool found = false;
                    if (wizardedScanners != null)
                    {
                        foreach (string wizardedScanner in wizardedScanners)
                        {
                            if (detectedScanner == wizardedScanner)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    // A scanner that is not configured is run through the wizard by name; its
                    // return code is not checked.
                    if (found == false)
                    {
                        Logger.Logger.Instance.AddLogMessage("Before configuring scanner.");
                        RecAPI.kRecScannerWizardByName(detectedScanner, null, true);
                        Logger.Logger.Instance.AddLogMessage("After configuring scanner.");
                    }

                    // Splits at the first space, which matches the join used by Scanner when it
                    // selects a device.
                    int splitPos = detectedScanner.IndexOf(' ');
                    string manufacturer = detectedScanner.Substring(0, splitPos);
                    string model = detectedScanner.Substring(splitPos + 1);
                    allScanners.Add(new Scanner(manufacturer, model));
                }
           }
            //Filtering
            { 
            IList<IScanner> filteredScanners = new List<IScanner>();
            foreach (IScanner scanner in allScanners)
                if(!scanner.Model.StartsWith("sceye"))
                {
                    // Models starting with "sceye" are dropped. WIA manufacturers are kept. For
                    // the rest, models starting with "WIA" are dropped, and a TWAIN entry is
                    // dropped when a "WIA:" entry exists with the same model or with "WIA " or
                    // "WIA-" in front of it. For example, TWAIN "Scan 1" is dropped if "WIA:"
                    // "WIA-Scan 1" is listed.
                    if(scanner.Manufacturer.StartsWith("WIA"))
                        filteredScanners.Add(scanner);
                    else if(!scanner.Model.StartsWith("WIA"))
                    {
                        // Workaround for Nuance bug BZRC0002261333: When more than one driver is
                        // installed for the same device, the driver managed by LII gets an
                        // additional entry with strange model strings.
                        if (!scanner.Manufacturer.StartsWith("TWAIN") || !allScanners.Contains(new Scanner("WIA:", scanner.Model)) && !allScanners.Contains(new Scanner("WIA:", "WIA " + scanner.Model)) && !allScanners.Contains(new Scanner("WIA:", "WIA-" + scanner.Model)))
                            filteredScanners.Add(scanner);
                    }
                }
            return filteredScanners;
            }
        }

        /// <summary>
        /// Turns a failing native return code into an exception carrying the engine's user-facing
        /// error text.
        /// </summary>
        private static void CheckedApiCall(RECERR error)
        {
            if (error != RECERR.RE_OK)
            {
                int nLastError;
                string szLastError;
                RecAPI.kRecGetLastError(out nLastError, out szLastError);
                string suErrorText;
                RecAPI.kRecGetErrorUIText(error, nLastError, szLastError, out suErrorText);

                // These four codes mark interruptions or the end of a job rather than failures, so
                // they return quietly. This is what lets cancelled scans and recognitions reach
                // their flag checks instead of throwing.
                if (error == RECERR.RE_BATCH_INCOMPLETE ||
                    error == RECERR.RE_SCANNING_ENDORSERPAUSE ||
                    error == RECERR.RE_SCANNING_ENDOFJOB ||
                    error == RECERR.RE_SCANNING_CANCELLED)
                    return;

                throw new Exception(suErrorText + " (error code was " + error + ")");
            }
        }
    }
}
