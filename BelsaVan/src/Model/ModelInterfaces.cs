using System.Collections.Generic;

namespace BelsaVan.Model
{
	///<summary>
	///Kind of oriantation of document page.
	///</summary>
	public enum PageOrientation
	{
		///<summary>Normal page (Portrait)</summary>
		Portrait,
		///<summary>Turned 90 degrees clockwise (Landscape)</summary>
		Landscape,
		///<summary>Turned 180 degrees clockwise (Portrait upside-down)</summary>
		PortraitUpsideDown,
		///<summary>Turned 270 degrees clockwise (Landscape upside-down)</summary>
		LandscapeUpsideDown
	}

	///<summary>
	///State description for internal use
	///</summary>
	enum StateDescriptor
	{
		///<summary> Settled document </summary>
		SETTLED,
		///<summary> Scanner in motion </summary>
		MOTION,
		///<summary> scanner at temporary rest </summary>
		TEMP_REST
	}

	///<summary>
	///Provides information about the document's already recognized page lines for Headings Detection.
	///</summary>
	public interface IHeadingsDetectionProvider
	{
		///<summary>
		///Number of lines of document.
		///</summary>
		int LineCount { get; }
		
		///<summary>
		///Document line.
		///</summary>
		///<param name="lineNumber">Line number is used for line identification.</param>
		///<returns> Neatly formatted text line.</returns>
		string Line(int lineNumber);
		
		///<summary>
		/// First char of line bold flag.
		///</summary>
		///<param name="lineNumber">Line number is used for line identification.</param>
		///<returns>True if first char of line bold, otherwise false.</returns>
		bool LineStartsWithBoldChar(int lineNumber);

        ///<summary>
        /// Bold flag of line.
        ///</summary>
        ///<param name="lineNumber">Line number is used for line identification.</param>
        ///<returns>True if line bold, otherwise false.</returns>
        bool IsLineBold(int lineNumber);

        ///<summary>
        /// Font size of first char of line.
        ///</summary>
        ///<param name="lineNumber">Line number is used for line identification.</param>
        ///<returns>Font size.</returns>
        float FontSizeOfFirstChar(int lineNumber);
	}

	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void ScanProgressEventHandler(object sender, ScanProgressEvent e);
	
	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void ScanAndReadProgressChangedEventHandler(object sender, ScanAndReadProgressChangedEvent e);
	
	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void ScanAndReadCompleteEventHandler(object sender, ScanAndReadCompleteEvent e);
	
	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void RecognitionProgressEventHandler(object sender, RecognitionProgressEvent e);
	
	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void RecognizePageCompleteEventHandler(object sender, RecognizePageCompleteEvent e);
	
	///<summary>
	///Events for several events.
	///</summary>
	/// <param name="e">Event arguments)</param>
	public delegate void ScanStackCompleteEventHandler(object sender, ScanStackCompleteEvent e);
	
	///<summary>
	///Interface for engine which encapsulates and unifies the API to the underlying CSDK recognition and camera.
	///</summary>
	public interface IOcrEngine
	{
		///<summary>
		///This method returns a list of available scanners.
		///</summary>
		IList<IScanner> GetScanners();

		///<summary>
		///Creates an object IImageSource from image file.
		///</summary>
		///<param name="filename">The file name.</param>
		IImageSource LoadImageFile(string filename);

		///<summary>
		///Creates an IPageImage form a image in memory.
		///</summary>
		///<param name="imageData">The image buffer.</param>
		///<param name="width">The image width.</param>
		///<param name="height">The image height.</param>
		IPageImage LoadImageFromMemory(byte[] imageData, int width, int height);
	}
	
	///<summary>
	///Interface of static class for managing CSDK and its scanners
	///</summary>
	public interface IScanAndReadManager
	{
		///<summary>
		///This method returns a list of available scanners.
		///</summary>
		IList<IScanner> GetScanners();

		///<summary>
		///This property is used, to return and set the current preferred scanner.
		/// Set it to null to preferred scanner to always work and pick the first connected scanner
		///</summary>
		IScanner PreferredScanner { get; set;}

		///<summary>
		///Starts single sheet scanning.
		///</summary>
		///<param name="scanner">The scanner to be used.</param>
		void Start(IScanner scanner);

