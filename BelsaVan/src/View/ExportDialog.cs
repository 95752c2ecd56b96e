/*
 * Modal progress dialog that implements IExportView for ExportPresenter. The presenter and file
 * name must be assigned before the view is shown. IExportView.Show formats the label from the file
 * name and blocks in ShowDialog until IExportView.Close runs. The cancel button forwards to the
 * presenter, and failures are reported as error message boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BelsaVan.Presenter;

namespace BelsaVan.View
{
	public class ExportDialog : Form, IExportView
	{
		#region private methods and properties

		private ExportPresenter m_presenter;
        private string m_fileName;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label m_label;
		private System.Windows.Forms.ProgressBar m_progressBar;
		private System.Windows.Forms.Button m_cancelButton;
		private System.Windows.Forms.FlowLayoutPanel m_flowLayoutPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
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
            // ExportDialog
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
            this.Name = "ExportDialog";
            this.ShowInTaskbar = false;
            this.m_flowLayoutPanel.ResumeLayout(false);
            this.m_flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#endregion

		#region public methods and properties

		public ExportDialog()
		{
			InitializeComponent();
		}

		public ExportPresenter Presenter
		{
			set
			{
				this.m_presenter = value;
			}
		}

		public string FileName
		{
			set
			{
				this.m_fileName = value;
			}
		}

		/// <summary>
		/// ProgressBar.Value throws ArgumentOutOfRangeException for values outside the bar's
		/// Minimum–Maximum range.
		/// </summary>
		public int Progress
		{
			set
			{
				this.m_progressBar.Value = value;
			}
		}

		#region implementation of IExportView

		/// <summary>
		/// The label is built here rather than in the FileName setter, so the name assigned last
		/// before showing is the one displayed.
		/// </summary>
		void IExportView.Show()
		{
            this.m_label.Text = String.Format(BelsaVan.Properties.Resources.DialogTextExportProgress, m_fileName);
			ShowDialog();
		}

		void IExportView.Close()
		{
			Close();
		}

		/// <summary>
		/// Throws NullReferenceException if Presenter was never assigned.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
            m_presenter.Cancel();
		}

		#region implementation of ProgressNotificator

		public void NotifyFileFormatNotSupported()
		{
			MessageBox.Show(BelsaVan.Properties.Resources.DialogTextExportFormatNotSupported,
				BelsaVan.Properties.Resources.DialogTitleExport, 
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void NotifyExportingFailed(string errorMessage)
		{
			MessageBox.Show(errorMessage, BelsaVan.Properties.Resources.DialogTitleExport,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion
		#endregion

		#endregion
	}
}
