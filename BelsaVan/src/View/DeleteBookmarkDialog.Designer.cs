namespace BelsaVan.View
{
  partial class DeleteBookmarkDialog
  {
    //! Required designer variable
    private System.ComponentModel.IContainer components = null;

    //! Clean up any resources being used
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteBookmarkDialog));
      this.m_bookmarkListBox = new System.Windows.Forms.ListBox();
      this.m_label1 = new System.Windows.Forms.Label();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.m_okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_bookmarkListBox
      // 
      this.m_bookmarkListBox.AccessibleDescription = null;
      this.m_bookmarkListBox.AccessibleName = null;
      resources.ApplyResources(this.m_bookmarkListBox, "m_bookmarkListBox");
      this.m_bookmarkListBox.BackgroundImage = null;
      this.m_bookmarkListBox.Font = null;
      this.m_bookmarkListBox.FormattingEnabled = true;
      this.m_bookmarkListBox.Name = "m_bookmarkListBox";
      this.m_bookmarkListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_bookmarkListBox_MouseDoubleClick);
      // 
      // m_label1
      // 
      this.m_label1.AccessibleDescription = null;
      this.m_label1.AccessibleName = null;
      resources.ApplyResources(this.m_label1, "m_label1");
      this.m_label1.Font = null;
      this.m_label1.Name = "m_label1";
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
      // DeleteBookmarkDialog
      // 
      this.AcceptButton = this.m_okButton;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.CancelButton = this.m_cancelButton;
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_label1);
      this.Controls.Add(this.m_bookmarkListBox);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DeleteBookmarkDialog";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DeleteBookmarkDialog_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ListBox m_bookmarkListBox;
    private System.Windows.Forms.Label m_label1;
    private System.Windows.Forms.Button m_cancelButton;
    private System.Windows.Forms.Button m_okButton;
  }
}
