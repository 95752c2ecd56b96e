/*
 * Registers an exporter named "Dummy" with three extensions; an export reports progress for about
 * 2.5 seconds without touching filePath.
 */
using System;
using System.Threading;

namespace BelsaVan.Model
{
    class DummyExporter : Exporter
    {
        #region Constructor

        public DummyExporter()
            : base("Dummy", new string[] { "DUM", "DMY", "DUY" })
        {
        }

        #endregion


        #region Exporter implementation

        protected override void ExportImplementation(String filePath)
        {
            for (int i = 0; i < 100; i++ )
            {
                Thread.Sleep(25);
                ReportProgress(i);

                // Checked after each report, so a cancel stops it within one 25 ms step; progress
                // tops out at 99.
                if (IsCancelRequested)
                {
                    return;
                }
            }

            return;
        }

        #endregion
    }
}
