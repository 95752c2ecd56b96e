using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using BelsaVan.View;
using CAPI_PInvoke;
using Microsoft.Win32;
using Xunit;
using static BelsaVan.Tests.ScanTests;

namespace BelsaVan.Tests
{
	public class CameraTests
	{
		const string SceyeKey = @"TypeLib\{144BDA6D-5660-4E50-98F1-787CB755A57D}";

		static Bitmap Frame(Rectangle black)
		{
			Bitmap frame = new Bitmap(400, 300);
			using (Graphics g = Graphics.FromImage(frame))
			{
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Black, black);
			}
			return frame;
		}

		/// <summary>Shows the webcam a new picture: the frame folder then holds only this file.</summary>
		static void Show(string dir, string name, string color)
		{
			string staged = Path.Combine(dir, name + ".tmp");
			Ui.Run("convert", "-size 400x300 xc:" + color + " png:\"" + staged + "\"");
			foreach (string old in Directory.GetFiles(dir, "*.png"))
				File.Delete(old);
			File.Move(staged, Path.Combine(dir, name + ".png"));
		}

		// Job 20: the webcam's snapshot rule as Camera runs it: ImageProcessor compares frames (a
		// change of 1 % of the pixels is no motion), StateMachine takes one snapshot when the
		// picture comes to rest after motion; Reset drops a pending one
		[Fact]
		public void MotionThenRestGivesExactlyOneSnapshot()
		{
			Bitmap page = Frame(Rectangle.Empty);
			bool rest = new ImageProcessor(page, page).hasMotion();
			bool speck = new ImageProcessor(page, Frame(new Rectangle(100, 100, 40, 30))).hasMotion();
			bool move = new ImageProcessor(page, Frame(new Rectangle(0, 0, 200, 300))).hasMotion();
			Assert.False(rest || speck);
			Assert.True(move);

			StateMachine machine = new StateMachine();
			int snapshots = 0;
			machine.OnSnapshot += a => snapshots++;
			Action<bool, int> ticks = (motion, count) =>
			{
				for (int i = 0; i < count; i++)
					machine.transition(motion);
			};
			ticks(rest, 20);
			ticks(move, 2);
			ticks(rest, 1);
			Assert.Equal(0, snapshots);
			ticks(rest, 30);
			Assert.Equal(1, snapshots);
			ticks(move, 1);
			ticks(rest, 30);
			Assert.Equal(2, snapshots);
			ticks(move, 1);
			ticks(rest, 1);
			machine.Reset();
			ticks(rest, 30);
			Assert.Equal(2, snapshots);
		}

		// Job 20: the webcam as scanner: in automatic stack mode a stack scan takes a picture at the
		// start, then exactly one more when the picture comes to rest after motion
		[Fact]
		public void WebcamStackScanStoresOneSnapshotAfterMotion()
		{
			Run((form, presenter, dir) =>
			{
				string frames = Path.Combine(dir, "webcam");
				Directory.CreateDirectory(frames);
				Show(frames, "a", "white");
				Environment.SetEnvironmentVariable("BELSAVAN_WEBCAM_DIR", frames);
				Camera.Instantiate();
				try
				{
					Assert.True(Camera.TheCamera.IsConnected);
					ScanAndReadManager.Manager.PreferredScanner = Camera.TheCamera;
					Ui.Click(form, "m_automaticStackTimeSettingsMenuItem");
					Ui.Click(form, "m_startStackScanMenuItem");
					Ui.WaitUntil(() => PageStack.TheStack.ImageCount == 1, 90000);

					Show(frames, "b", "black");
					Pump(400);
					Show(frames, "c", "gray");
					Ui.WaitUntil(() => PageStack.TheStack.ImageCount == 2, 60000);
					Pump(2000);
					Assert.Equal(2, PageStack.TheStack.ImageCount);

					string question = null;
					Ui.Expect<PageStackDialog>(d => { question = Ui.Field<Label>(d, "m_questionTextLabel").Text; d.DialogResult = DialogResult.Ignore; });
					Key(form, Keys.Escape);
					Ui.WaitUntil(() => Ui.PendingAnswers == 0 && presenter.CurrentApplicationState == MainPresenter.ApplicationState.Ready);
					Assert.Equal(string.Format(Resources.StackDisposalText, 2), question);
					Assert.Equal(0, PageStack.TheStack.ImageCount);
				}
				finally
				{
					Camera.TheCamera.Dispose();
					Environment.SetEnvironmentVariable("BELSAVAN_WEBCAM_DIR", null);
					Camera.Instantiate();
					Pump(500);
				}
			});
		}

		// Job 20 (and 16: the preferred scanner before the first listed): the Sceye camera is found
		// through its registered type library; chosen as preferred scanner, its page is appended
		[Fact]
		public void SceyeFoundThroughRegistryScansPreferredPage()
		{
			bool hadTypeLib = Registry.ClassesRoot.OpenSubKey("TypeLib") != null;
			Run((form, presenter, dir) =>
			{
				Ui.TextImage(dir, "sceye.png", "Sceye page about blue whales");
				Environment.SetEnvironmentVariable("BELSAVAN_SCEYE_DIR", dir);
				Registry.ClassesRoot.CreateSubKey(SceyeKey).Close();
				Feed(dir, "Folder page about red apples");
				try
				{
					SceyeScanner.Instantiate();
					Assert.True(SceyeScanner.Scanner.IsConnected);
					ScanAndReadManager.Manager.PreferredScanner = SceyeScanner.Scanner;
					Ui.Click(form, "m_scanScanMenuItem");
					Ui.WaitUntil(() => Document.CurrentDocument.PageCount == 1);
					Assert.Contains("whales", Document.CurrentDocument.Pages[0].Text);
					Assert.DoesNotContain("apples", Document.CurrentDocument.Pages[0].Text);
				}
				finally
				{
					foreach (Form f in Application.OpenForms.OfType<SceyeForm>().ToList())
						f.Close();
					Registry.ClassesRoot.DeleteSubKeyTree(hadTypeLib ? SceyeKey : "TypeLib");
					Environment.SetEnvironmentVariable("BELSAVAN_SCEYE_DIR", null);
					SceyeScanner.Instantiate();
				}
			});
		}
	}
}
