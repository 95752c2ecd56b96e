/*
 * Shows a fixed-size modal dialog with a message, a progress bar and a cancel button, and serves
 * as the view that an import presenter drives. The presenter pushes the file name, progress and
 * cancel state through write-only properties, then calls Show, which fills in the message and
 * blocks in ShowDialog until Close. Clicking cancel only forwards the request to the presenter;
 * errors are shown in separate message boxes.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using BelsaVan.Presenter;
using BelsaVan.Properties;

namespace BelsaVan.View
{
    public class ImportDialog : Form, IImportView
    {
        private IContainer components;
        private Label m_label;
        private ProgressBar m_progressBar;
        private Button m_cancelButton;
        private FlowLayoutPanel m_flowLayoutPanel;

        /// <summary>
        /// Must be set before the cancel button is clicked, since the click handler calls it
        /// without a null check.
        /// </summary>
        private ImportPresenter m_presenter;

        private string m_fileName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDialog));
            this.m_label = new System.Windows.Forms.Label();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_label
            // 
            this.m_label.AccessibleDescription = null;
            this.m_label.AccessibleName = null;
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Font = null;
            this.m_label.MaximumSize = new System.Drawing.Size(353, 0);
            this.m_label.MinimumSize = new System.Drawing.Size(353, 0);
            this.m_label.Name = "m_label";
            // 
            // m_progressBar
            // 
            this.m_progressBar.AccessibleDescription = null;
            this.m_progressBar.AccessibleName = null;
            resources.ApplyResources(this.m_progressBar, "m_progressBar");
            this.m_progressBar.BackgroundImage = null;
            this.m_progressBar.Font = null;
            this.m_progressBar.MaximumSize = new System.Drawing.Size(353, 23);
            this.m_progressBar.MinimumSize = new System.Drawing.Size(353, 23);
            this.m_progressBar.Name = "m_progressBar";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.AccessibleDescription = null;
            this.m_cancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.BackgroundImage = null;
            this.m_cancelButton.Font = null;
            this.m_cancelButton.MaximumSize = new System.Drawing.Size(75, 23);
            this.m_cancelButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // m_flowLayoutPanel
            // 
            this.m_flowLayoutPanel.AccessibleDescription = null;
            this.m_flowLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_flowLayoutPanel, "m_flowLayoutPanel");
            this.m_flowLayoutPanel.BackgroundImage = null;
            this.m_flowLayoutPanel.Controls.Add(this.m_label);
            this.m_flowLayoutPanel.Controls.Add(this.m_progressBar);
            this.m_flowLayoutPanel.Controls.Add(this.m_cancelButton);
            this.m_flowLayoutPanel.Font = null;
            this.m_flowLayoutPanel.Name = "m_flowLayoutPanel";
            // 
            // ImportDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_flowLayoutPanel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDialog";
            this.ShowInTaskbar = false;
            this.m_flowLayoutPanel.ResumeLayout(false);
            this.m_flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ImportDialog()
        {
            InitializeComponent();
        }

        // IImportView 成员

        public ImportPresenter Presenter 
        {
            set { m_presenter = value; }
        }

        public string FileName { set { m_fileName = value; } }

        /// <summary>
        /// ProgressBar.Value throws when the value lies outside the bar's Minimum and Maximum.
        /// </summary>
        public int Progress { set { m_progressBar.Value = value; }}

        public bool CancelCommandEnabled { set { m_cancelButton.Enabled = value; } }

        void IImportView.Show()
        {
            // FileName must be set before Show, because the message is formatted only here.
            m_label.Text = String.Format(Resources.DialogTextImportProgress, m_fileName);
            // ShowDialog blocks the caller until the dialog is closed.
            this.ShowDialog();
        }

        void IImportView.Close()
        {
            this.Close();
        }

        // 命令事件处理

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancelling is left to the presenter; the dialog does not close itself here.
            m_presenter.Cancel();
        }

        public void NotifyFileFormatNotSupported()
        {
            MessageBox.Show(Resources.DialogTextImportFormatNotSupported, Resources.DialogTitleImport,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void NotifyImportingFailed(string errorMessage)
        {
            MessageBox.Show(errorMessage, Resources.DialogTitleImport,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
