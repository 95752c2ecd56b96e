using System.Drawing;
using System.Windows.Forms;

namespace BelsaVan.Model
{
	/// <summary>
	/// Small window that hosts the camera control; SceyeScanner shows it so the control gets a
	/// window handle.
	/// </summary>
	public class SceyeForm : Form
	{
		public AxSC_MVCAM1Lib.AxSC_MVCam1 TheOcx;

		public SceyeForm()
		{
			TheOcx = new AxSC_MVCAM1Lib.AxSC_MVCam1();
			TheOcx.Dock = DockStyle.Fill;
			Controls.Add(TheOcx);
			ClientSize = new Size(320, 240);
			ShowInTaskbar = false;
			Text = "Sceye";
		}
	}
}
