/*
 * Lets the user pick one heading from a list and hands the choice back as find options. The caller
 * sets Headings and HeadingToSelect, then shows the dialog modally. Its Load handler fills the
 * list box, sorts it and preselects a heading. After OK, GetFindOptions copies the selected
 * heading into the options object with a fixed search mode. A double-click on an item confirms
 * like the OK button, and Enter and Escape map to OK and Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Tools;

namespace BelsaVan.View
{
    public class FindHeadingDialog : Form
    {
        /// <summary>
        /// Read only by UpdateHeadingList, so a list assigned after the dialog has loaded is not
        /// shown.
        /// </summary>
        private IList<Heading> m_headings;
        /// <summary>
        /// Matched against the list items by reference, not by equal content.
        /// </summary>
        private Heading m_headingToSelect;

        private System.ComponentModel.IContainer components;
        private ListBox m_headingListBox;
        private Label m_label1;
        private Button m_cancelButton;
        private Button m_okButton;

        public FindHeadingDialog()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which is what creates the list box. The
            // instance is not kept in a field.
            new ListBoxIncrementalSearch(m_headingListBox);
        }

        /// <summary>
        /// The heading selected in the list when the dialog opens; the first one when it is null
        /// or not in Headings.
        /// </summary>
        public Heading HeadingToSelect
        {
            set
            {
                m_headingToSelect = value;
            }
        }

        public IList<Heading> Headings
        {
            set
            {
                m_headings = value;
            }
        }

        /// <summary>
        /// Fills the list sorted by position; runs when the dialog loads.
        /// </summary>
        private void UpdateHeadingList()
        {
            m_headingListBox.BeginUpdate();
            m_headingListBox.Items.Clear();
            foreach (Heading heading in m_headings)
            {
                m_headingListBox.Items.Add(heading);
            }
            // The items collection has no sort that takes a comparer, so an ArrayList adapter over
            // it sorts the items in place.
            System.Collections.ArrayList ar = System.Collections.ArrayList.Adapter(m_headingListBox.Items);
            ar.Sort(TextUnit.GetTextPositionComparer());
            m_headingListBox.EndUpdate();
            // An empty list skips selection, so SelectedHeading stays null.
            if (m_headingListBox.Items.Count > 0)
            {
                int nItem = 0;
                for (int i = 0; i < m_headingListBox.Items.Count; ++ i)
                {
                    // Items are typed as object, so == compares references. A distinct but equal
                    // heading is not found, and index 0 stays selected.
                    if (m_headingListBox.Items[i] == m_headingToSelect)
                    {
                        nItem = i;
                        break;
                    }
                }
                m_headingListBox.SelectedIndex = nItem;
            }
        }

        /// <summary>
        /// Only for the same shape as the other find dialogs: the heading search has no options
        /// to show.
        /// </summary>
        public void SetFindOptions(FindHeadingOptions options)
        {
        }

        public void GetFindOptions(FindHeadingOptions options)
        {
            // The mode is always CertainHeading, whatever the options held before.
            options.HeadingToFind = SelectedHeading;
            options.SearchMode = FindHeadingOptions.Mode.CertainHeading;
        }

        /// <summary>
        /// The heading chosen by the user, null when the list was empty.
        /// </summary>
        public Heading SelectedHeading
        {
            get
            {
                return m_headingListBox.SelectedItem as Heading;
            }
        }

        private void m_headingListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click below the last item does not confirm the dialog.
            int item_index = m_headingListBox.IndexFromPoint(e.Location);
            if (item_index != ListBox.NoMatches)
            {
                // The OK button's DialogResult is OK, so PerformClick closes the modal dialog with
                // that result.
                m_okButton.PerformClick();
            }
        }

        /// <summary>
        /// Headings and HeadingToSelect must both be set before ShowDialog.
        /// </summary>
        private void FindHeadingDialog_Load(object sender, EventArgs e)
        {
            UpdateHeadingList();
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
        /// Designer setup. The buttons carry DialogResult values and are the form's AcceptButton
        /// and CancelButton, so Enter, Escape and clicks close it without extra code. Texts and
        /// sizes come from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindHeadingDialog));
            this.m_headingListBox = new System.Windows.Forms.ListBox();
            this.m_label1 = new System.Windows.Forms.Label();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_headingListBox
            // 
            this.m_headingListBox.AccessibleDescription = null;
            this.m_headingListBox.AccessibleName = null;
            resources.ApplyResources(this.m_headingListBox, "m_headingListBox");
            this.m_headingListBox.BackgroundImage = null;
            this.m_headingListBox.Font = null;
            this.m_headingListBox.FormattingEnabled = true;
            this.m_headingListBox.Name = "m_headingListBox";
            this.m_headingListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_headingListBox_MouseDoubleClick);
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
            // FindHeadingDialog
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
            this.Controls.Add(this.m_headingListBox);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindHeadingDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FindHeadingDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
