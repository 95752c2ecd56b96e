/*
 * Carries the outcome of scanning a stack (success, cancelled or failure) together with the
 * scanned image source.
 */
namespace BelsaVan.Model
{
	public class ScanStackCompleteEvent
	{
		public enum ScanStackResult
		{
			Success,
			Cancelled,
			Failure
		}

		public IImageSource TheStack;
		public ScanStackCompleteEvent.ScanStackResult Result;

		public ScanStackCompleteEvent(ScanStackResult result, IImageSource theStack)
		{
			Result = result;
			TheStack = theStack;
		}
	}
}
