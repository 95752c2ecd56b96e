using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class ScanTests
	{
		static readonly DateTime Old = new DateTime(2001, 1, 1);
		const MainPresenter.ApplicationState Ready = MainPresenter.ApplicationState.Ready;

		/// <summary>A key pressed in the main window (KeyPreview sends it to MainForm_KeyDown).</summary>
		internal static void Key(Form form, Keys keys)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(keys) });
		}

		internal static void Pump(int ms)
		{
			Stopwatch watch = Stopwatch.StartNew();
			Ui.WaitUntil(() => watch.ElapsedMilliseconds > ms);
		}

		/// <summary>Puts one page in a new folder and makes that folder the folder scanner's paper.</summary>
		internal static void Feed(string dir, string text, int rotate = 0)
		{
			string sheet = Path.Combine(dir, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sheet);
			Ui.TextImage(sheet, "page.png", text, rotate);
			Environment.SetEnvironmentVariable("BELSAVAN_SCANNER_DIR", sheet);
		}

		/// <summary>Runs the body with the main window, an empty stack and a temporary folder; cleans up.</summary>
		internal static void Run(Action<MainForm, MainPresenter, string> body)
		{
			string dir = Ui.TempDir();
			try
			{
				Ui.WithMainForm((form, presenter) =>
				{
					PageStack.TheStack.Clear();
					body(form, presenter, dir);
				});
			}
			finally
			{
				Environment.SetEnvironmentVariable("BELSAVAN_SCANNER_DIR", null);
				PageStack.TheStack.Clear();
				Settings.Default.Reset();
				Directory.Delete(dir, true);
			}
		}

		static int Stack
		{
			get { return PageStack.TheStack.ImageCount; }
		}

		static string PageState(int count)
		{
			return string.Format(Resources.StatusTextPageStateNumberAndCount, Document.CurrentDocument.PageNumber, count);
		}

		// Job 16: scan one page (Space, then the menu) with the first listed scanner; the page is
		// appended, the status bar counts it, and the beep sounds only when set
		[Fact]
		public void ScanAppendsRecognisedPageCountedInStatusBarAndBeepsWhenSet()
		{
			string sound = Path.GetFullPath("recognition_complete.wav");
			Run((form, presenter, dir) =>
			{
				ToolStripStatusLabel label = Ui.Field<ToolStripStatusLabel>(form, "m_pageStatusLabel");
				Settings.Default.BeepWhenRecognitionComplete = false;
				Feed(dir, "Alpha page about brown foxes");
				File.SetLastAccessTime(sound, Old);
				Key(form, Keys.Space);
				Ui.WaitUntil(() => Document.CurrentDocument.PageCount == 1);
				Assert.Contains("Alpha", Document.CurrentDocument.Pages[0].Text);
				Assert.Equal(PageState(1), label.Text);
				Assert.Equal(Ready, presenter.CurrentApplicationState);
				Pump(500);
				Assert.Equal(Old, File.GetLastAccessTime(sound));

				Settings.Default.BeepWhenRecognitionComplete = true;
				Feed(dir, "Bravo page about green frogs");
				Ui.Click(form, "m_scanScanMenuItem");
				Ui.WaitUntil(() => Document.CurrentDocument.PageCount == 2);
				Assert.Contains("Bravo", Document.CurrentDocument.Pages[1].Text);
				Assert.Equal(PageState(2), label.Text);
				Ui.WaitUntil(() => File.GetLastAccessTime(sound) > Old, 5000);
			});
		}

		// Job 16: no scanner: the failed scan asks Retry/Cancel, Retry scans again, Cancel stops
		[Fact]
		public void ScanWithoutScannerAsksRetryUntilCancelled()
		{
			Run((form, presenter, dir) =>
			{
				Environment.SetEnvironmentVariable("BELSAVAN_SCANNER_DIR", null);
				string prompt = Resources.DialogTitleNoScannerFound + ": " + Resources.DialogTextNoScannerFound;
				Ui.ExpectMessage(DialogResult.Retry);
				Ui.ExpectMessage(DialogResult.Cancel);
				Ui.Click(form, "m_scanScanMenuItem");
				Ui.WaitUntil(() => Ui.PendingAnswers == 0);
				Pump(500);
				Assert.Equal(new[] { prompt, prompt }, Ui.Messages);
				Assert.Equal(0, Document.CurrentDocument.PageCount);
				Assert.Equal(Ready, presenter.CurrentApplicationState);
			});
		}

		// Job 17: Escape while scanning aborts the scan (through the abort menu item): no page, no prompt
		[Fact]
		public void EscapeWhileScanningAbortsScan()
		{
			Run((form, presenter, dir) =>
			{
				ScanAndReadCompleteEvent.ScanAndReadResult? result = null;
				ScanAndReadProgressChangedEventHandler escape = (s, e) =>
				{
					if (e.Stage == ScanAndReadProgressChangedEvent.ProcessingStage.Scanning)
						Key(form, Keys.Escape);
				};
				ScanAndReadCompleteEventHandler done = (s, e) => result = e.Result;
				ScanAndReadManager.Manager.ScanAndReadProgressChanged += escape;
				ScanAndReadManager.Manager.ScanAndReadComplete += done;
				try
				{
					Feed(dir, "Charlie page about lost keys");
					Ui.Click(form, "m_scanScanMenuItem");
					Ui.WaitUntil(() => result != null);
				}
				finally
				{
					ScanAndReadManager.Manager.ScanAndReadProgressChanged -= escape;
					ScanAndReadManager.Manager.ScanAndReadComplete -= done;
				}
				Assert.Equal(ScanAndReadCompleteEvent.ScanAndReadResult.Cancelled, result);
				Assert.Equal(0, Document.CurrentDocument.PageCount);
				Assert.Empty(Ui.Messages);
			});
		}

		// Job 18: page orientation: "no page" before a scan, then the upside-down page is reported upside down
		[Fact]
		public void PageOrientationReportsNoPageThenUpsideDownPage()
		{
			Run((form, presenter, dir) =>
			{
				string title = Resources.DialogTitlePageOrientation + ": ";
				Ui.ExpectMessage(DialogResult.OK);
				Ui.Click(form, "m_pageOrientationScanMenuItem");
				Feed(dir, "The quick brown fox jumps over\\nthe lazy dog near the river bank\\nwhile seven old men watch it.", 180);
				Ui.Click(form, "m_scanScanMenuItem");
				Ui.WaitUntil(() => Document.CurrentDocument.PageCount == 1);
				Ui.ExpectMessage(DialogResult.OK);
				Ui.Click(form, "m_pageOrientationScanMenuItem");
				Assert.Equal(new[] { title + Resources.DialogTextPageOrientationNoPage, title + Resources.DialogTextPageOrientationPortraitUpsideDown }, Ui.Messages);
			});
		}

		// Job 19: stack scan: Ctrl+Space starts, any key takes the next page (manual mode), Escape
		// ends; the dialog's "later" keeps the stack, the menu recognises it and drops the near copy
		[Fact]
		public void StackScanByKeysThenRecogniseLaterDropsDuplicate()
		{
			Run((form, presenter, dir) =>
			{
				Ui.Click(form, "m_oneSecondStackTimeSettingsMenuItem");
				Ui.Click(form, "m_manualStackTimeSettingsMenuItem");
				Feed(dir, "The quick brown fox jumps over the lazy dog");
				Key(form, Keys.Space | Keys.Control);
				Assert.Equal(MainPresenter.ApplicationState.ScanningStack, presenter.CurrentApplicationState);
				Assert.False(Ui.Field<MenuStrip>(form, "m_mainMenu").Enabled);
				Ui.WaitUntil(() => Stack == 1, 60000);
				Pump(1500);
				Assert.Equal(1, Stack);
				Feed(dir, "The quick brown fox jumps over the lazy cat");
				Key(form, Keys.N);
				Ui.WaitUntil(() => Stack == 2, 30000);
				Feed(dir, "Seven old men watch the river from a tall bridge");
				Key(form, Keys.N);
				Ui.WaitUntil(() => Stack == 3, 30000);
				string question = null;
				Ui.Expect<PageStackDialog>(d => { question = Ui.Field<Label>(d, "m_questionTextLabel").Text; d.DialogResult = DialogResult.Cancel; });
				Key(form, Keys.Escape);
				Ui.WaitUntil(() => Ui.PendingAnswers == 0 && presenter.CurrentApplicationState == Ready);
				Assert.Equal(string.Format(Resources.StackDisposalText, 3), question);
				Assert.True(Ui.Field<MenuStrip>(form, "m_mainMenu").Enabled);
				Assert.Equal(3, Stack);
				Assert.Equal(0, Document.CurrentDocument.PageCount);

				Ui.Click(form, "m_recognizeStackScanMenuItem");
				Ui.WaitUntil(() => presenter.CurrentApplicationState == Ready);
				Assert.Equal(2, Document.CurrentDocument.PageCount);
				Assert.Contains("fox", Document.CurrentDocument.Pages[0].Text);
				Assert.Contains("bridge", Document.CurrentDocument.Pages[1].Text);
				Assert.Equal(0, Stack);
			});
		}

		// Job 19: timed stack (1 s from the Settings menu) takes pages by itself; "scan more" adds
		// to the stack, "later" keeps it, the menu discards it. Without a scanner the stack scan
		// fails back to Ready with the menu enabled.
		[Fact]
		public void TimedStackScanMoreThenDiscardFromMenu()
		{
			Run((form, presenter, dir) =>
			{
				Ui.Click(form, "m_oneSecondStackTimeSettingsMenuItem");
				Ui.Click(form, "m_startStackScanMenuItem");
				Ui.WaitUntil(() => presenter.CurrentApplicationState == Ready, 30000);
				Assert.True(Ui.Field<MenuStrip>(form, "m_mainMenu").Enabled);
				Assert.Equal(0, Stack);

				Feed(dir, "Delta page");
				Ui.Click(form, "m_startStackScanMenuItem");
				Ui.WaitUntil(() => Stack >= 2, 60000);
				Ui.Expect<PageStackDialog>(d => d.DialogResult = DialogResult.Retry);
				Key(form, Keys.Escape);
				Ui.WaitUntil(() => Ui.PendingAnswers == 0);
				int first = Stack;
				Assert.Equal(MainPresenter.ApplicationState.ScanningStack, presenter.CurrentApplicationState);
				Ui.WaitUntil(() => Stack > first, 60000);
				Ui.Expect<PageStackDialog>(d => d.DialogResult = DialogResult.Cancel);
				Key(form, Keys.Escape);
				Ui.WaitUntil(() => Ui.PendingAnswers == 0 && presenter.CurrentApplicationState == Ready);
				Assert.True(Stack > first);

				Ui.Click(form, "m_discardStackScanMenuItem");
				Assert.Equal(0, Stack);
			});
		}

		// Job 19: a stack page whose recognition throws ends the stack's recognition as a failure,
		// back at Ready, with no page added
		[Fact]
		public void StackPageWhoseRecognitionThrowsIsAFailure()
		{
			Run((form, presenter, dir) =>
			{
				RecognizePageCompleteEvent.RecognizePageResult? result = null;
				RecognizePageCompleteEventHandler done = (s, e) => result = e.Result;
				ScanAndReadManager.Manager.RecognizePageComplete += done;
				try
				{
					ScanAndReadManager.Manager.RecognizePage(new UnreadableImage());
					Ui.WaitUntil(() => result != null);
				}
				finally
				{
					ScanAndReadManager.Manager.RecognizePageComplete -= done;
				}
				Assert.Equal(RecognizePageCompleteEvent.RecognizePageResult.Failure, result);
				Assert.Equal(Ready, presenter.CurrentApplicationState);
				Assert.Equal(0, Document.CurrentDocument.PageCount);
			});
		}

		/// <summary>A page image that can't be read.</summary>
		class UnreadableImage : IPageImage
		{
			public RecognitionResult Recognize(RecognitionSettings settings, Document targetDocument)
			{
				throw new IOException("The image can't be read.");
			}

			public event RecognitionProgressEventHandler RecognitionProgress { add { } remove { } }

			public void SaveToFile(string filename) { }

			public void Dispose() { }
		}

		// Job 19: the duplicate rule: a near copy of the previous page is a duplicate, another page
		// or the first page of a stack (no previous text) is not
		[Fact]
		public void LevenshteinDuplicateRule()
		{
			string page = "The quick brown fox jumps over the lazy dog.\n";
			Assert.True(DuplicateRecognition.IsDuplicateBasedOnLevenshtein("The quick brown fox jumps over the lazy cat.\n", page));
			Assert.False(DuplicateRecognition.IsDuplicateBasedOnLevenshtein("Seven old men watch the river from a bridge.\n", page));
			Assert.False(DuplicateRecognition.IsDuplicateBasedOnLevenshtein(page, ""));
		}
	}
}
