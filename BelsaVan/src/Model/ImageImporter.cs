/*
 * Imports image files by OCR. The shared engine loads the file as an image source, and each image
 * in turn is acquired, recognized (forced to a single column when column separation is off in the
 * settings), disposed even if recognition throws, and added to the document as a page. A cancel is
 * checked before each image, and the image source is disposed on every exit path.
 */
using System.Drawing.Printing;
using System.Drawing.Imaging;

using BelsaVan.Properties;

namespace BelsaVan.Model
{
	class ImageImporter : Importer
	{
		public ImageImporter()
		{
			m_displayName = Resources.FormatDisplayNameImage;
			m_fileExtensions = new string[] { "TIF", "PCX", "BMP", "JPG", "PNG", "GIF" };
		}

		protected override void ImportImplementation(string filePath, Document document)
		{
			IOcrEngine ocrEngine = CsdkOcrEngine.Engine;
			IImageSource imageSource = ocrEngine.LoadImageFile(filePath);
			try
			{
				int imagesCount = imageSource.ImageCount;
				int prevProgress = 0;
				for (int i = 0; i < imagesCount; i ++)
				{
					if (IsCancelRequested)
					{
						return;
					}
					IPageImage pageImage = imageSource.AcquireImage();
					
	                    RecognitionSettings rs = new RecognitionSettings();
	                    if (!Properties.Settings.Default.ColumnSeparation)
	                    {
	                        rs.SingleColumn = true;
	                    }

					RecognitionResult recResult;
					try
					{
						recResult = pageImage.Recognize(rs, document);
					}
					finally
					{
						pageImage.Dispose();
					}
					Page page = recResult.Content;
					document.AddPage(page);
					// Percent of images done, reported only on change; with 3 images it reports
					// 33, 66, then 100.
					int progress = (i + 1) * 100 / imagesCount;
					if (prevProgress != progress)
					{
						ReportProgress(progress);
						prevProgress = progress;
					}			
				}
			}
			finally
			{
				imageSource.Dispose();
			}
		}
	}
}
