/*
 * Reports scan-and-read progress as a number, with the stage it belongs to: scanning or
 * recognizing.
 */
using System;

namespace BelsaVan.Model
{
	public class ScanAndReadProgressChangedEvent
	{
		public enum ProcessingStage
		{
			Scanning,
			Recognizing
		}

		public int Progress;
		public ScanAndReadProgressChangedEvent.ProcessingStage Stage;

		public ScanAndReadProgressChangedEvent(int progress, ScanAndReadProgressChangedEvent.ProcessingStage stage)
		{
			Progress = progress;
			Stage = stage;
		}
	}
}
