using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;


namespace BelsaVan.Model
{
    /// <summary>
    /// This class represent scanner hardware, and provide basic scanning operation, events.
    /// </summary>
    public class Scanner
    {
        #region Static members

        /// <summary>
        /// Happens just before the current scanner is replaced.
        /// </summary>
        public static event EventHandler CurrentScannerReplacing;

        /// <summary>
        /// Happens after the current scanner has been replaced.
        /// </summary>
        public static event EventHandler CurrentScannerReplaced;

        /// <summary>
        /// The currently used scanner.
        /// </summary>
        static Scanner s_currentScanner;

        /// <summary>
        /// List of scanners that can be used in iRead tool.
        /// </summary>
        static IList<Scanner> s_scanners;

        /// <summary>
        /// The preferred scanner, unless it does not support, application will always try to use it.
        /// </summary>
        static Scanner s_preferredScanner;

        #endregion

        #region Events definition

        /// <summary>
        /// Happens when the current scanner is just about to be replaced.
        /// </summary>
        static void OnCurrentScannerReplacing()
        {
            if (CurrentScannerReplacing != null)
            {
                CurrentScannerReplacing(s_currentScanner, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Happens when the current scanner was replace.
        /// </summary>
        static void OnCurrentScannerReplaced()
        {
            if (CurrentScannerReplaced != null)
            {
                CurrentScannerReplaced(s_currentScanner, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Happens when the scanner is just about to scan a paper.
        /// </summary>
        public event EventHandler Scanning;

        /// <summary>
        /// Happens after the scanner has successfully or failed scan a paper.
        /// </summary>
        public event EventHandler Scanned;

        /// <summary>
        /// Happens when the scanning process is just about to be aborted.
        /// </summary>
        public event EventHandler Aborting;

        /// <summary>
        /// Happens when the scanning process has already been aborted.
        /// </summary>
        public event EventHandler Aborted;

        private void OnScanning()
        {
            if (Scanning != null)
            {
                Scanning(this, EventArgs.Empty);
            }
        }

        private void OnScanned()
        {
            if (Scanned != null)
            {
                Scanned(this, EventArgs.Empty);
            }
        }

        private void OnAborting()
        {
            if (Aborting != null)
            {
                Aborting(this, EventArgs.Empty);
            }
        }

        private void OnAborted()
        {
            if (Aborted != null)
            {
                Aborted(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        /// The current scanner that used by application.
        /// </summary>
        public static Scanner CurrentScanner
        {
            // Replacing is only raised when a scanner was already set, and Replaced only when the
            // new value is non-null. Setting null therefore raises only Replacing, and setting the
            // first scanner raises only Replaced.
            set
            {
                if (s_currentScanner != null)
                {
                    // Fired before the assignment, so handlers receive the outgoing scanner as
                    // sender.
                    OnCurrentScannerReplacing();
                }
                s_currentScanner = value;

                if (s_currentScanner != null)
                {
                    // Fired after the assignment, so handlers receive the incoming scanner as
                    // sender.
                    OnCurrentScannerReplaced();
                }
            }

            get
            {
                return s_currentScanner;
            }
        }

        /// <summary>
        /// The constructor is private, so the only instances are the ones created in the static
        /// constructor.
        /// </summary>
        private Scanner( string name )
        {
            m_name = name;
        }

        /// <summary>
        /// Builds the fixed scanner list and picks the second entry as preferred. The list is
        /// returned as-is by AvailableScanners, so callers can modify it.
        /// </summary>
        static Scanner()
        {
            s_scanners = new List<Scanner>();
            s_scanners.Add( new Scanner("Canon LiDE 90") );
            s_scanners.Add( new Scanner("Plustek BookReader") );
            s_scanners.Add( new Scanner("HP ScanJet 920") );

            s_preferredScanner = s_scanners[1];
        }

        /// <summary>
        /// The preferred scanner of iRead. If it is not supported, do not change it.
        /// </summary>
        public static Scanner PreferredScanner
        {
            get
            {
                return s_preferredScanner;
            }
            set
            {
                s_preferredScanner = value;
            }
        }

        private String m_name;

        /// <summary>
        /// Gets or sets a string that represent the scanner model numbers.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// List of scanners that can be used in iRead tool.
        /// </summary>
        public static IList<Scanner> AvailableScanners
        {
            get
            {
                return s_scanners;
            }
        }

        /// <summary>
        /// Gets a value to indicate whether the current scanner is in the scanning process.
        /// </summary>
        public bool IsScanning
        {
            get
            {
                return false;
            }
        }

        #region Comparar
        /// <summary>
        /// Provides methods to compare scanners' name.
        /// </summary>
        public class NameComparer : IComparer<Scanner>, IComparer
        {
            #region Methods

            /// <summary>
            /// Compares two scanners' name
            /// </summary>
            public int Compare(Scanner scanner1, Scanner scanner2)
            {
                // Compares by Name. A null Name on the first scanner throws a
                // NullReferenceException.
                return scanner1.Name.CompareTo(scanner2.Name);
            }

            /// <summary>
            /// Compares two scanners' name
            /// </summary>
            public int Compare(object scanner1, object scanner2)
            {
                return Compare((Scanner)scanner1, (Scanner)scanner2);
            }

            #endregion
        }

        public static NameComparer GetNameComparer()
        {
            return new NameComparer();
        }

        #endregion

        /// <summary>
        /// Scan one paper, and convert the paper into PageImage, which can be sent to document.
        /// </summary>
        public PageImage Scan()
        {
            OnScanning();
            Thread.Sleep(200);
            OnScanned();

            return new PageImage();
        }

        /// <summary>
        /// Abort the scanning process.
        /// </summary>
        public void Abort()
        {
            OnAborting();
            Thread.Sleep(500);
            OnAborted();
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
