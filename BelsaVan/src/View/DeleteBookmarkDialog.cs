using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Tools;

namespace BelsaVan.View
{
  //! Delete Bookmarks Dialog
  /*!
   * Provides a dialog offering a list of bookmarks the user can
   * select from.  However, the user cannot select nothing -- one of
   * the bookmarks must be selected.
   */
   
  public partial class DeleteBookmarkDialog : Form
  {
    //! Constructor
    public DeleteBookmarkDialog()
    {
      InitializeComponent();

      // The search helper is not stored; it stays alive only through the handlers it attaches to
      // the list box.
      new ListBoxIncrementalSearch(m_bookmarkListBox);
    }
    
    //! Set the bookmark to select
    public Bookmark BookmarkToSelect
    {
      set { m_bookmarkToSelect = value; }
    }
    
    //! Set the list of bookmarks available in the list
    public IList<Bookmark> Bookmarks { set { m_bookmarks = value; } }

    //! Returns the selected bookmark
    public Bookmark SelectedBookmark
    {
      get { return (Bookmark) m_bookmarkListBox.SelectedItem; }
    }

    //! Update the displayed bookmark list
    private void UpdateBookmarkList()
    {
      // Update the displayed list.
      m_bookmarkListBox.BeginUpdate();
      m_bookmarkListBox.Items.Clear();
      foreach (Bookmark bm in m_bookmarks)
        m_bookmarkListBox.Items.Add(bm);

      // Sort the list.
      ArrayList contents = ArrayList.Adapter(m_bookmarkListBox.Items);
      // Sorting through an adapter reorders the list box items in place, so the selection loop
      // below sees the sorted order.
      contents.Sort(TextUnit.GetTextPositionComparer());
      m_bookmarkListBox.EndUpdate();

		  // Select the saved bookmark if it still exists
		  if (m_bookmarkListBox.Items.Count > 0)
		  {
			  int index = 0;
			  for (int i = 0; i < m_bookmarkListBox.Items.Count; i++)
			  {
				  // Reference comparison: a bookmark equal in content but a different instance is
				  // not matched.
				  if (m_bookmarkListBox.Items[i] == m_bookmarkToSelect)
				  {
					  // Falls back to the first item when the saved bookmark is absent, so
					  // something is always selected while the list is not empty.
					  index = i;
					  break;
				  }
			  }
			  m_bookmarkListBox.SelectedIndex = index;
		  }
    }

    //! Called when the user double clicks in the list
    private void m_bookmarkListBox_MouseDoubleClick(object sender,
                                                    MouseEventArgs e)
    {
      // Don't let the user choose an empty area in the listbox.

      int index = m_bookmarkListBox.IndexFromPoint(e.Location);
      // Double-clicking empty space below the last item yields NoMatches and must not confirm the
      // dialog.
      if (index != ListBox.NoMatches)
        m_okButton.PerformClick();
    }
    
    //! Called when then dialog is loaded
    private void DeleteBookmarkDialog_Load(object sender, EventArgs e)
    {
      // The bookmark list and selection must be set before the dialog is shown, since the list is
      // built only here.
      UpdateBookmarkList();
    }
    
    private IList<Bookmark> m_bookmarks;
    private Bookmark m_bookmarkToSelect;
  }
}
