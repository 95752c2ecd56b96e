using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using Xunit;

namespace BelsaVan.Tests
{
	public class ConsoleTests
	{
		const string ScannerDir = "BELSAVAN_SCANNER_DIR";

		/// <summary>Runs a console command as Program does; output gets what it printed.</summary>
		static int Run(out string output, params string[] args)
		{
			StringWriter writer = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(writer);
			try { return new ConsolePresenter().Run(args); }
			finally
			{
				Console.SetOut(old);
				output = writer.ToString();
			}
		}

		/// <summary>Scans one page from a folder scanner as /scanandrecognize does.</summary>
		static Page ScanAndRecognize(string dir)
		{
			Environment.SetEnvironmentVariable(ScannerDir, dir);
			IPageImage image = ScanAndReadManager.Manager.GetScanners()[0].AcquireImage();
			return image.Recognize(new RecognitionSettings { SingleColumn = false }, Document.Create()).Content;
		}

		// Job 2: console start: the presenter's result is the process's exit code, with no window
		[Fact]
		public void ConsoleStartExitsWithPresenterResultWithoutDisplay()
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelsaVan.exe") + "\" /nosuchcommand")
			{ UseShellExecute = false, RedirectStandardOutput = true };
			info.EnvironmentVariables.Remove("DISPLAY");
			using (Process p = Process.Start(info))
			{
				string output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				Assert.Equal(3, p.ExitCode);
				Assert.Equal("", output);
			}
		}

		// Job 9: any other command exits 3; known commands ignore case
		[Fact]
		public void UnknownCommandsExitThreeAndKnownOnesIgnoreCase()
		{
			string output;
			foreach (string command in new[] { "/", "/nosuchcommand", "/test2", "/listofscanningdevice" })
				Assert.Equal(3, Run(out output, command, "1"));
			Assert.Equal(0, Run(out output, "/TeSt"));
			Assert.Equal("Test command.", output.Trim());
		}

		// Jobs 4-7: unlicensed, the scanner and language commands exit 4 (before their argument
		// checks) and change nothing
		[Fact]
		public void LicenceGatedCommandsExitFourAndChangeNothing()
		{
			string dir = Ui.TempDir();
			Environment.SetEnvironmentVariable(ScannerDir, dir);
			try
			{
				Assert.False(new LicenseManager().IsActivated());
				string languages = Settings.Default.RecognitionLanguages, output;
				string[][] commands =
				{
					new[] { "/listofscanningdevices" },
					new[] { "/selectscanningdevice", "1" },
					new[] { "/selectscanningdevice" },
					new[] { "/scanandrecognize" },
					new[] { "/setlistofrecognitionlanguages", "en" },
				};
				foreach (string[] command in commands)
				{
					Assert.Equal(4, Run(out output, command));
					Assert.Equal("", output);
				}
				Assert.Equal(languages, Settings.Default.RecognitionLanguages);
				Assert.True(string.IsNullOrEmpty(Settings.Default.ScannerModel));
			}
			finally
			{
				Environment.SetEnvironmentVariable(ScannerDir, null);
				Directory.Delete(dir, true);
			}
		}

		// Job 4 (behind the licence): the list the console numbers holds the folder scanner while
		// BELSAVAN_SCANNER_DIR names a folder; its line shows the model
		[Fact]
		public void ScannerListHoldsFolderScannerWhileItsFolderIsSet()
		{
			IScanAndReadManager manager = ScanAndReadManager.Manager;
			string dir = Ui.TempDir();
			try
			{
				int without = manager.GetScanners().Count;
				Environment.SetEnvironmentVariable(ScannerDir, dir);
				IList<IScanner> scanners = manager.GetScanners();
				Assert.Equal(without + 1, scanners.Count);
				Assert.True(scanners[0].IsConnected);
				Assert.False(string.IsNullOrEmpty(scanners[0].Manufacturer));
				Assert.Equal(scanners[0].Model, scanners[0].ToString());
				Environment.SetEnvironmentVariable(ScannerDir, null);
				Assert.Equal(without, manager.GetScanners().Count);
				Assert.False(scanners[0].IsConnected);
			}
			finally
			{
				Environment.SetEnvironmentVariable(ScannerDir, null);
				Directory.Delete(dir, true);
			}
		}

		// Job 5 (behind the licence): the chosen scanner is kept in the settings and found again
		// while connected (a listed camera without a device is not); none (number 0) clears it
		[Fact]
		public void PreferredScannerIsKeptInSettingsAndCleared()
		{
			IScanAndReadManager manager = ScanAndReadManager.Manager;
			string dir = Ui.TempDir();
			Environment.SetEnvironmentVariable(ScannerDir, dir);
			try
			{
				IList<IScanner> scanners = manager.GetScanners();
				manager.PreferredScanner = scanners.Last(s => !s.IsConnected);
				Assert.Null(manager.PreferredScanner);
				manager.PreferredScanner = scanners[0];
				Assert.Equal(scanners[0].Manufacturer, Settings.Default.ScannerManufacturer);
				Assert.Equal(scanners[0].Model, Settings.Default.ScannerModel);
				Assert.Equal(scanners[0], manager.PreferredScanner);
				manager.PreferredScanner = null;
				Assert.Null(manager.PreferredScanner);
				Assert.True(string.IsNullOrEmpty(Settings.Default.ScannerModel));
			}
			finally
			{
				Settings.Default.Reset();
				Environment.SetEnvironmentVariable(ScannerDir, null);
				Directory.Delete(dir, true);
			}
		}

		// Job 6 (behind the licence): a scanned page is recognised into the text the console prints;
		// a blank page gives the "no text" page, not an empty one
		[Fact]
		public void ScannedPageIsRecognisedAndBlankPageSaysNoText()
		{
			string textDir = Ui.TempDir(), blankDir = Ui.TempDir();
			try
			{
				Ui.TextImage(textDir, "page.png", "Reading from the console");
				Ui.Run("convert", "-size 1700x800 xc:white \"" + Path.Combine(blankDir, "page.png") + "\"");
				Assert.Contains("console", ScanAndRecognize(textDir).Text);
				Assert.Equal(Resources.TextPageIsEmpty, ScanAndRecognize(blankDir).Text);
			}
			finally
			{
				Environment.SetEnvironmentVariable(ScannerDir, null);
				Directory.Delete(textDir, true);
				Directory.Delete(blankDir, true);
			}
		}

		// Job 8: /registerlicense with a refused key or with no key exits 4 and the copy stays
		// unactivated
		[Fact]
		public void RegisterLicenseRefusedExitsFour()
		{
			string output;
			try
			{
				Assert.Equal(4, Run(out output, "/registerlicense"));
				Assert.Equal(4, Run(out output, "/registerlicense", "123456789012"));
				Assert.Equal("", output);
				Assert.False(new LicenseManager().IsActivated());
			}
			finally
			{
				Settings.Default.Reset();
			}
		}
	}
}
