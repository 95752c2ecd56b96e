/*
 * Shows a modal list of scanners and reports which one the user picked. The caller sets Scanners
 * and PreferredScanner before ShowDialog. The Load handler, wired in InitializeComponent, fills
 * the list box and preselects a scanner. After OK, the caller reads the PreferredScanner getter,
 * which returns the list box's current selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelsaVan.Model;

namespace BelsaVan.View
{
    public class SelectScannerDialog : Form
    {
        private IList<IScanner> m_scanners;
        private IScanner m_preferredScanner;

        private System.ComponentModel.IContainer components;
        private ListBox m_scannerListBox;
        private Label m_label1;
        private Button m_cancelButton;
        private Button m_okButton;

        public SelectScannerDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before ShowDialog; the list shows each scanner's ToString.
        /// </summary>
        public IList<IScanner> Scanners
        {
            set
            {
                m_scanners = value;
            }
        }

        /// <summary>
        /// Set before ShowDialog: the scanner selected when the dialog opens. Read after OK: the
        /// scanner the user chose, null when the list was empty.
        /// </summary>
        public IScanner PreferredScanner
        {
            get
            {
                // Returns the list box selection rather than the stored preference, so reading it
                // before the dialog loads gives null.
                return m_scannerListBox.SelectedItem as IScanner;
            }
            set
            {
                m_preferredScanner = value;
            }
        }

        /// <summary>
        /// Selects the preferred scanner, found by manufacturer and model (the scanner lists are
        /// built anew on each request), otherwise the first one.
        /// </summary>
        private void SelectScannerDialog_Load(object sender, EventArgs e)
        {
            m_scannerListBox.BeginUpdate();
            m_scannerListBox.Items.Clear();
            // Throws if Scanners was never set, because the loop runs over a null reference.
            foreach (IScanner scanner in m_scanners)
            {
                m_scannerListBox.Items.Add(scanner);
            }
            m_scannerListBox.EndUpdate();
            if (m_scannerListBox.Items.Count > 0)
            {
                // Falls back to index 0 when no preferred scanner is set or none matches. For
                // example, if the preference matches the second of three scanners, the loop sets
                // nItem to 1 and stops.
                int nItem = 0;
                for (int i = 0; i < m_scannerListBox.Items.Count; ++ i)
                {
                    IScanner scanner = (IScanner)m_scannerListBox.Items[i];
                    // Compares Manufacturer and Model with ==, not the scanner instances, so an
                    // equal entry from a freshly built list still matches.
                    if ((m_preferredScanner != null) && (scanner.Manufacturer == m_preferredScanner.Manufacturer) && (scanner.Model == m_preferredScanner.Model))
                    {
                        nItem = i;
                        break;
                    }
                }
                m_scannerListBox.SelectedIndex = nItem;
            }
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
        /// AcceptButton and CancelButton tie Enter and Esc to the buttons, whose DialogResult
        /// values close the dialog with OK or Cancel. Sizes, positions and text come from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectScannerDialog));
            this.m_scannerListBox = new System.Windows.Forms.ListBox();
            this.m_label1 = new System.Windows.Forms.Label();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_scannerListBox
            // 
            resources.ApplyResources(this.m_scannerListBox, "m_scannerListBox");
            this.m_scannerListBox.FormattingEnabled = true;
            this.m_scannerListBox.Name = "m_scannerListBox";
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
            // SelectScannerDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_label1);
            this.Controls.Add(this.m_scannerListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectScannerDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SelectScannerDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
