/*
 * Shows a modal dialog that offers to activate the product or continue the trial.
 * ShouldDemoVersionActivated creates it, shows it and returns true only when it closes with OK,
 * which the activate button and the Enter key produce. Layout and text come from the form's
 * resources; the constructor then sets the system question icon, and loading plays the question
 * sound.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelsaVan.View
{
    public class TrialPeriodExpiredDialog : Form
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialPeriodExpiredDialog));
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_iconAndTextflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_dialogTextLabel = new System.Windows.Forms.Label();
            this.m_dialogFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_activateButton = new System.Windows.Forms.Button();
            this.m_continueTrailButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
            this.m_iconAndTextflowLayoutPanel.SuspendLayout();
            this.m_dialogFlowLayoutPanel.SuspendLayout();
            this.m_buttonTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pictureBox
            // 
            this.m_pictureBox.AccessibleDescription = null;
            this.m_pictureBox.AccessibleName = null;
            resources.ApplyResources(this.m_pictureBox, "m_pictureBox");
            this.m_pictureBox.BackgroundImage = null;
            this.m_pictureBox.Font = null;
            this.m_pictureBox.ImageLocation = null;
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.TabStop = false;
            // 
            // m_iconAndTextflowLayoutPanel
            // 
            this.m_iconAndTextflowLayoutPanel.AccessibleDescription = null;
            this.m_iconAndTextflowLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_iconAndTextflowLayoutPanel, "m_iconAndTextflowLayoutPanel");
            this.m_iconAndTextflowLayoutPanel.BackgroundImage = null;
            this.m_iconAndTextflowLayoutPanel.Controls.Add(this.m_pictureBox);
            this.m_iconAndTextflowLayoutPanel.Controls.Add(this.m_dialogTextLabel);
            this.m_iconAndTextflowLayoutPanel.Font = null;
            this.m_iconAndTextflowLayoutPanel.Name = "m_iconAndTextflowLayoutPanel";
            // 
            // m_dialogTextLabel
            // 
            this.m_dialogTextLabel.AccessibleDescription = null;
            this.m_dialogTextLabel.AccessibleName = null;
            resources.ApplyResources(this.m_dialogTextLabel, "m_dialogTextLabel");
            this.m_dialogTextLabel.Font = null;
            this.m_dialogTextLabel.MaximumSize = new System.Drawing.Size(300, 1000);
            this.m_dialogTextLabel.Name = "m_dialogTextLabel";
            // 
            // m_dialogFlowLayoutPanel
            // 
            this.m_dialogFlowLayoutPanel.AccessibleDescription = null;
            this.m_dialogFlowLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_dialogFlowLayoutPanel, "m_dialogFlowLayoutPanel");
            this.m_dialogFlowLayoutPanel.BackgroundImage = null;
            this.m_dialogFlowLayoutPanel.Controls.Add(this.m_iconAndTextflowLayoutPanel);
            this.m_dialogFlowLayoutPanel.Controls.Add(this.m_buttonTableLayoutPanel);
            this.m_dialogFlowLayoutPanel.Font = null;
            this.m_dialogFlowLayoutPanel.Name = "m_dialogFlowLayoutPanel";
            // 
            // m_buttonTableLayoutPanel
            // 
            this.m_buttonTableLayoutPanel.AccessibleDescription = null;
            this.m_buttonTableLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_buttonTableLayoutPanel, "m_buttonTableLayoutPanel");
            this.m_buttonTableLayoutPanel.BackgroundImage = null;
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_activateButton, 0, 0);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_continueTrailButton, 1, 0);
            this.m_buttonTableLayoutPanel.Font = null;
            this.m_buttonTableLayoutPanel.Name = "m_buttonTableLayoutPanel";
            // 
            // m_activateButton
            // 
            this.m_activateButton.AccessibleDescription = null;
            this.m_activateButton.AccessibleName = null;
            resources.ApplyResources(this.m_activateButton, "m_activateButton");
            this.m_activateButton.BackgroundImage = null;
            this.m_activateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_activateButton.Font = null;
            this.m_activateButton.Name = "m_activateButton";
            this.m_activateButton.UseVisualStyleBackColor = true;
            // 
            // m_continueTrailButton
            // 
            this.m_continueTrailButton.AccessibleDescription = null;
            this.m_continueTrailButton.AccessibleName = null;
            resources.ApplyResources(this.m_continueTrailButton, "m_continueTrailButton");
            this.m_continueTrailButton.BackgroundImage = null;
            this.m_continueTrailButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_continueTrailButton.Font = null;
            this.m_continueTrailButton.Name = "m_continueTrailButton";
            this.m_continueTrailButton.UseVisualStyleBackColor = true;
            // 
            // TrialPeriodExpiredDialog
            // 
            this.AcceptButton = this.m_activateButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_dialogFlowLayoutPanel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrialPeriodExpiredDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.InfoDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InfoDialog_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
            this.m_iconAndTextflowLayoutPanel.ResumeLayout(false);
            this.m_iconAndTextflowLayoutPanel.PerformLayout();
            this.m_dialogFlowLayoutPanel.ResumeLayout(false);
            this.m_dialogFlowLayoutPanel.PerformLayout();
            this.m_buttonTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PictureBox m_pictureBox;
        private FlowLayoutPanel m_iconAndTextflowLayoutPanel;
        private FlowLayoutPanel m_dialogFlowLayoutPanel;
        private Button m_activateButton;
        private Label m_dialogTextLabel;
        private Button m_continueTrailButton;
        private TableLayoutPanel m_buttonTableLayoutPanel;

        public TrialPeriodExpiredDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates m_pictureBox.
            InitializeIcon();
        }

        public static bool ShouldDemoVersionActivated()
        {
            TrialPeriodExpiredDialog dlg = new TrialPeriodExpiredDialog();
            // Escape or the title-bar close leaves DialogResult as Cancel, giving false.
            return dlg.ShowDialog() == DialogResult.OK;
        }

        private void InitializeIcon()
        {
            m_pictureBox.Size = SystemIcons.Question.Size;
            m_pictureBox.Image = SystemIcons.Question.ToBitmap();
        }

        private void InfoDialog_Load(object sender, EventArgs e)
        {
            System.Media.SystemSounds.Question.Play();
        }

        private void InfoDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Reaches the form before the focused button because KeyPreview is true.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
