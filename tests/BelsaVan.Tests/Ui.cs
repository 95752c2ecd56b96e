using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.View;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelsaVan.Tests
{
	/// <summary>
	/// Runs a test body on an STA thread with MainForm and MainPresenter created as Program creates
	/// them behind its licence gate, and answers the modal dialogs the body expects.
	/// </summary>
	static class Ui
	{
		static readonly Queue<Func<Form, bool>> s_answers = new Queue<Func<Form, bool>>();

		static Ui()
		{
			Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "asound.conf"));
		}

		/// <summary>Title and text of the message boxes answered, "title: text", newest last.</summary>
		public static readonly List<string> Messages = new List<string>();

		public static void WithMainForm(Action<MainForm, MainPresenter> body, string path = null)
		{
			Exception error = null;
			lock (s_answers) s_answers.Clear();
			Messages.Clear();
			Thread thread = new Thread(() =>
			{
				MainForm form = new MainForm();
				MainPresenter presenter = path == null ? new MainPresenter(form) : new MainPresenter(form, path);
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
				timer.Tick += (s, e) => AnswerDialogs(form);
				timer.Start();
				form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
				{
					try { Isolate(presenter); body(form, presenter); }
					catch (Exception ex) { error = ex; }
					Document.CurrentDocument.Close();
					Document.CurrentDocument = Document.Create();
					form.Close();
				}));
				presenter.Load();
				timer.Dispose();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(180000), "the main window did not close");
			if (error != null)
				throw new Exception("test body failed", error);
		}

		/// <summary>
		/// Mono posts background workers' events through a control of the first UI thread of the
		/// process: make it again on this thread. Presenters of earlier tests stay subscribed to the
		/// scan manager (CloseApplication leaves the stack handlers): drop them.
		/// </summary>
		static void Isolate(MainPresenter presenter)
		{
			Control poster = new Control();
			poster.CreateControl();
			typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, poster);
			object manager = ScanAndReadManager.Manager;
			foreach (string name in new[] { "ScanAndReadProgressChanged", "ScanAndReadComplete", "ScanStackComplete", "RecognizePageComplete" })
			{
				FieldInfo field = manager.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				Delegate handlers = (Delegate)field.GetValue(manager);
				if (handlers != null)
					foreach (Delegate h in handlers.GetInvocationList())
						if (h.Target is MainPresenter && h.Target != presenter)
							handlers = Delegate.Remove(handlers, h);
				field.SetValue(manager, handlers);
			}
		}

		/// <summary>The next modal dialog of type T gets this action; it must close the dialog.</summary>
		public static void Expect<T>(Action<T> act) where T : Form
		{
			lock (s_answers) s_answers.Enqueue(f => { if (!(f is T)) return false; act((T)f); return true; });
		}

		/// <summary>The next message box is answered with this result.</summary>
		public static void ExpectMessage(DialogResult result)
		{
			lock (s_answers) s_answers.Enqueue(f =>
			{
				if (!f.GetType().FullName.Contains("MessageBox")) return false;
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Messages.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
				f.DialogResult = result;
				return true;
			});
		}

		public static int PendingAnswers
		{
			get { lock (s_answers) return s_answers.Count; }
		}

		static void AnswerDialogs(Form main)
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (f == main || !f.Visible || !f.Modal)
					continue;
				lock (s_answers)
				{
					if (s_answers.Count > 0 && s_answers.Peek()(f))
						s_answers.Dequeue();
				}
			}
		}

		public static IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in AllControls(c))
					yield return d;
			}
		}

		/// <summary>Pumps messages until the condition holds; fails after the timeout.</summary>
		public static void WaitUntil(Func<bool> condition, int timeoutMs = 60000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out waiting");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>Clicks a menu item of the form, as a user does.</summary>
		public static void Click(Form form, string menuItem)
		{
			Field<ToolStripMenuItem>(form, menuItem).PerformClick();
		}

		/// <summary>Presses a dialog's OK button; a dialog that stays open is closed with Abort.</summary>
		public static void Ok(Form dialog)
		{
			Field<Button>(dialog, "m_okButton").PerformClick();
			if (dialog.DialogResult == DialogResult.None)
				dialog.DialogResult = DialogResult.Abort;
		}

		/// <summary>Makes a new current document of these pages (a "^" line is a heading).</summary>
		public static Document Load(params string[] pages)
		{
			Document doc = Document.Create();
			Document.CurrentDocument.Close();
			Document.CurrentDocument = doc;
			foreach (string text in pages)
				doc.AddPage(Page.CreateFromString(text));
			return doc;
		}

		/// <summary>A private field of a form, such as a menu item.</summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>Renders a page of text as an image with ImageMagick.</summary>
		public static string TextImage(string dir, string name, string text, int rotate = 0)
		{
			string path = Path.Combine(dir, name);
			Run("convert", "-size 1700x800 xc:white -font DejaVu-Sans -pointsize 56 -fill black -annotate +80+200 \"" + text + "\" -rotate " + rotate + " \"" + path + "\"");
			return path;
		}

		public static void Run(string file, string args)
		{
			Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "belsavan-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
