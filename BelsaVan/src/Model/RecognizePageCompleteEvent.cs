/*
 * Carries the outcome of recognizing one page (success, cancelled or failure) together with that
 * page, in public fields.
 */
namespace BelsaVan.Model
{
	public class RecognizePageCompleteEvent
	{
		public enum RecognizePageResult
		{
			Success,
			Cancelled,
			Failure
		}

		public Page TheRecognizedPage;
		public RecognizePageCompleteEvent.RecognizePageResult Result;

		public RecognizePageCompleteEvent(RecognizePageResult result, Page recognizedPage)
		{
			Result = result;
			TheRecognizedPage = recognizedPage;
		}
	}
}
