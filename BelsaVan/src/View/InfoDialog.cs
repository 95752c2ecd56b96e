/*
 * Builds a fixed modal box whose label text is filled in from the executing assembly at
 * construction. Its single button closes it on Enter and on Escape.
 */
using System.Reflection;
using System.Windows.Forms;

namespace BelsaVan.View
{
    /// <summary>
    /// Help > Info: the program's name and version, taken from the assembly.
    /// </summary>
    public class InfoDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Label m_infoLabel;
        private Button m_okButton;

        public InfoDialog()
        {
            InitializeComponent();
            // The label text from the resources is the format: {0} name, {1} version.
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            m_infoLabel.Text = string.Format(m_infoLabel.Text, assemblyName.Name, assemblyName.Version.ToString(3));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialog));
            this.m_infoLabel = new System.Windows.Forms.Label();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_infoLabel
            // 
            resources.ApplyResources(this.m_infoLabel, "m_infoLabel");
            this.m_infoLabel.Name = "m_infoLabel";
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // InfoDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_okButton;
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_infoLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
