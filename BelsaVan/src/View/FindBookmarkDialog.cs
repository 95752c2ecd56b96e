/*
 * Shows the supplied bookmarks in a list sorted by text position, preselects one, and reports the
 * user's choice through SelectedBookmark or GetFindOptions. The caller assigns Bookmarks, then
 * BookmarkToSelect, then shows the form. The Load handler builds the list from those two fields.
 * Pressing OK, pressing Enter, or double-clicking an item closes the form with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Tools;

namespace BelsaVan.View
{
    public class FindBookmarkDialog : Form
    {
        /// <summary>
        /// Read only when the form loads; if it is still null then, the foreach in
        /// UpdateBookmarkList throws a NullReferenceException.
        /// </summary>
        private IList<Bookmark> m_bookmarks;
        /// <summary>
        /// Held until load and compared by reference against the list items, so it must be one of
        /// the objects in Bookmarks.
        /// </summary>
        private Bookmark m_bookmarkToSelect;

        private System.ComponentModel.IContainer components;
        private ListBox m_bookmarkListBox;
        private Label m_label1;
        private Button m_cancelButton;
        private Button m_okButton;

        public FindBookmarkDialog()
        {
            InitializeComponent();
            // Created after InitializeComponent so that the list box passed in already exists.
            new ListBoxIncrementalSearch(m_bookmarkListBox);
        }

        /// <summary>
        /// 供用户需要查找的书签
        /// 设置该属性，相应条目再查找列表中会被选中
        /// 因而，在设置本属性之前，应设置Bookmarks
        /// </summary>
        public Bookmark BookmarkToSelect
        {
            set
            {
                m_bookmarkToSelect = value;
            }
        }

        /// <summary>
        /// 设置要查找的书签的集合
        /// </summary>
        public IList<Bookmark> Bookmarks
        {
            set
            {
                m_bookmarks = value;
            }
        }

        /// <summary>
        /// 以集合中的内容更新界面上的清单
        /// 该方法在加载处理表单时执行
        /// </summary>
        private void UpdateBookmarkList()
        {
            // BeginUpdate suppresses repaints while the list is cleared, filled and sorted;
            // EndUpdate must run before SelectedIndex is set.
            m_bookmarkListBox.BeginUpdate();
            m_bookmarkListBox.Items.Clear();
            foreach (Bookmark bookmark in m_bookmarks)
            {
                m_bookmarkListBox.Items.Add(bookmark);
            }
            // ArrayList.Adapter wraps the ListBox items so they can be sorted in place by text
            // position; the items are neither copied nor re-added.
            System.Collections.ArrayList ar = System.Collections.ArrayList.Adapter(m_bookmarkListBox.Items);
            ar.Sort(TextUnit.GetTextPositionComparer());
            m_bookmarkListBox.EndUpdate();
            // With no bookmarks nothing is selected, so SelectedBookmark returns null.
            if (m_bookmarkListBox.Items.Count > 0)
            {
                int nItem = 0;
                // Example: with items [A, B, C] and BookmarkToSelect equal to C, the loop stops at
                // i = 2 and item 2 is selected.
                for (int i = 0; i < m_bookmarkListBox.Items.Count; ++ i)
                {
                    // Matches by reference, not value; if BookmarkToSelect is null or not in the
                    // list, the first item (index 0) is selected instead.
                    if (m_bookmarkListBox.Items[i] == m_bookmarkToSelect)
                    {
                        nItem = i;
                        break;
                    }
                }
                m_bookmarkListBox.SelectedIndex = nItem;
            }
        }

        /// <summary>
        /// 仅用于保持Dialog外观一致
        /// 书签搜索并不使用该对话框选项，不必设置
        /// </summary>
        /// <param name="options"></param>
        public void SetFindOptions(FindBookmarkOptions options)
        {
        }

        /// <summary>
        /// 设定查找选项
        /// </summary>
        public void GetFindOptions(FindBookmarkOptions options)
        {
            // Call after the dialog closes; when the list was empty, a null bookmark is written
            // here.
            options.BookmarkToFind = SelectedBookmark;
            // The mode is always CertainBookmark, because this dialog can only pick one specific
            // bookmark.
            options.SearchMode = FindBookmarkOptions.Mode.CertainBookmark;
        }

        /// <summary>
        /// 用户选中的书签
        /// </summary>
        /// <remarks>对话框关闭后调用该属性</remarks>
        public Bookmark SelectedBookmark
        {
            // Read after the dialog closes; null when the list was empty.
            get
            {
                return m_bookmarkListBox.SelectedItem as Bookmark;
            }
        }

        private void m_bookmarkListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 when the double-click lands below the last item, so empty
            // space never confirms the dialog.
            int item_index = m_bookmarkListBox.IndexFromPoint(e.Location);
            if (item_index != ListBox.NoMatches)
            {
                // The OK button's DialogResult is OK, so this closes the dialog exactly as a click
                // on the button would.
                m_okButton.PerformClick();
            }
        }

        /// <summary>
        /// The list is built at load time, so Bookmarks and BookmarkToSelect must both be set
        /// before ShowDialog.
        /// </summary>
        private void FindBookmarkDialog_Load(object sender, EventArgs e)
        {
            UpdateBookmarkList();
        }

        /// <summary>
        /// Disposes the designer container only when it exists and disposal was explicit, then lets
        /// the Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, size and position come from the form's resources; AcceptButton and CancelButton
        /// map Enter and Escape to the OK and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindBookmarkDialog));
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
            // FindBookmarkDialog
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
            this.Name = "FindBookmarkDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FindBookmarkDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
