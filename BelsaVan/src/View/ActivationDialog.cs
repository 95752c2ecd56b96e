/*
 * A modal dialog that asks for a license code of a fixed length. The constructor builds the
 * controls, shows the system question icon, caps the text box at codeLength characters and sizes
 * the box to a run of that many '1' characters. The activate button stays disabled until exactly
 * codeLength characters are entered. GetLicenseCode shows the dialog and returns the typed text
 * only when the dialog closes with OK. Two static helpers show message boxes reporting activation
 * success or failure.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BelsaVan.Properties;

namespace BelsaVan.View
{
  public class ActivationDialog : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.FlowLayoutPanel m_dialogFlowLayoutPanel;
    private System.Windows.Forms.Button m_activateButton;
    private System.Windows.Forms.Label m_dialogTextLabel;
    private System.Windows.Forms.Button m_continueTrailButton;
    private System.Windows.Forms.TableLayoutPanel m_buttonTableLayoutPanel;
    private System.Windows.Forms.TextBox m_codeTextBox;
    private System.Windows.Forms.FlowLayoutPanel m_iconAndTextflowLayoutPanel;
    private System.Windows.Forms.PictureBox m_pictureBox;

    public ActivationDialog(int codeLength)
    {
      InitializeComponent();
      InitializeIcon();
  
      m_codeTextBox.MaxLength = codeLength;
      // For example, a codeLength of 8 measures "11111111" in the box font and uses that as the
      // box size.
      string s = new string('1', codeLength);
      m_codeTextBox.Size = TextRenderer.MeasureText(s, m_codeTextBox.Font);

      // Starts disabled because the box is empty; m_codeTextBox_TextChanged enables it once the
      // text length reaches MaxLength.
      m_activateButton.Enabled = false;
    }

    private void InitializeIcon()
    {
      Icon icon = SystemIcons.Question;
      m_pictureBox.Size = icon.Size;
      m_pictureBox.Image = icon.ToBitmap();
    }

    public bool GetLicenseCode(out string code)
    {
      // Only the activate button carries DialogResult.OK. The other button, Escape or closing the
      // window gives false with an empty code.
      if (this.ShowDialog() == DialogResult.OK)
      {
        code = m_codeTextBox.Text;
        return true;
      }
      else
      {
        code = "";
        return false;
      }
    }

    private void InfoDialog_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        // KeyPreview is set in InitializeComponent, so the form receives Escape even while a child
        // control has focus.
        Close();
      }
    }

    private void m_codeTextBox_TextChanged(object sender, EventArgs e)
    {
      // MaxLength stops input beyond codeLength, so equal lengths mean the code is complete;
      // deleting a character disables the button again.
      m_activateButton.Enabled = (m_codeTextBox.TextLength == m_codeTextBox.MaxLength);
    }

    #region static methods

    public static void NotifyActivationSuccessful()
    {
      MessageBox.Show(Resources.DialogTextActivationSuccessful,
        Resources.DialogTitleActivationSuccessful, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static void NotifyActivationFailed()
    {
      MessageBox.Show(Resources.DialogTextActivationFailed,
        Resources.DialogTitleActivationFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    #endregion static methods

    #region Windows Form Designer generated code

    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(ActivationDialog));
      this.m_dialogTextLabel = new System.Windows.Forms.Label();
      this.m_dialogFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.m_iconAndTextflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.m_pictureBox = new System.Windows.Forms.PictureBox();
      this.m_codeTextBox = new System.Windows.Forms.TextBox();
      this.m_buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.m_activateButton = new System.Windows.Forms.Button();
      this.m_continueTrailButton = new System.Windows.Forms.Button();
      this.m_dialogFlowLayoutPanel.SuspendLayout();
      this.m_iconAndTextflowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
      this.m_buttonTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_dialogTextLabel
      // 
      resources.ApplyResources(this.m_dialogTextLabel, "m_dialogTextLabel");
      this.m_dialogTextLabel.MaximumSize = new System.Drawing.Size(300, 1000);
      this.m_dialogTextLabel.Name = "m_dialogTextLabel";
      // 
      // m_dialogFlowLayoutPanel
      // 
      resources.ApplyResources(this.m_dialogFlowLayoutPanel, "m_dialogFlowLayoutPanel");
      this.m_dialogFlowLayoutPanel.Controls.Add(this.m_iconAndTextflowLayoutPanel);
      this.m_dialogFlowLayoutPanel.Controls.Add(this.m_codeTextBox);
      this.m_dialogFlowLayoutPanel.Controls.Add(this.m_buttonTableLayoutPanel);
      this.m_dialogFlowLayoutPanel.Name = "m_dialogFlowLayoutPanel";
      // 
      // m_iconAndTextflowLayoutPanel
      // 
      resources.ApplyResources(this.m_iconAndTextflowLayoutPanel, "m_iconAndTextflowLayoutPanel");
      this.m_iconAndTextflowLayoutPanel.Controls.Add(this.m_pictureBox);
      this.m_iconAndTextflowLayoutPanel.Controls.Add(this.m_dialogTextLabel);
      this.m_iconAndTextflowLayoutPanel.Name = "m_iconAndTextflowLayoutPanel";
      // 
      // m_pictureBox
      // 
      resources.ApplyResources(this.m_pictureBox, "m_pictureBox");
      this.m_pictureBox.Name = "m_pictureBox";
      this.m_pictureBox.TabStop = false;
      // 
      // m_codeTextBox
      // 
      resources.ApplyResources(this.m_codeTextBox, "m_codeTextBox");
      this.m_codeTextBox.Name = "m_codeTextBox";
      this.m_codeTextBox.TextChanged += new System.EventHandler(this.m_codeTextBox_TextChanged);
      // 
      // m_buttonTableLayoutPanel
      // 
      resources.ApplyResources(this.m_buttonTableLayoutPanel, "m_buttonTableLayoutPanel");
      this.m_buttonTableLayoutPanel.Controls.Add(this.m_activateButton, 0, 0);
      this.m_buttonTableLayoutPanel.Controls.Add(this.m_continueTrailButton, 1, 0);
      this.m_buttonTableLayoutPanel.Name = "m_buttonTableLayoutPanel";
      // 
      // m_activateButton
      // 
      resources.ApplyResources(this.m_activateButton, "m_activateButton");
      this.m_activateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_activateButton.Name = "m_activateButton";
      this.m_activateButton.UseVisualStyleBackColor = true;
      // 
      // m_continueTrailButton
      // 
      resources.ApplyResources(this.m_continueTrailButton, "m_continueTrailButton");
      this.m_continueTrailButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_continueTrailButton.Name = "m_continueTrailButton";
      this.m_continueTrailButton.UseVisualStyleBackColor = true;
      // 
      // ActivationDialog
      // 
      this.AcceptButton = this.m_activateButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_dialogFlowLayoutPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ActivationDialog";
      this.ShowInTaskbar = false;
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InfoDialog_KeyDown);
      this.m_dialogFlowLayoutPanel.ResumeLayout(false);
      this.m_dialogFlowLayoutPanel.PerformLayout();
      this.m_iconAndTextflowLayoutPanel.ResumeLayout(false);
      this.m_iconAndTextflowLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
      this.m_buttonTableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
