/*
 * A dialog for picking one page. Callers set Pages, and optionally PageToSelect, before the dialog
 * loads. On Load the list box is filled with those pages sorted by page number, and PageToSelect
 * is preselected, or else the first item. Double-clicking an item acts like OK, and GetFindOptions
 * writes the selected page and the CertainPage mode into the caller's options.
 */
using System.Windows.Forms;
using System;
using System.Collections;
using BelsaVan.Tools;
using BelsaVan.Model;
using System.Collections.Generic;

namespace BelsaVan.View
{
  public partial class FindPageDialog : Form
  {
    IList<Page> m_pages;

    Page m_pageToSelect;
    public Page PageToSelect
    {
      set
      {
        m_pageToSelect = value;
      }
    }

    /// <summary>
    /// This must be set before the form loads, because UpdatePageList enumerates it.
    /// </summary>
    public IList<Page> Pages
    {
      set
      {
        m_pages = value;
      }
    }

    private void UpdatePageList()
    {
      m_pageListBox.BeginUpdate();
      m_pageListBox.Items.Clear();
      foreach (Page page in m_pages)
      {

        m_pageListBox.Items.Add(page);

      }
      // ArrayList.Adapter wraps Items without copying, so this sort reorders the list box items in
      // place, using the page-number comparer.
      ArrayList sortList = ArrayList.Adapter(m_pageListBox.Items);
      sortList.Sort(Page.GetPageNumberComparer());

      m_pageListBox.EndUpdate();

      if (m_pageListBox.Items.Count > 0)
      {
        int selectIndex = 0;
        for (int i = 0; i < m_pageListBox.Items.Count; ++i)
        {
          // This is a reference comparison, so only the same Page instance matches; with no match,
          // index 0 stays selected.
          if (m_pageListBox.Items[i] == m_pageToSelect)
          {
            selectIndex = i;
            break;
          }
        }
        m_pageListBox.SelectedIndex = selectIndex;
      }
    }

    public FindPageDialog()
    {
      InitializeComponent();
      new ListBoxIncrementalSearch(m_pageListBox);
    }

    public void SetFindOptions(FindPageOptions options)
    {
    }

    public void GetFindOptions(FindPageOptions options)
    {
      options.PageToFind = SelectedPage;
      options.SearchMode = FindPageOptions.Mode.CertainPage;
    }

    public Page SelectedPage
    {
      get
      {
        // Returns null when nothing is selected, for example when Pages was empty.
        return (Page)m_pageListBox.SelectedItem;
      }
    }

    private void m_pageListBox_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      int index = m_pageListBox.IndexFromPoint(e.Location);

      // Only a double-click on an item confirms the dialog; a double-click on empty list space
      // does nothing.
      if (index != ListBox.NoMatches)
      {
        m_okButton.PerformClick();
      }
    }

    private void FindPageDialog_Load(object sender, EventArgs e)
    {
      UpdatePageList();
    }
  }
}
