using System.Drawing.Imaging;
using System.IO;
using System;

namespace BelsaVan.Model
{
	///<summary>
	///This class allows you to manage an auxiliary stack of images, which is implemented as an ordered set of pictures in TIFF files.
	///The maximum size of the auxiliary stack is defined in the settings.
	///</summary>
	public class PageStack : IImageSource
	{
		/// <summary>
		/// Count of pages ever added; page files are named 0.tif up to this value minus one.
		/// </summary>
		int m_numberOfImagesTotal;
		/// <summary>
		/// Index of the next file to read, in memory only, so a restart begins again at 0.tif.
		/// </summary>
		int m_numberOfImagesRetrieved;

		/// <summary>
		/// Lazy singleton with no locking; a first call from two threads at once could build two
		/// stacks.
		/// </summary>
		static PageStack m_theStack;

		///<summary>
		///Constructor.
		///</summary>
		private PageStack()
		{
			// Load the saved setting and set the counter to zero.
			m_numberOfImagesTotal = Properties.Settings.Default.PageStackSize;
			// The total comes from settings so the stack survives a restart of the program.
			m_numberOfImagesRetrieved = 0;
		}

		///<summary>
		///Singleton pattern.
		///</summary>
		public static PageStack TheStack
		{
			get	
			{ 
				if (m_theStack == null)
					m_theStack = new PageStack(); 
				return m_theStack;
			}
		}

		///<summary>
		///Adds an image to the stack.
		///</summary>
		///<param name="img">An image to be added to stack.</param>
		public void AddImage(IPageImage img)
		{
			// Obtain a path for image file.
			string filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			// The same folder path is built in AddImage, Clear and AcquireImage and must stay
			// identical in all three.
			filename = Path.Combine(filename, "LanmeVio");
			filename = Path.Combine(filename, "iRead");

			// Create a directory if it doesn't exist.
			if (!Directory.Exists(filename))
				Directory.CreateDirectory(filename);

			// Saves an image to a file in a directory.
			filename = Path.Combine(filename, string.Format("{0}.tif", m_numberOfImagesTotal));
			// Saving under the current total before incrementing keeps names dense, e.g. with 3
			// pages stored the new one is 3.tif.
			img.SaveToFile(filename);

			// Increase total counter.
			m_numberOfImagesTotal++;

			// Save total counter to the settings.
			Properties.Settings.Default.PageStackSize = m_numberOfImagesTotal;
			// Saving after each page keeps the stored count matching the files on disk if the
			// program stops.
			Properties.Settings.Default.Save();
		}

		///<summary>
		///Clear the stack.
		///</summary>
		public void Clear()
		{
			// Resets the counters.
			m_numberOfImagesTotal = 0;
			// Counters and settings are reset before the files are deleted, so a failed delete
			// still leaves an empty stack.
			m_numberOfImagesRetrieved = 0;

			// Edits the settings.
			Properties.Settings.Default.PageStackSize = 0;
			Properties.Settings.Default.Save();

			// It's time to clean up a directory.
			string filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			filename = Path.Combine(filename, "LanmeVio");
			filename = Path.Combine(filename, "iRead");

			// Delete all files.
			if (Directory.Exists(filename))
			{
				// Every file in the folder is removed, not only the numbered pages.
				string[] fileNames = Directory.GetFiles(filename);

				foreach (var item in fileNames)
					File.Delete(item);
			}
		}

		///<summary>
		///Disposes unmanaged resources.
		///</summary>
		public void Dispose()
		{
		}

		///<summary>
		///Acquire next image from source.
		///After last call to this function for IImageSource always returns no image
		///</summary>
		public IPageImage AcquireImage()
		{
			// Check if PageStack is empty.
			if (m_numberOfImagesRetrieved >= m_numberOfImagesTotal)
				return null;

			// The path of the next image.
			string filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			filename = Path.Combine(filename, "LanmeVio");
			filename = Path.Combine(filename, "iRead");
			// Pages come out in the order they were added, first in, first out.
			filename = Path.Combine(filename, string.Format("{0}.tif", m_numberOfImagesRetrieved));

			// Loads TIFF file and aquires image.
			IImageSource imageSource = CsdkOcrEngine.Engine.LoadImageFile(filename);
			IPageImage img = imageSource.AcquireImage();

			// Increase retrieved counter.
			m_numberOfImagesRetrieved++;

			return img;
		}

		///<summary>
		///Number of images available from processing image source.
		///-1 if number of images is undefined.
		///</summary>
		public int ImageCount
		{
			get 
			{ 
				// Pages left to read; this never returns -1.
				return m_numberOfImagesTotal - m_numberOfImagesRetrieved; 
			}
		}
	} // class PageStack
}
