using System.Windows.Forms;
namespace BelsaVan.View {
  partial class FindPageDialog {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private ListBox m_pageListBox;
    private Label m_label1;
    private Button m_cancelButton;
    private Button m_okButton;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindPageDialog));
      this.m_pageListBox = new System.Windows.Forms.ListBox();
      this.m_label1 = new System.Windows.Forms.Label();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.m_okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_pageListBox
      // 
      resources.ApplyResources(this.m_pageListBox, "m_pageListBox");
      this.m_pageListBox.FormattingEnabled = true;
      this.m_pageListBox.Name = "m_pageListBox";
      this.m_pageListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_pageListBox_MouseDoubleClick);
      // 
      // m_label1
      // 
      resources.ApplyResources(this.m_label1, "m_label1");
      this.m_label1.Name = "m_label1";
      // 
      // m_cancelButton
      // 
      resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.UseVisualStyleBackColor = true;
      // 
      // m_okButton
      // 
      resources.ApplyResources(this.m_okButton, "m_okButton");
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.UseVisualStyleBackColor = true;
      // 
      // FindPageDialog
      // 
      this.AcceptButton = this.m_okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_cancelButton;
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_label1);
      this.Controls.Add(this.m_pageListBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FindPageDialog";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.FindPageDialog_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
