/*
 * Modal form for editing FindTextOptions. SetFindOptions copies the options into the controls, and
 * GetFindOptions copies them back and resets the direction to forward. OK is enabled only while
 * the search text is non-empty.
 */
using System;
using System.Windows.Forms;
using BelsaVan.Model;

namespace BelsaVan.View
{
	public class FindTextDialog : Form
	{
		private System.ComponentModel.IContainer components;

		private Button m_cancelButton;
		private Button m_okButton;

		private Label m_label1;
		private TextBox m_findtextBox;
		private CheckBox m_matchWholeWordOnlyCheckBox;
		private CheckBox m_matchCaseCheckBox;

		public FindTextDialog()
		{
			InitializeComponent();
		}

		public void SetFindOptions(FindTextOptions options)
		{
			m_findtextBox.Text = options.TextToFind;
			m_matchWholeWordOnlyCheckBox.Checked = options.MatchWholeWordOnly;
			m_matchCaseCheckBox.Checked = options.MatchCase;
		}

		public void GetFindOptions(FindTextOptions options)
		{
			options.TextToFind = m_findtextBox.Text;
			options.MatchWholeWordOnly = m_matchWholeWordOnlyCheckBox.Checked;
			options.MatchCase = m_matchCaseCheckBox.Checked;
			// The direction is overwritten with Forward whatever it was before.
			options.SearchDirection = FindTextOptions.Direction.Forward;
		}

		private void findtextBox_TextChanged(object sender, EventArgs e)
		{
			// Also runs when SetFindOptions changes the text, so OK follows the text set in code.
			m_okButton.Enabled = m_findtextBox.TextLength > 0;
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
		/// The OK and Cancel buttons set DialogResult and are the form's accept and cancel buttons,
		/// so Enter and Escape close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindTextDialog));
			this.m_cancelButton = new System.Windows.Forms.Button();
			this.m_okButton = new System.Windows.Forms.Button();
			this.m_label1 = new System.Windows.Forms.Label();
			this.m_findtextBox = new System.Windows.Forms.TextBox();
			this.m_matchWholeWordOnlyCheckBox = new System.Windows.Forms.CheckBox();
			this.m_matchCaseCheckBox = new System.Windows.Forms.CheckBox();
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
			// m_findtextBox
			// 
			this.m_findtextBox.AccessibleDescription = null;
			this.m_findtextBox.AccessibleName = null;
			resources.ApplyResources(this.m_findtextBox, "m_findtextBox");
			this.m_findtextBox.BackgroundImage = null;
			this.m_findtextBox.Font = null;
			this.m_findtextBox.Name = "m_findtextBox";
			this.m_findtextBox.TextChanged += new System.EventHandler(this.findtextBox_TextChanged);
			// 
			// m_matchWholeWordOnlyCheckBox
			// 
			this.m_matchWholeWordOnlyCheckBox.AccessibleDescription = null;
			this.m_matchWholeWordOnlyCheckBox.AccessibleName = null;
			resources.ApplyResources(this.m_matchWholeWordOnlyCheckBox, "m_matchWholeWordOnlyCheckBox");
			this.m_matchWholeWordOnlyCheckBox.BackgroundImage = null;
			this.m_matchWholeWordOnlyCheckBox.Font = null;
			this.m_matchWholeWordOnlyCheckBox.Name = "m_matchWholeWordOnlyCheckBox";
			this.m_matchWholeWordOnlyCheckBox.UseVisualStyleBackColor = true;
			// 
			// m_matchCaseCheckBox
			// 
			this.m_matchCaseCheckBox.AccessibleDescription = null;
			this.m_matchCaseCheckBox.AccessibleName = null;
			resources.ApplyResources(this.m_matchCaseCheckBox, "m_matchCaseCheckBox");
			this.m_matchCaseCheckBox.BackgroundImage = null;
			this.m_matchCaseCheckBox.Font = null;
			this.m_matchCaseCheckBox.Name = "m_matchCaseCheckBox";
			this.m_matchCaseCheckBox.UseVisualStyleBackColor = true;
			// 
			// FindTextDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = this.m_cancelButton;
			this.Controls.Add(this.m_matchCaseCheckBox);
			this.Controls.Add(this.m_matchWholeWordOnlyCheckBox);
			this.Controls.Add(this.m_findtextBox);
			this.Controls.Add(this.m_label1);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_cancelButton);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindTextDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
