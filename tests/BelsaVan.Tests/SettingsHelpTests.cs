using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class SettingsHelpTests
	{
		static readonly string[] s_toggles = { "m_columnSeparationSettingsMenuItem", "m_highlightWhenNavigatingSettingsMenuItem", "m_highlightNewTextSettingsMenuItem", "m_beepWhenRecognitionCompleteSettingsMenuItem" };
		static readonly string[] s_toggled = { "ColumnSeparation", "HighlightWhenNavigating", "HighlightNewText", "BeepWhenRecognitionComplete" };

		/// <summary>Runs the body with MainForm, then restores the default settings.</summary>
		static void WithMainForm(Action<MainForm, MainPresenter> body)
		{
			try { Ui.WithMainForm(body); }
			finally { Settings.Default.Reset(); }
		}

		static ToolStripMenuItem Item(MainForm form, string name)
		{
			return Ui.Field<ToolStripMenuItem>(form, name);
		}

		// Job 27: each toggle flips its setting and its check mark follows
		[Fact]
		public void TogglesFlipTheirSettingAndCheckMark()
		{
			WithMainForm((form, presenter) =>
			{
				for (int i = 0; i < s_toggles.Length; i++)
				{
					bool before = (bool)Settings.Default[s_toggled[i]];
					Assert.Equal(before, Item(form, s_toggles[i]).Checked);
					Item(form, s_toggles[i]).PerformClick();
					Assert.Equal(!before, (bool)Settings.Default[s_toggled[i]]);
					Assert.Equal(!before, Item(form, s_toggles[i]).Checked);
				}
			});
		}

		// Job 28: the dialog lists the scanners; OK keeps the choice in the settings, Cancel keeps
		// the previous one
		[Fact]
		public void PreferredScannerDialogKeepsTheChoiceInSettings()
		{
			string dir = Ui.TempDir();
			Environment.SetEnvironmentVariable("BELSAVAN_SCANNER_DIR", dir);
			try
			{
				WithMainForm((form, presenter) =>
				{
					IList<IScanner> scanners = ScanAndReadManager.Manager.GetScanners();
					List<string> shown = null;
					Ui.Expect<SelectScannerDialog>(d =>
					{
						ListBox list = Ui.Field<ListBox>(d, "m_scannerListBox");
						shown = list.Items.Cast<object>().Select(o => o.ToString()).ToList();
						list.SelectedIndex = 0;
						d.DialogResult = DialogResult.OK;
					});
					Item(form, "m_preferredScannerSettingsMenuItem").PerformClick();
					Assert.Equal(scanners.Select(s => s.ToString()), shown);
					Assert.Equal(scanners[0].Manufacturer, Settings.Default.ScannerManufacturer);
					Assert.Equal(scanners[0].Model, Settings.Default.ScannerModel);

					Ui.Expect<SelectScannerDialog>(d =>
					{
						Ui.Field<ListBox>(d, "m_scannerListBox").SelectedIndex = scanners.Count - 1;
						d.DialogResult = DialogResult.Cancel;
					});
					Item(form, "m_preferredScannerSettingsMenuItem").PerformClick();
					Assert.Equal(0, Ui.PendingAnswers);
					Assert.Equal(scanners[0].Model, Settings.Default.ScannerModel);
				});
			}
			finally
			{
				Environment.SetEnvironmentVariable("BELSAVAN_SCANNER_DIR", null);
				Directory.Delete(dir, true);
			}
		}

		// Job 29: a time entry sets its time and ends manual and automatic mode; manual and automatic
		// exclude each other; exactly the chosen entry is checked
		[Fact]
		public void StackTimeEntriesSetTheTimeOrModeWithOneCheckMark()
		{
			string[] names = { "oneSecond", "oneHalfSecond", "twoSecond", "twoHalfSecond", "threeSecond", "fourSecond", "fiveSecond", "sevenSecond", "tenSecond", "twentySecond", "sixtySecond" };
			int[] times = { 1000, 1500, 2000, 2500, 3000, 4000, 5000, 7000, 10000, 20000, 60000 };
			WithMainForm((form, presenter) =>
			{
				ToolStripMenuItem manual = Item(form, "m_manualStackTimeSettingsMenuItem");
				ToolStripMenuItem automatic = Item(form, "m_automaticStackTimeSettingsMenuItem");
				ToolStripItemCollection entries = Item(form, "m_stackTimeSettingsMenuItem").DropDownItems;
				Action<ToolStripMenuItem> onlyChecked = item => Assert.Equal(new[] { item }, entries.OfType<ToolStripMenuItem>().Where(e => e.Checked));
				for (int i = 0; i < times.Length; i++)
				{
					(i % 2 == 0 ? manual : automatic).PerformClick();
					ToolStripMenuItem entry = Item(form, "m_" + names[i] + "StackTimeSettingsMenuItem");
					entry.PerformClick();
					Assert.Equal(times[i], Settings.Default.StackTime);
					Assert.False(Settings.Default.StackManual || Settings.Default.StackAutomatic);
					onlyChecked(entry);
				}
				manual.PerformClick();
				Assert.True(Settings.Default.StackManual && !Settings.Default.StackAutomatic);
				onlyChecked(manual);
				automatic.PerformClick();
				Assert.True(Settings.Default.StackAutomatic && !Settings.Default.StackManual);
				onlyChecked(automatic);
			});
		}

		// Job 30: reset asks first; Cancel keeps the settings, OK restores the defaults and the
		// check marks follow
		[Fact]
		public void ResetSettingsAsksThenRestoresDefaults()
		{
			WithMainForm((form, presenter) =>
			{
				foreach (string toggle in s_toggles)
					Item(form, toggle).PerformClick();
				Settings.Default.ScannerManufacturer = "Some";
				Settings.Default.ScannerModel = "Scanner";
				Ui.ExpectMessage(DialogResult.Cancel);
				Item(form, "m_resetSettingsMenuItem").PerformClick();
				Assert.Equal("Scanner", Settings.Default.ScannerModel);
				Assert.NotEqual(Settings.Default.DefaultColumnSeparation, Settings.Default.ColumnSeparation);

				Ui.ExpectMessage(DialogResult.OK);
				Item(form, "m_resetSettingsMenuItem").PerformClick();
				Assert.Equal(2, Ui.Messages.Count);
				for (int i = 0; i < s_toggles.Length; i++)
				{
					Assert.Equal(Settings.Default["Default" + s_toggled[i]], Settings.Default[s_toggled[i]]);
					Assert.Equal(Settings.Default[s_toggled[i]], Item(form, s_toggles[i]).Checked);
				}
				Assert.Equal("", Settings.Default.ScannerManufacturer);
				Assert.Equal("", Settings.Default.ScannerModel);
			});
		}

		// Jobs 27-30: saved settings read back from the file keep a changed value and the defaults
		// of the ones never assigned (Mono writes unassigned ones as empty values)
		[Fact]
		public void SavedSettingsKeepTheirValuesWhenReadBack()
		{
			try
			{
				// As at a first start: no user.config of the tests' own, nothing assigned.
				string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				foreach (string file in Directory.GetFiles(root, "user.config", SearchOption.AllDirectories).Where(f => f.Contains("BelsaVan.Tests_")))
					File.Delete(file);
				Settings.Default.Reload();
				Settings.Default.StackTime = 7000;
				Settings.Default.Save();
				Settings.Default.Reload();
				Assert.Equal(7000, Settings.Default.StackTime);
				Assert.Equal("de", Settings.Default.RecognitionLanguages);
			}
			finally { Settings.Default.Reset(); }
		}

		// Job 31: Help > Info shows the info dialog with the program's name and version
		[Fact]
		public void InfoShowsNameAndVersion()
		{
			string text = null;
			Ui.WithMainForm((form, presenter) =>
			{
				Ui.Expect<InfoDialog>(d =>
				{
					text = Ui.Field<Label>(d, "m_infoLabel").Text;
					d.DialogResult = DialogResult.OK;
				});
				Item(form, "m_infoHelpMenuItem").PerformClick();
				Assert.Equal(0, Ui.PendingAnswers);
			});
			AssemblyName name = typeof(MainForm).Assembly.GetName();
			Assert.Contains(name.Name, text);
			Assert.Contains(name.Version.ToString(3), text);
		}
	}
}