		///<summary>
		///Starts stack scanning.
		///</summary>
		///<param name="scanner">The scanner to be used.</param>
		void StartStack(IScanner scanner);

		///<summary>
		///Starts asynchronous OCR of already scanned sheet.
		///</summary>
		///<param name="img">The image to be recognized.</param>
		void RecognizePage(IPageImage img);
		
		///<summary>
		///Stops scanning and command recognition of the current sheet and immediately proceeds to next sheet.
		///</summary>
		void ImmediateNext();
		
		///<summary>
		///Discards all OCR tasks and removes all pending or unfinished documents. Only use if scanning and all recognitions are stopped and idle.
		///</summary>
		void Cancel();
		
		///<summary>
		///Ends stack scanning.
		///</summary>
		void EndStack();

		///<summary>
		///Notifies that scanning progress changed.
		///</summary>
		event ScanAndReadProgressChangedEventHandler ScanAndReadProgressChanged;
		
		///<summary>
		///Notifies that scanning and recognition of page completed.
		///</summary>
		event ScanAndReadCompleteEventHandler ScanAndReadComplete;
		
		///<summary>
		///Notifies that scanning status changed so scanning the stack completes and you have to click "scan" again for scanning to restart.
		///</summary>
		event ScanStackCompleteEventHandler ScanStackComplete;
		
		///<summary>
		///Notifies that status or progress of recognition job changed.
		///</summary>
		event RecognizePageCompleteEventHandler RecognizePageComplete;
	}
	
	///<summary>
	///Interface for automatic document feeders.
	///</summary>
	public interface IScanner : IImageSource
	{
		///<summary>
		///Returns name of scanner manufacturer.
		///</summary>
		string Manufacturer { get; }
		
		///<summary>
		///Returns scanner model.
		///</summary>
		string Model { get; }

		///<summary>
		///Notifies when scanning progress changed.
		///This can be used to implement scanner progress dialogs. The dialog can monitor the progress and show a stop button that allows the user cancel the scan.
		///</summary>
		event ScanProgressEventHandler ScanProgress;
		
		///<summary>
		///Checks if scanner is connected.
		///</summary>
		bool IsConnected { get; }
	}
	
	///<summary>
	///Interface for image source for scanning, this interface is implemented by scanner class and is also available separately from engine to allow scanning without OCR.
	///</summary>
	public interface IImageSource : System.IDisposable
	{
		///<summary>
		///Acquire next image from source.
		///After last call to this function for IImageSource always returns no image.
		///</summary>
		IPageImage AcquireImage();
		
		///<summary>
		///Number of images available from processing image source.
		///-1 if number of images is undefined.
		///</summary>
		int ImageCount { get; }
	}
	
	///<summary>
	///Interface for image that can be recognized.
	///</summary>
	public interface IPageImage : System.IDisposable
	{
		///<summary>
		///Performs OCR recognition of page image within an image object using CSDK.
		///</summary>
		///<param name="settings">Global settings for character recognition.</param>
		///<param name="targetDocument">Already existing target document to which recognized page shall be added.</param>
		RecognitionResult Recognize(RecognitionSettings settings, Document targetDocument);
		
		///<summary>
		///Notifies about recognition progress.
		///</summary>
		event RecognitionProgressEventHandler RecognitionProgress;
		
		///<summary>
		///Saves page image into the specified file.
		///</summary>
		///<param name="filename">Name of file to save the image to.</param>
		void SaveToFile(string filename);
	}
	
	///<summary>
	///Interface for recognized page.
	///</summary>
	public interface IRecognizedPage
	{
		///<summary>
		///Number of lines on page.
		///</summary>
		int LineCount { get; }
		
		///<summary>
		///Line of text by number.
		///</summary>
		///<param name="lineNumber">Line number is used for line identification.</param>
		string Line(int lineNumber);

		///<summary>
		///Font style of first character by number.
		///</summary>
		///<param name="lineNumber">Line number is used for line identification.</param>
		bool LineStartsWithBoldChar(int lineNumber);
		
		///<summary>
		///Font size of first character by number in pt.
		///</summary>
		///<param name="lineNumber">Line number is used for line identification.</param>
		float FontSizeOfFirstChar(int lineNumber);

		///<summary>
		///Page orientation.
		///</summary>
		PageOrientation Orientation { get;}
	}
}
