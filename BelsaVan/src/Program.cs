using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using BelsaVan.View;

namespace BelsaVan
{
	static class Program
	{
		/// <summary>
		/// Set when the first argument is a console command (it begins with "/" and names no existing
		/// file); ActivationEngine then uses the console activation address.
		/// </summary>
		public static bool s_isConsoleMode;

		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length > 0 && args[0].StartsWith("/") && !File.Exists(args[0]))
			{
				s_isConsoleMode = true;
				return new ConsolePresenter().Run(args);
			}

			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.Language);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if (!PassLicenseGate())
				return 0;

			MainForm form = new MainForm();
			MainPresenter presenter = args.Length > 0 ? new MainPresenter(form, args[0]) : new MainPresenter(form);
			presenter.Load();
			Settings.Default.Save();
			return 0;
		}

		/// <summary>
		/// An unactivated copy runs while trial days remain; otherwise, or when the user asks for it,
		/// the activation dialog is shown. Refused with no trial days left, the program ends.
		/// </summary>
		static bool PassLicenseGate()
		{
			LicenseManager licenseManager = new LicenseManager();
			if (licenseManager.IsActivated())
				return true;
			int remainingDays = licenseManager.GetRemainingDemoDays();
			if (remainingDays > 0 && !TrialPeriodExpiredDialog.ShouldDemoVersionActivated())
				return true;
			string code;
			if (new ActivationDialog(licenseManager.RequiredCodeLength).GetLicenseCode(out code))
			{
				if (licenseManager.Activate(code))
				{
					ActivationDialog.NotifyActivationSuccessful();
					return true;
				}
				ActivationDialog.NotifyActivationFailed();
			}
			return remainingDays > 0;
		}
	}
}
