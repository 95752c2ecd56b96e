/*
 * Builds and checks machine-bound activation data. A 15-character machine id comes from an MD5 of
 * the processor id. It is mixed with the serial, date, language and random filler digits into a
 * fixed 48-character layout. That layout is encrypted with TripleDES (CBC, zero padding), then
 * Base64- and URL-encoded, and sent to the server by DoServerRequest. ActivationCodeOk takes a
 * returned code, decrypts it with a second key, and compares its fixed-position fields against the
 * expected serial, date and machine id. Construct with a 12-character serial and an 8-character
 * date before building requests, because the builders slice those values by position.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using Microsoft.Win32;
using System.Management;
using System.Net.NetworkInformation;
using System.Web;
using System.Windows.Forms;

namespace BelsaVan.Model
{
    public class ActivationEngine
    {
        /// <summary>
        /// First 15 characters of the MD5 hex of the processor id, set once in the constructor; the
        /// request layouts embed it and ActivationCodeOk requires the decrypted code to carry
        /// exactly this value.
        /// </summary>
        private string imei = "";
        /// <summary>
        /// Sliced at fixed positions (0–10 and 11 for activation, 0–4 and 5–11 for deactivation),
        /// so the request builders throw ArgumentOutOfRangeException if it is shorter than 12
        /// characters.
        /// </summary>
        private string serial = "";
        private string language = "";
        private string date = "";

        /// <summary>
        /// Runs a WMI query over all processors; with several processors the last one enumerated
        /// wins, and with none the result stays an empty string.
        /// </summary>
        public static string GetProcessorID()
        {
            String processorId ="";
            String query = "SELECT ProcessorId FROM Win32_Processor";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection procs = searcher.Get();
            foreach (ManagementObject proc in procs)
            {
                processorId = (string)proc["ProcessorId"];
            }
            return processorId;
        }

        /// <summary>
        /// Uses only the first interface in enumeration order and throws IndexOutOfRangeException
        /// when the machine reports no interfaces; PhysicalAddress.ToString yields hex digits
        /// without separators.
        /// </summary>
        public static string GetNetworkCardId()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            return nics[0].GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// Unlike GetNetworkCardId this accepts a match on any interface, so a change in interface
        /// order does not matter; the comparison is exact and case-sensitive.
        /// </summary>
        public bool CompareNetworkCardId(string aNetworkCardId)
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface nic in nics)
            {
                if (nic.GetPhysicalAddress().ToString().Equals(aNetworkCardId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Offline check against an installed state: the registry must hold an install path and a
        /// code value, and the install folder must contain Serial.txt. Every failure, including
        /// exceptions swallowed below, leaves serialNumber or activationDate empty and yields
        /// false.
        /// </summary>
        public bool CheckActivation()
        {
            string conString="";
            string serialNumber = "";
            string activationDate = "";
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\jalvolia\\PSatWork");
                if(key != null)
                {
                    string sPath = (string)key.GetValue("Install_Path");
                    if(sPath != null)
                    {
                        key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\jalvolia\\PSatWork\\1.0.0.0");
                        if (key != null)
                        {
                            // This registry value is the encrypted activation code passed to
                            // ActivationCodeOk.
                            conString = (string)key.GetValue("Bluetooth_Connection");
                            if(conString != null)
                            {
                                if (Directory.Exists(sPath))
                                {
									TextReader textReader = new StreamReader(sPath + "\\Serial.txt");
									serialNumber = textReader.ReadLine();
                                    FileInfo fileInfo = new FileInfo(sPath + "\\Serial.txt");
                                    // The activation date is the file's UTC creation day as
                                    // yyyyMMdd, so recreating Serial.txt on another day changes
                                    // the date the code must contain.
                                    activationDate = fileInfo.CreationTimeUtc.ToString("yyyyMMdd");
                                    textReader.Close();  
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            if(activationDate.Length == 0 || serialNumber.Length == 0)
            {
                return false;
            }
            else
            {
                return ActivationCodeOk(conString, activationDate, serialNumber);
            }
        }

        /// <summary>
        /// MD5 of processor id, a fixed salt literal and this instance's serial, as 32 uppercase
        /// hex characters; the instance must have been built with the serial to be hashed.
        /// </summary>
        public string GetExcelActivationHash()
        {
            return GetMD5Hash(ActivationEngine.GetProcessorID() + "SALT_1" + serial);
        }

        public string GetExcelActivationHashMac()
        {
            return GetMD5Hash(ActivationEngine.GetNetworkCardId() + "SALT_2" + serial);
        }

		/// <summary>
		/// Null or empty input returns an empty string instead of a hash. Encoding.Default follows
		/// the system code page, so non-ASCII text can hash differently on machines with different
		/// code pages. The result is always 32 uppercase hex digits, because the dashes from
		/// BitConverter are removed.
		/// </summary>
		public static string GetMD5Hash(String TextToHash)
		{
			if (TextToHash == null || TextToHash.Length == 0)
			{
				return String.Empty;
			}
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			Byte[] textToHash = System.Text.Encoding.Default.GetBytes(TextToHash);
			Byte[] result = md5.ComputeHash(textToHash);
			return System.BitConverter.ToString(result).Replace("-", String.Empty);
		}
        
        public ActivationEngine(string serial, string language, string date)
        {
            this.serial = serial;
            this.language = language;
            this.date = date;
            // If the processor id is empty, GetMD5Hash returns an empty string and Substring(0,
            // 15) throws ArgumentOutOfRangeException.
            this.imei = ActivationEngine.GetMD5Hash(ActivationEngine.GetProcessorID()).Substring(0,15);
        }

        /// <summary>
        /// Enough for ActivationCodeOk, which only needs imei, but the request builders would throw
        /// on the empty serial.
        /// </summary>
        public ActivationEngine() : this("", "003", "") {}

        /// <summary>
        /// Chooses one of four endpoints by console mode and direction. The text parameter is
        /// prefixed with "0" for deactivation and "1" for activation, so both requests can share
        /// one encryption key. The body is read in 8 KB chunks until Read returns 0; network
        /// failures surface as WebException.
        /// </summary>
        string DoServerRequest(string encrypted, bool deactivation)
        {   
            StringBuilder sb = new StringBuilder();
            Byte[] buf = new Byte[8192];

            HttpWebRequest request;
            if (deactivation)
            {
                if(Program.s_isConsoleMode)
                {
                    request = (HttpWebRequest)WebRequest.Create("http://activation.example/ShopperActivation/activateiReadConsole.php?text=0" + encrypted);                
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create("http://activation.example/ShopperActivation/activateiRead.php?text=0" + encrypted);                
                }
            }
            else
            {
                if(Program.s_isConsoleMode)
                {  
                    request = (HttpWebRequest)WebRequest.Create("http://activation.example/ShopperActivation/activateiReadConsole.php?text=1" + encrypted);
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create("http://activation.example/ShopperActivation/activateiRead.php?text=1" + encrypted);
                }
            }
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream resStream = response.GetResponseStream();
            String returnString = null;
            int count = 0;
            do
            {
                count = resStream.Read(buf, 0, buf.Length); // fill the buffer with data
                // make sure we read some data
                if (count != 0)
                {
					returnString = Encoding.UTF8.GetString(buf, 0, count);
                    sb.Append(returnString);
                }
             }while (count > 0); // any more data to read?
            return sb.ToString();
        }

        /// <summary>
        /// A reply such as "Key:abc" returns "abc". Any other reply becomes the ActivationException
        /// message, but a reply shorter than 4 characters throws ArgumentOutOfRangeException from
        /// Substring instead.
        /// </summary>
        public string RequestActivationCode(string encrypted)
        {
            string ActivationCode = DoServerRequest(encrypted, false);
            if (ActivationCode.Substring(0,4).Equals("Key:"))
            {
                string CleanActivationCode = ActivationCode.Substring(4, ActivationCode.Length - 4);
                return CleanActivationCode;
            }
            else
            {
                throw new ActivationException(ActivationCode);
            }
        }

        /// <summary>
        /// Strips the 13-character "Deactivation:" prefix; any other reply is reported as a
        /// WebException, and replies shorter than 13 characters throw from Substring first.
        /// </summary>
        public string RequestDeactivation(string encrypted)
        {
            string deactivationCode = DoServerRequest(encrypted, true);
            if (deactivationCode.Substring(0,13).Equals("Deactivation:"))
            {
                return deactivationCode.Substring(13, deactivationCode.Length - 13);
            }
            else
            {
                throw new System.Net.WebException("Verbindungsfehler.");
            }
        }

		/// <summary>
		/// Decodes and decrypts with a key different from the request key. The plaintext mirrors
		/// the request layout: characters 0–2, 16–18 and 32–35 are ignored filler, 3–15 plus 19–20
		/// form the machine id, 21–31 plus 36 form the serial, and 37–44 hold the date. Characters
		/// 45–47 must equal the fixed marker where the request carries the language. Bad Base64, a
		/// length that is not a multiple of 8, or a plaintext shorter than 48 characters all throw,
		/// and every exception returns false.
		/// </summary>
		public bool ActivationCodeOk(String code, String givenDate, String givenSerial)
		{
            try
            {
                int k1 = 678;
                int k2 = 998;
                Byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_A_" + k1.ToString() + k2.ToString() + "KEY_A_SUFFIX");
                Byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV_A_000");

                Byte[] txtActive = System.Convert.FromBase64String(HttpUtility.UrlDecode(code));

                // Create uninitialized byte array to hold decrypted data.
                Byte[] decrypted = new Byte[0];

                TripleDES DES = TripleDES.Create();
                DES.IV = iv;
                DES.Key = key;
                DES.Mode = CipherMode.CBC;
                DES.Padding = PaddingMode.Zeros;
                ICryptoTransform decryptor = DES.CreateDecryptor();
                decrypted = decryptor.TransformFinalBlock(txtActive, 0, txtActive.Length);
                string warum = System.Text.Encoding.ASCII.GetString(decrypted);

		        string type     = "-(U";
		        string dirtyImei    = warum.Substring(45, 3);
                string derImei  = warum.Substring(3, 13) + warum.Substring(19, 2);
		        string serialno     = warum.Substring(21, 11) + warum.Substring(36, 1);
                string enddate          = warum.Substring(37, 8);

		        if (dirtyImei.Equals(type) &&
			        serialno.Equals(givenSerial) &&
			        enddate.Equals(givenDate) &&
			        derImei.Equals(imei))
		        {
			        return true;
		        }
		        else
		        {
			        return false;
		        }
            }
            catch (Exception)
            {
                return false;
            }

		}

        /// <summary>
        /// Ten random digits fill the gaps. The length is 3+13+3+2+11+4+1+8+3 = 48, exactly six
        /// 8-byte blocks, so zero padding adds nothing when the date has 8 characters and the
        /// language has 3. ActivationCodeOk reads the reply at the same positions.
        /// </summary>
        public String GenerateActivationRequest()
        {
            String activationString = "";

            System.Random random = new Random();
            for (int i = 0; i < 10; i++)
            {
                activationString += Convert.ToString(random.Next(10));
            }


            String txtToCrypt = activationString.Substring(0, 3) + imei.Substring(0, 13) + activationString.Substring(3, 3) + imei.Substring(13, 2) + serial.Substring(0, 11) +  activationString.Substring(6, 4) + serial.Substring(11, 1) + date + language;
            String result = "";

            int k1 = 854;
            int k2 = 990;
            Byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_B_" + k1.ToString() + k2.ToString() + "KEY_B_SUFFIX");
            Byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV_B_000");

            // Convert the text to an array of bytes.
            Byte[] txtToDecrypt = System.Text.Encoding.ASCII.GetBytes(txtToCrypt);

            // Create uninitialized byte array to hold encrypted data.
            Byte[] encrypted = new Byte[0];

            TripleDES DES = TripleDES.Create();
            DES.IV = iv;
            DES.Key = key;
            DES.Mode = CipherMode.CBC;
            DES.Padding = PaddingMode.Zeros;
            ICryptoTransform encryptor = DES.CreateEncryptor();
            encrypted = encryptor.TransformFinalBlock(txtToDecrypt, 0, txtToDecrypt.Length);
            result = HttpUtility.UrlEncode(System.Convert.ToBase64String(encrypted));

            return result;
        }

        /// <summary>
        /// Eighteen random digits, no date: 6+10+6+5+5+6+7+3 = 48 characters. It uses the same key
        /// and IV as the activation request; DoServerRequest's "0" prefix is what marks it as
        /// deactivation.
        /// </summary>
        public String GenerateDeActivationRequest()
        {
            String activationString = "";

            System.Random random = new Random();
            for (int i = 0; i < 18; i++)
            {
                activationString += Convert.ToString(random.Next(10));
            }


            String txtToCrypt = activationString.Substring(0, 6) + imei.Substring(0, 10) + activationString.Substring(6, 6) + imei.Substring(10, 5)
                + serial.Substring(0, 5) + activationString.Substring(12, 6) + serial.Substring(5, 7) + language;
            String result = "";

            int k1 = 854;
            int k2 = 990;
            Byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_B_" + k1.ToString() + k2.ToString() + "KEY_B_SUFFIX");
            Byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV_B_000");

            // Convert the text to an array of bytes.
            Byte[] txtToDecrypt = System.Text.Encoding.ASCII.GetBytes(txtToCrypt);

            // Create uninitialized byte array to hold encrypted data.
            Byte[] encrypted = new Byte[0];

            TripleDES DES = TripleDES.Create();
            DES.IV = iv;
            DES.Key = key;
            DES.Mode = CipherMode.CBC;
            DES.Padding = PaddingMode.Zeros;
            ICryptoTransform encryptor = DES.CreateEncryptor();
            encrypted = encryptor.TransformFinalBlock(txtToDecrypt, 0, txtToDecrypt.Length);
            result = HttpUtility.UrlEncode(System.Convert.ToBase64String(encrypted));


            return result;
        }
    }
}
