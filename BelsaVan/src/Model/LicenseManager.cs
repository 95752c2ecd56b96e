/*
 * Decides whether the application counts as activated, using the serial, code and date kept in
 * user settings. IsActivated re-verifies a stored code offline through
 * ActivationEngine.ActivationCodeOk, and otherwise falls through to Activate, which contacts the
 * server and saves the outcome. If the server cannot be reached, a local checksum on the serial
 * decides. A registry timestamp supplies the remaining demo days.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using BelsaVan.Model;

namespace BelsaVan.Model
{
	public class LicenseManager
	{
		public LicenseManager()
		{
		}
		/// <summary>
		/// Twelve digits, which matches the 11+1 serial slicing in ActivationEngine.
		/// </summary>
		private const int codeLength = 12;

		public int RequiredCodeLength
		{
			get
			{
				return codeLength;
			}
		}

		public bool IsActivated()
		{
			String SerialNumber = BelsaVan.Properties.Settings.Default.SerialNumber;
			String ActivationCode = BelsaVan.Properties.Settings.Default.ActivationCode;
			string ActivationDate = BelsaVan.Properties.Settings.Default.ActivationDate;
			if (SerialNumber == "")
				return false;
			// A stored code only verifies on the machine whose processor id produced it, because
			// ActivationCodeOk compares against this machine's imei.
			if (ActivationCode != "" && ActivationDate != "")
			{
				ActivationEngine ae = new ActivationEngine();
				return ae.ActivationCodeOk(ActivationCode, ActivationDate, SerialNumber);
			}
			else
				return Activate(SerialNumber);
		}

		/// <summary>
		/// The registry value holds DateTime.ToBinary as decimal text. For example, a start 12 days
		/// ago gives 30 − 12 = 18. A start 40 days ago gives −10, which is returned unchanged. A
		/// start in the future gives more than 30 and is clamped to 0. A missing key or unparsable
		/// value also gives 0.
		/// </summary>
		public int GetRemainingDemoDays()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("bscfoxrs");
			if (key == null)
			{
				return 0;
			}

            try
            {
                string keyValue = (string)key.GetValue("id");
                DateTime fistStartTime = DateTime.FromBinary(Int64.Parse(keyValue));
                TimeSpan trialTime = DateTime.Now - fistStartTime;
                int daysToGo = 30 - trialTime.Days;
                return daysToGo > 30 ? 0 : daysToGo;
            }
            catch (Exception)
            {
                return 0;
            }
        }

		/// <summary>
		/// A server rejection (ActivationException) falls through with valid false and stores the
		/// serial and today's date. After that, a later network failure returns false instead of
		/// running Validate. A network or other error stores only the serial and uses Validate
		/// while no activation date exists yet. A verified code stores the serial, code and date.
		/// </summary>
		public bool Activate(String serial)
		{
            string d = DateTime.UtcNow.ToString("yyyyMMdd");

            // 003 is the english version
			string l = "003";

			if (serial.Length != codeLength)
				return false;
			if (Regex.IsMatch(serial, "[^0-9]", RegexOptions.IgnoreCase))
				return false;

			// send activation request
			ActivationEngine ae = new ActivationEngine(serial, l, d);
			string activationRequest = ae.GenerateActivationRequest();
			string activationCode = "";
			bool valid = false;
			try
			{
				activationCode = ae.RequestActivationCode(activationRequest);
				valid = true;
			}
            catch (ActivationException)
			{
				// if we arrive here, it is an error message from web request
				valid = false;
			}
			catch (System.Exception)
			{
				// somewhere happened a mistake
				// we will save the license code and
				// begin the demo period
				BelsaVan.Properties.Settings.Default.SerialNumber = serial;
				BelsaVan.Properties.Settings.Default.Save();
				if (BelsaVan.Properties.Settings.Default.ActivationDate == "")
				{
					return Validate(serial);
				}
				else
				{
					return false;
				}
			}
			if (valid && ae.ActivationCodeOk(activationCode, d, serial))
			{
				BelsaVan.Properties.Settings.Default.SerialNumber = serial;
				BelsaVan.Properties.Settings.Default.ActivationCode = activationCode;
				BelsaVan.Properties.Settings.Default.ActivationDate = d;
				BelsaVan.Properties.Settings.Default.Save();
				return true;
			}
			else
			{
				BelsaVan.Properties.Settings.Default.SerialNumber = serial;
				BelsaVan.Properties.Settings.Default.ActivationDate = d;
				BelsaVan.Properties.Settings.Default.Save();
				return false;
			}
		}

		/// <summary>
		/// Four check digits: d0, d1, d3 and d7 are mod-10 sums of other positions. For example,
		/// "911723465678" passes: d0 = (1+2+4+5+7)%10 = 9, d1 = (1+3+4+6+7)%10 = 1, d3 =
		/// (2+3+4+8)%10 = 7, d7 = (5+6+7+8)%10 = 6.
		/// </summary>
		private Boolean Validate(string licenseCode)
		{
			if (licenseCode.Length != codeLength)
				return false;

			for (int i = 0; i < licenseCode.Length; i++)
			{
				if (!Char.IsDigit(licenseCode[i]))
					return false;
			}

			int[] intCodes = new int[codeLength];
			for (int i = 0; i < codeLength; i++)
				intCodes[i] = Int32.Parse(licenseCode[i].ToString());

			if (intCodes[0] != (intCodes[2] + intCodes[4] + intCodes[6] + intCodes[8] + intCodes[10]) % 10)
				return false;

			if (intCodes[1] != (intCodes[2] + intCodes[5] + intCodes[6] + intCodes[9] + intCodes[10]) % 10)
				return false;

			if (intCodes[3] != (intCodes[4] + intCodes[5] + intCodes[6] + intCodes[11]) % 10)
				return false;

			if (intCodes[7] != (intCodes[8] + intCodes[9] + intCodes[10] + intCodes[11]) % 10)
				return false;

			return true;
		}
	}
}
