/*
 * Modal form asking for a bookmark name through BookmarkName, with OK enabled only while the name
 * is non-empty.
 */
using System;
using System.Windows.Forms;

namespace BelsaVan.View
{
	public class NewBookmarkDialog : Form
	{
		private System.ComponentModel.IContainer components;

		private Button m_cancelButton;
		private Button m_okButton;

		private Label m_label1;
		private Label m_label2;
		private TextBox m_bookmarkNameTextBox;

		public NewBookmarkDialog()
		{
			InitializeComponent();
			// OK starts disabled. A non-empty name set through BookmarkName changes the text and
			// raises TextChanged, which enables it.
			m_okButton.Enabled = false;
		}

		public string BookmarkName
		{
			get
			{
				return m_bookmarkNameTextBox.Text;
			}
			set
			{
				m_bookmarkNameTextBox.Text = value;
			}
		}

		private void bookmarkNameTextBox_TextChanged(object sender, EventArgs e)
		{
			m_okButton.Enabled = m_bookmarkNameTextBox.TextLength > 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Enter triggers OK and Escape triggers Cancel, each closing the dialog with its
		/// DialogResult.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewBookmarkDialog));
			this.m_cancelButton = new System.Windows.Forms.Button();
			this.m_okButton = new System.Windows.Forms.Button();
			this.m_label1 = new System.Windows.Forms.Label();
			this.m_label2 = new System.Windows.Forms.Label();
			this.m_bookmarkNameTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.AccessibleDescription = null;
			this.m_cancelButton.AccessibleName = null;
			resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
			this.m_cancelButton.BackgroundImage = null;
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelButton.Font = null;
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.UseVisualStyleBackColor = true;
			// 
			// m_okButton
			// 
			this.m_okButton.AccessibleDescription = null;
			this.m_okButton.AccessibleName = null;
			resources.ApplyResources(this.m_okButton, "m_okButton");
			this.m_okButton.BackgroundImage = null;
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Font = null;
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.UseVisualStyleBackColor = true;
			// 
			// m_label1
			// 
			this.m_label1.AccessibleDescription = null;
			this.m_label1.AccessibleName = null;
			resources.ApplyResources(this.m_label1, "m_label1");
			this.m_label1.Font = null;
			this.m_label1.Name = "m_label1";
			// 
			// m_label2
			// 
			this.m_label2.AccessibleDescription = null;
			this.m_label2.AccessibleName = null;
			resources.ApplyResources(this.m_label2, "m_label2");
			this.m_label2.Font = null;
			this.m_label2.Name = "m_label2";
			// 
			// m_bookmarkNameTextBox
			// 
			this.m_bookmarkNameTextBox.AccessibleDescription = null;
			this.m_bookmarkNameTextBox.AccessibleName = null;
			resources.ApplyResources(this.m_bookmarkNameTextBox, "m_bookmarkNameTextBox");
			this.m_bookmarkNameTextBox.BackgroundImage = null;
			this.m_bookmarkNameTextBox.Font = null;
			this.m_bookmarkNameTextBox.Name = "m_bookmarkNameTextBox";
			this.m_bookmarkNameTextBox.TextChanged += new System.EventHandler(this.bookmarkNameTextBox_TextChanged);
			// 
			// NewBookmarkDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = this.m_cancelButton;
			this.Controls.Add(this.m_bookmarkNameTextBox);
			this.Controls.Add(this.m_label2);
			this.Controls.Add(this.m_label1);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_cancelButton);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewBookmarkDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
