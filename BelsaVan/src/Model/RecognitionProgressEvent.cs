/*
 * Holds a progress value and a cancel flag, which the constructor clears.
 */
namespace BelsaVan.Model
{
	public class RecognitionProgressEvent
	{
		public int Progress;
		public bool CancelRequested;

		public RecognitionProgressEvent(int progress)
		{
			this.Progress = progress;
			this.CancelRequested = false;
		}
	}
}
