using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class StartTests
	{
		static int Main(params string[] args)
		{
			return (int)typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
		}

		// Jobs 2 and 3: a first argument beginning with "/" runs the console; /test prints and exits 0
		[Fact]
		public void ConsoleTestCommandPrintsAndExitsZero()
		{
			StringWriter output = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(output);
			try { Assert.Equal(0, Main("/test")); }
			finally { Console.SetOut(old); }
			Assert.Equal("Test command.", output.ToString().Trim());
		}

		// Job 1: the GUI start, plain or with a document's absolute path (it begins with "/" too),
		// passes the licence gate first; refused, no main window opens
		[Fact]
		public void GuiStartUnactivatedShowsLicenceDialogAndEndsWhenRefused()
		{
			string dir = Ui.TempDir(), path = Path.Combine(dir, "start.htr");
			File.WriteAllText(path, "");
			int dialogs = 0;
			int formsAfter = -1;
			Timer timer = null;
			System.Threading.Thread thread = new System.Threading.Thread(() =>
			{
				timer = new Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					{
						Assert.False(f is MainForm);
						if (f is ActivationDialog)
						{
							dialogs++;
							f.DialogResult = DialogResult.Cancel;
						}
					}
				};
				timer.Start();
				Assert.Equal(0, Main());
				Assert.Equal(0, Main(path));
				formsAfter = Application.OpenForms.Count;
				timer.Dispose();
			});
			thread.SetApartmentState(System.Threading.ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(60000));
			Directory.Delete(dir, true);
			Assert.Equal(2, dialogs);
			Assert.Equal(0, formsAfter);
		}

		// Job 1: a .htr path given at the start opens that document in the main window
		[Fact]
		public void StartWithDocumentPathOpensIt()
		{
			string dir = Ui.TempDir();
			string path = Path.Combine(dir, "start.htr");
			Document saved = Document.Create(path);
			Page page = new Page(saved);
			page.Append("Started text\n");
			saved.AddPage(page);
			saved.Save();
			string text = null;
			try
			{
				Ui.WithMainForm((form, presenter) => text = form.Text + "|" + Document.CurrentDocument.Text, path);
			}
			finally
			{
				BelsaVan.Properties.Settings.Default.Reset();
				Directory.Delete(dir, true);
			}
			Assert.StartsWith("start.htr - ", text);
			Assert.EndsWith("|Started text\n", text);
		}
	}
}
