/*
 * Carries the outcome of a scan-and-read (success, cancelled or failure) together with the
 * recognition result, in public fields.
 */
namespace BelsaVan.Model
{
	public class ScanAndReadCompleteEvent
	{
		public enum ScanAndReadResult
		{
			Success,
			Cancelled,
			Failure
		}

		public RecognitionResult TheRecognizedPage;
		public ScanAndReadCompleteEvent.ScanAndReadResult Result;

		public ScanAndReadCompleteEvent(ScanAndReadResult result, RecognitionResult recognizedPage)
		{
			Result = result;
			TheRecognizedPage = recognizedPage;
		}
	}
}
