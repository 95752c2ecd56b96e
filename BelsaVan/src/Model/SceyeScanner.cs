using System;
using AxSC_MVCAM1Lib;
using System.Windows.Forms;
using Microsoft.Win32;
using Logger;
using System.Media;
using System.IO;
using System.Threading;

namespace BelsaVan.Model
{
	/// <summary>
	/// Singleton wrapper around the camera ActiveX control. It reports zero or one pending page,
	/// depending on whether the control has signalled a new object since the last acquisition.
	/// </summary>
	public class SceyeScanner: IScanner
	{
		#region Static members

		private static SceyeScanner s_theScanner;

		public static SceyeScanner Scanner
		{
			get
			{
				if (s_theScanner == null)
				{
					s_theScanner = new SceyeScanner();
				}
				return s_theScanner;
			}
		}

		/// <summary>
		/// Replaces any existing instance with a new one, so the registry check and the control
		/// setup run again.
		/// </summary>
		public static void Instantiate()
		{
			s_theScanner = new SceyeScanner();			
		}
		#endregion

		#region Private members

		SceyeForm m_ocxContainer;

		bool m_sceyeSoftwarePresent;

		SoundPlayer soundPlayer;

		private string m_temporaryImageFileName;

		#endregion

		#region Constructors

		private SceyeScanner()
		{
			//Check if Sceye registered COM-component is present
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"TypeLib\{144BDA6D-5660-4E50-98F1-787CB755A57D}");
			
			// Every capture is written to this one path, so each acquisition overwrites the
			// previous image file.
			m_temporaryImageFileName = Path.ChangeExtension(Path.GetTempFileName(), ".tif");
			if (key != null)
			{
				m_sceyeSoftwarePresent = true; 
			}
			else
			{
				m_sceyeSoftwarePresent = false; 
			}

			// Without the registered type library no control form is created, m_ocxContainer stays
			// null, and IsConnected reports false.
			if (m_sceyeSoftwarePresent)
			{
				m_ocxContainer = new SceyeForm();
				m_ocxContainer.Show();
				m_ocxContainer.TheOcx.NewObjectDetected += new AxSC_MVCAM1Lib._DSC_MVCam1Events_NewObjectDetectedEventHandler(TheOcx_NewObjectDetected);
			}

			soundPlayer = new SoundPlayer();
			soundPlayer.SoundLocation = "camera_click.wav";
		}
		#endregion
		#region Private members
		bool m_hasNewObject;

		private void TheOcx_NewObjectDetected(object sender, AxSC_MVCAM1Lib._DSC_MVCam1Events_NewObjectDetectedEvent e)
		{
			m_hasNewObject = true;
		}
		#endregion
		#region IScanner Members

		public string Manufacturer
		{
			get { return "Silver Creations"; }
		}

		public string Model
		{
			get { return "Sceye (oblaTec Now)"; }
		}

		public bool IsConnected
		{
			get
			{
				if (!m_sceyeSoftwarePresent)
				{
					return false;
				}
				int connectionStatus = m_ocxContainer.TheOcx.GetConnectionStatus();
				// 0 - initialization of driver for camera failed
				// 1 - no connected cameras
				// 2 - camera failed to open
				// 3 - camera opened successfully
				if (connectionStatus != 3)
				{
					return false;
				}
				return true;
			}
		}

		public bool HasNewObject
		{
			get { return m_hasNewObject; }
		}

		public event Model.ScanProgressEventHandler ScanProgress;

		#endregion

		#region IImageSource Members

		/// <summary>
		/// Reports one image only while a new-object event is pending since the last AcquireImage.
		/// </summary>
		public int ImageCount
		{
			get
			{
				if (!m_hasNewObject)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
		}

		public IPageImage AcquireImage()
		{
			AxSC_MVCAM1Lib.AxSC_MVCam1 theControl = m_ocxContainer.TheOcx;
			// Cleared first, so HasNewObject turns true again only on a detection after this call
			// started.
			m_hasNewObject = false;

			//Just to be safe - not using auto-detection of objects in Sceye (use of it may lead to unpredictable behavior)
			theControl.SetAutoDetection(0);

			//Setting scanning parameters
			theControl.SetSaveDPI(300);
			theControl.SetSaveColorMode(3);

			//Waiting until Sceye's auto-brightness feature adjusts the brightness (and the focus)
			while (theControl.GetAutoBrightnessSteadyState() != 1)
			{
				Thread.Sleep(10);
			}

			//Raising an event - at this point Sceye is waiting for the next object
			if (ScanProgress != null)
			{
				ScanProgress.Invoke(this, new ScanProgressEvent(50));
			}

			soundPlayer.Play();

			//That's the arg also used by the official oblaTec doc-camera software
			theControl.GetLastFrameExt(ref m_temporaryImageFileName, 1);
			
			//Turning back auto-detection of objects, so that we can continue using the camera
			theControl.SetAutoDetection(2);

			IImageSource theImage = CsdkOcrEngine.Engine.LoadImageFile(m_temporaryImageFileName);

			//Raising an event - now Sceye is ready and we have acquired a new image
			if (ScanProgress != null)
			{
				ScanProgress.Invoke(this, new ScanProgressEvent(100));
			}

			// The page is taken out of the loaded source before the source is disposed.
			IPageImage result = theImage.AcquireImage();
			theImage.Dispose();

			return result;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			
		}

		~SceyeScanner()
		{
			Dispose();
		}
		#endregion
		#region Misc
		public override string ToString()
		{
			return Manufacturer + " " + Model;
		}
		#endregion
	}
}
