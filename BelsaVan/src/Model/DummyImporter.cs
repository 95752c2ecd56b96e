/*
 * Importer that adds no pages. It sleeps 25 ms a hundred times, about 2.5 s in all, reports
 * progress 0 through 99, and returns at once when a cancel is requested.
 */
namespace BelsaVan.Model
{
	class DummyImporter : Importer
	{
		public DummyImporter()
		{
			m_displayName = "Dummy";
			m_fileExtensions = new string[] { "DUM", "DMY", "DUY" };
		}

		protected override void ImportImplementation(string filePath, Document document)
		{
			for (int progress = 0; progress < 100; progress++)
			{
				System.Threading.Thread.Sleep(25);
				ReportProgress(progress);
				if (IsCancelRequested)
				{
					return;
				}
			}
		}
	}
}
