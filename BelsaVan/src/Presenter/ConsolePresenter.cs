using BelsaVan.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelsaVan.Presenter
{
	///<summary>
	///Console Presenter
	///</summary>
	internal class ConsolePresenter
	{
		/// <summary>
		/// The values are process exit codes; 0 means success and is never listed here.
		/// </summary>
		private enum ErrorCode
		{
			NO_TEXT_FOUND = 1,
			SCANNER_NOT_FOUND = 2,
			INVALID_ARGUMENT = 3,
			LICENSE_ERROR = 4
		};

		///<summary>
		///Run method.
		///</summary>
		///<param name="arguments">
		///Command line arguments.
		///</param>
		///<returns>0, if command was executed successfully.</returns>
		public int Run(string[] arguments)
		{
			// Evaluation of arguments.
			switch (arguments[0].ToLower())
			{
				case "/test":
					System.Console.WriteLine("Test command.");
					return 0;

				case "/listofscanningdevices":
					return printListOfScanningDevices();
				case "/selectscanningdevice":
					return selectScanningDevice(arguments);
				case "/scanandrecognize":
					return scanAndRecognize();
				case "/setlistofrecognitionlanguages":
					return setListOfRecognitionLanguages(arguments);
				case "/registerlicense":
					return registerLicense(arguments);
				// error
				default:
                    // Unknown commands return 3; matching ignores case.
                    return (int)ErrorCode.INVALID_ARGUMENT;					
			}	           
		}

		///<summary>
		///Writes list of available scanning devices.
		///</summary>
		private int printListOfScanningDevices()
		{
			// If the license is not activated, we can not use the console.
			LicenseManager licenseManager = new LicenseManager();
			// Every command except /test and /registerlicense needs an active license.
			if (!licenseManager.IsActivated())
                return (int)ErrorCode.LICENSE_ERROR;

			// Get list.
			IScanAndReadManager manager = ScanAndReadManager.Manager;
			IList<IScanner> scanners = manager.GetScanners();

			// No scanning device available.
			if (scanners.Count == 0)
				return (int)ErrorCode.SCANNER_NOT_FOUND;

			// Print the list of scanning devices with a numbered line.
			int counter = 0;
			foreach (IScanner item in scanners)
			{
				++counter;
				// Numbering starts at 1 so it matches the index taken by /selectscanningdevice.
				System.Console.WriteLine("" + counter + ";" + item.ToString());
			}

			return 0;
		}

		///<summary>
		///Sets preferred scanner.
		///</summary>
		///<param name="arguments">
		///Command line arguments.
		///</param>
		private int selectScanningDevice(string[] arguments)
		{
			// If the license is not activated, we can not use the console.
			LicenseManager licenseManager = new LicenseManager();
			if (!licenseManager.IsActivated())
                return (int)ErrorCode.LICENSE_ERROR;
			
			// Resulting list length review.
			if (arguments.Length < 2)
				return (int)ErrorCode.INVALID_ARGUMENT;
			
			// Argument conversion.
			string argument = arguments[1];
			int result;
			try
			{
				// A number that is not valid or does not fit in an int throws and is reported as
				// an invalid argument.
				result = Convert.ToInt32(argument);

				// Negative value.
				if (result < 0)
					return (int)ErrorCode.INVALID_ARGUMENT;

				// The value of 0 sets new scanner to null.
				if (result == 0)
				{
					// Zero clears the choice so that scanning picks the first connected scanner.
					ScanAndReadManager.Manager.PreferredScanner = null;
					Properties.Settings.Default.Save();
					return 0;
				}

				// Get list.
				IList<IScanner> scanners = ScanAndReadManager.Manager.GetScanners();

				// Editing the settings.
				if (result > scanners.Count)
					return (int)ErrorCode.SCANNER_NOT_FOUND;
				// Users give the 1-based number shown by the list; e.g. 2 selects scanners[1].
				ScanAndReadManager.Manager.PreferredScanner = scanners[result - 1];
				Properties.Settings.Default.Save();
			}
			catch (Exception)
			{
                return (int)ErrorCode.INVALID_ARGUMENT;				
			}

			return 0;
		}

		///<summary>
		///Scans and recognizes image.
		///</summary>
		private int scanAndRecognize()
		{
			// If the license is not activated, we can not use the console.
			LicenseManager licenseManager = new LicenseManager();
			if (!licenseManager.IsActivated())
                return (int)ErrorCode.LICENSE_ERROR;

			// Preferred scanner review.
			IScanner scanner = ScanAndReadManager.Manager.PreferredScanner;

			if (scanner == null)
			{
				// Get list.
				IList<IScanner> scanners = ScanAndReadManager.Manager.GetScanners();

				// Preferred scanner is not set so we search one of them.
				foreach (IScanner item in scanners)
				{
					// Only a connected scanner is used; a scanner that is listed but not connected
					// is skipped.
					if (item.IsConnected)
					{
						scanner = item;
						break;
					}
				}
				
				// No scanning device available.
				if (scanner == null)
					return (int)ErrorCode.SCANNER_NOT_FOUND;
			}
			
			IPageImage image;
			try
			{
				// Scanner testing.
				image = scanner.AcquireImage();

				// Create new document.
				Document d = Document.Create();

				// Recognition settings.
				RecognitionSettings rs = new RecognitionSettings();
				// Recognition runs in multi-column mode for console scans.
				rs.SingleColumn = false;

				// Recognition.
				RecognitionResult r;
				r = image.Recognize(rs, d);

				// No text found.
				if (r.Content.IsEmpty)
					return (int)ErrorCode.NO_TEXT_FOUND;

				// Text found, so we write it.
				System.Console.Write(r.Content.Text);
			}
			catch (Exception)
			{
				// Any failure while scanning or recognizing is reported as scanner not found.
				return (int)ErrorCode.SCANNER_NOT_FOUND;
			}

			return 0;
		}

		///<summary>
		///Sets list of recognition languages.
		///</summary>
		///<param name="arguments">
		///Command line arguments.
		///</param>
		private int setListOfRecognitionLanguages(string[] arguments)
		{
			// If the license is not activated, we can not use the console.
			LicenseManager licenseManager = new LicenseManager();
			if (!licenseManager.IsActivated())
                return (int)ErrorCode.LICENSE_ERROR;
			
			// Resulting list length review.
			if (arguments.Length < 2)
				return (int)ErrorCode.INVALID_ARGUMENT;

			// New settings.
			Properties.Settings.Default.RecognitionLanguages = arguments[1];
			Properties.Settings.Default.Save();

			return 0;
		}

		///<summary>
		///Register license.
		///</summary>
		///<param name="arguments">
		///Command line arguments.
		///</param>
		private int registerLicense(string[] arguments)
		{
			// Registration.
			LicenseManager licenseManager = new LicenseManager();
			// A missing key fails in the same way as a key that is rejected.
			if (arguments.Length > 1 && licenseManager.Activate(arguments[1]))
				return 0;
			else
                return (int)ErrorCode.LICENSE_ERROR;
		}
	} // class ConsolePresenter
}
