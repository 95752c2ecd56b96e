/*
 * Asks what to do with a stack of scanned pages. Setting NumberOfPages fills the question from a
 * resource format string. Each of the four buttons closes the modal dialog with its own result: OK
 * to recognize now, Cancel for later, Ignore to discard, Retry to scan more.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelsaVan.View
{
	public class PageStackDialog : Form
	{
		private IContainer components = null;
		private Button m_recognizeNowButton;
		private Label m_questionTextLabel;
		private Button m_recognizeLaterButton;
		private Button m_discardButton;
		private Button m_scanMorePagesButton;

		public PageStackDialog()
		{
			InitializeComponent();
		}

		public int NumberOfPages
		{
			set { m_questionTextLabel.Text = String.Format(BelsaVan.Properties.Resources.StackDisposalText, value); }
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PageStackDialog));
			this.m_recognizeNowButton = new Button();
			this.m_questionTextLabel = new Label();
			this.m_recognizeLaterButton = new Button();
			this.m_discardButton = new Button();
			this.m_scanMorePagesButton = new Button();
			this.SuspendLayout();
			// 
			// m_recognizeNowButton
			// 
			this.m_recognizeNowButton.AccessibleDescription = null;
			this.m_recognizeNowButton.AccessibleName = null;
			resources.ApplyResources(this.m_recognizeNowButton, "m_recognizeNowButton");
			this.m_recognizeNowButton.BackgroundImage = null;
			this.m_recognizeNowButton.DialogResult = DialogResult.OK;
			this.m_recognizeNowButton.Font = null;
			this.m_recognizeNowButton.Name = "m_recognizeNowButton";
			this.m_recognizeNowButton.UseVisualStyleBackColor = true;
			// 
			// m_questionTextLabel
			// 
			this.m_questionTextLabel.AccessibleDescription = null;
			this.m_questionTextLabel.AccessibleName = null;
			resources.ApplyResources(this.m_questionTextLabel, "m_questionTextLabel");
			this.m_questionTextLabel.Font = null;
			this.m_questionTextLabel.Name = "m_questionTextLabel";
			// 
			// m_recognizeLaterButton
			// 
			this.m_recognizeLaterButton.AccessibleDescription = null;
			this.m_recognizeLaterButton.AccessibleName = null;
			resources.ApplyResources(this.m_recognizeLaterButton, "m_recognizeLaterButton");
			this.m_recognizeLaterButton.BackgroundImage = null;
			this.m_recognizeLaterButton.DialogResult = DialogResult.Cancel;
			this.m_recognizeLaterButton.Font = null;
			this.m_recognizeLaterButton.Name = "m_recognizeLaterButton";
			this.m_recognizeLaterButton.UseVisualStyleBackColor = true;
			// 
			// m_discardButton
			// 
			this.m_discardButton.AccessibleDescription = null;
			this.m_discardButton.AccessibleName = null;
			resources.ApplyResources(this.m_discardButton, "m_discardButton");
			this.m_discardButton.BackgroundImage = null;
			this.m_discardButton.DialogResult = DialogResult.Ignore;
			this.m_discardButton.Font = null;
			this.m_discardButton.Name = "m_discardButton";
			this.m_discardButton.UseVisualStyleBackColor = true;
			// 
			// m_scanMorePagesButton
			// 
			this.m_scanMorePagesButton.AccessibleDescription = null;
			this.m_scanMorePagesButton.AccessibleName = null;
			resources.ApplyResources(this.m_scanMorePagesButton, "m_scanMorePagesButton");
			this.m_scanMorePagesButton.BackgroundImage = null;
			this.m_scanMorePagesButton.DialogResult = DialogResult.Retry;
			this.m_scanMorePagesButton.Font = null;
			this.m_scanMorePagesButton.Name = "m_scanMorePagesButton";
			this.m_scanMorePagesButton.UseVisualStyleBackColor = true;
			// 
			// PageStackDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.m_scanMorePagesButton);
			this.Controls.Add(this.m_discardButton);
			this.Controls.Add(this.m_recognizeLaterButton);
			this.Controls.Add(this.m_questionTextLabel);
			this.Controls.Add(this.m_recognizeNowButton);
			this.Font = null;
			this.Icon = null;
			this.Name = "PageStackDialog";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
