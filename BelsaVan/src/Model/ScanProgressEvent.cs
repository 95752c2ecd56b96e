/*
 * Mutable progress notice whose CancelRequested flag starts false and can be set by its receiver.
 */
using System;

namespace BelsaVan.Model
{
	public class ScanProgressEvent
	{
		public int Progress;
		public bool CancelRequested;

		public ScanProgressEvent(int progress)
		{
            this.Progress = progress;
            this.CancelRequested = false;
		}
	}
}
