/*
 * Holds a paged text document in memory and keeps a reading cursor over it, stored as a page
 * number, an offset within that page and the length of a highlighted block. Pages are kept in
 * order, and a whole-document position is the sum of the lengths of the pages before it plus the
 * offset, so page, bookmark and heading lookups all go through that running total. Edits to pages
 * and bookmarks set the unsaved flag and raise change events for subscribed views. Handlers, the
 * file path and the file flags are left out of binary serialization, so Open sets them again after
 * reading. One static current document is swapped through CurrentDocument, which raises events
 * before and after the swap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

using BelsaVan.Tools;

namespace BelsaVan.Model
{
    /// <summary>
    /// 表示文档模型
    /// </summary>
    [Serializable]
    public class Document
    {
        /// <summary>
        /// EventHandler for PageNumberChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler pageNumberChanged;

        /// <summary>
        /// EventHandler for PageCountChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler pageCountChanged;

        /// <summary>
        /// EventHandler for FilePathChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler filePathChanged;

        /// <summary>
        /// EventHandler for PositionChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler positionChanged;

        /// <summary>
        /// EventHandler for TextChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler textChanged;

        /// <summary>
        /// EventHandler for TextAppended event;
        /// </summary>
        [NonSerialized]
        private EventHandler<TextAppendedEventArgs> textAppended;

        /// <summary>
        /// EventHandler for PageAppended event;
        /// </summary>
        [NonSerialized]
        private EventHandler<PageAppendedEventArgs> pageAppended;

        /// <summary>
        /// EventHandler for BookmarkCountChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler bookmarkCountChanged;

        /// <summary>
        /// EventHandler for BookmarkAdded event
        /// </summary>
        [NonSerialized]
        private EventHandler<BookmarkAddedEventArgs> bookmarkAdded;

        /// <summary>
        /// EventHandler for BookmarkDeleted event
        /// </summary>
        [NonSerialized]
        private EventHandler<BookmarkDeletedEventArgs> bookmarkDeleted;

        /// <summary>
        /// EventHandler for HeadingCountChanged event
        /// </summary>
        [NonSerialized]
        private EventHandler headingCountChanged;

        /// <summary>
        /// 文档路径
        /// </summary>
        [NonSerialized]
        private string m_filePath;

        /// <summary>
        /// 文档位置
        /// </summary>
        private int m_position;

        /// <summary>
        /// 定位模式阅读方式下定位点的长度
        /// </summary>
        private int m_blockLength;

        /// <summary>
        /// 当前定位的页码
        /// </summary>
        private int m_pageNumber;

        /// <summary>
        /// 存储所有页的列表
        /// </summary>
        private List<Page> m_pageList;

        /// <summary>
        /// 文档是否存储在文件中
        /// </summary>
        [NonSerialized]
        private bool m_hasFile;

        /// <summary>
        /// 文档是否有尚未保存的改变
        /// </summary>
        [NonSerialized]
        private bool m_hasUnsavedChanges;

        /// <summary>
        /// 当前文档
        /// </summary>
        private static Document s_currentDocument;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath">文档路径</param>
        protected Document(string filePath)
        {
            // The constructor is protected, so callers get instances from Create or Open; a new
            // document starts on page 1 at offset 0 with no block, and is not yet tied to a file
            // even though it has a path.
            m_pageList = new List<Page>();

            m_filePath = filePath;
            m_pageNumber = 1;
            m_position = 0;
            m_blockLength = 0;
            m_hasFile = false;
            m_hasUnsavedChanges = false;
        }

        /// <summary>
        /// 使用缺省路径创建新文档
        /// </summary>
        /// <returns>新文档对象</returns>
        public static Document Create()
        {
            // The default path is built by DefaultFilePath, so each call creates a document aimed
            // at the same file in the user's personal folder.
            return new Document(Document.DefaultFilePath);
        }

        /// <summary>
        /// 使用制定路径创建新文档
        /// </summary>
        /// <param name="filePath">文档路径</param>
        /// <returns>新文档对象</returns>
        public static Document Create(string filePath)
        {
            return new Document(filePath);
        }

        /// <summary>
        /// 保存文档
        /// </summary>
        public void Save()
        {
            // FileMode.Create replaces any existing file at the path, so saving overwrites the
            // previous contents rather than appending.
            FileStream fileStream = new FileStream(m_filePath, FileMode.Create);
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Only the fields without NonSerialized are written: the position, block length,
                // page number and page list, plus whatever the pages hold; handlers, path and
                // flags stay out of the file.
                binaryFormatter.Serialize(fileStream, this);
            }
            finally
            {
                fileStream.Close();
            }

            // The flags are set only after Serialize returns; if it throws, the stream is still
            // closed by the finally block but the document keeps its unsaved state.
            m_hasFile = true;
            m_hasUnsavedChanges = false;
        }

        /// <summary>
        /// 打开指定路径文件作为新文档
        /// </summary>
        /// <param name="filePath">文档路径</param>
        /// <returns>文档对象</returns>
        public static Document Open(string filePath)
        {
            // FileMode.Open throws if the file does not exist, before any document object is made.
            FileStream fileStream = new FileStream(filePath, FileMode.Open);
            Document newDocument;
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The binder is asked to resolve every type named in the stream, so a file naming
                // a type it rejects stops deserialization with a SerializationException.
                binaryFormatter.Binder = new DocumentBinder();
                newDocument = (Document)binaryFormatter.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();
            }
            // These fields were not stored, so after Deserialize they hold default values and must
            // be set here.
            newDocument.m_hasFile = true;
            // Going through the property raises FilePathChanged, but the handler fields are
            // NonSerialized, so a freshly read document has no subscribers yet.
            newDocument.FilePath = filePath;        // 确保路径信息同步
            newDocument.m_hasUnsavedChanges = false;

            return newDocument;
        }

        /// <summary>
        /// Lets a document file name only the program's own types, lists and arrays of them and
        /// strings; any other type stops the reading before an object of it is made.
        /// </summary>
        private sealed class DocumentBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the named type, then peels off array and List&lt;&gt; wrappers until the
            /// element type is reached; for example List&lt;Page[]&gt; is checked as Page[] and
            /// then as Page.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the name cannot be resolved, and a null type is
                // rejected by the check below.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                // The original type is kept for the return value while checkedType is unwrapped,
                // so a permitted List<Page> is returned as List<Page>, not as Page.
                Type checkedType = type;
                while (checkedType != null && (checkedType.IsArray || (checkedType.IsGenericType
                    && checkedType.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    // Arrays give their element type and List<T> gives T; other generic types such
                    // as dictionaries are not unwrapped and fail the assembly check.
                    checkedType = checkedType.IsArray ? checkedType.GetElementType() : checkedType.GetGenericArguments()[0];
                }
                // The innermost type must be declared in the same assembly as Document, or be
                // string; everything else is refused.
                if (checkedType == null || (checkedType.Assembly != typeof(Document).Assembly && checkedType != typeof(string)))
                {
                    throw new SerializationException("A document file may not hold the type " + typeName + ".");
                }
                return type;
            }
        }

        /// <summary>
        /// 关闭当前文档
        /// </summary>
        public void Close()
        {
        }

        #endregion

        #region CRUD of page

        /// <summary>
        /// 在本文档对象中添加页
        /// </summary>
        /// <param name="page">要添加的页</param>
        public void AddPage(Page page)
        {
            // The page is added before its position is computed, because GetPagePosition finds the
            // page with IndexOf and sums only the pages before it.
            m_pageList.Add(page);
            m_hasUnsavedChanges = true;

            // Page count is raised first, then text appended with the page's start and length,
            // then page appended, then heading count when the new page carries headings.
            OnPageCountChanged();

            // 维护文本变化事件
            OnTextAppended(GetPagePosition(page), page.Length);

            // 维护页添加事件
            OnPageAppended(page);

            // 维护标题变化事件
            if (page.HeadingCount > 0)
            {
                OnHeadingCountChanged();
            }
        }

        /// <summary>
        /// Exchanges two pages by their 1-based numbers; if the reader is on one of them, the page
        /// number follows that page, so the same text stays under the cursor.
        /// </summary>
        public void SwapPages(int firstPageNumber, int secondPageNumber)
        {
            // 交换
            Page tempPage = m_pageList[firstPageNumber - 1];
            // Both numbers are turned into list indexes by subtracting one; a number outside
            // 1..PageCount throws from the list indexer.
            m_pageList[firstPageNumber - 1] = m_pageList[secondPageNumber - 1];
            m_pageList[secondPageNumber - 1] = tempPage;

            // 维护文本变化事件
            OnTextChanged();

            // 必要时修正页码
            if (m_pageNumber == firstPageNumber)
            {
                // Example: reading page 2 while swapping pages 2 and 5 moves the reader to page 5,
                // and the in-page offset is kept.
                m_pageNumber = secondPageNumber;
                OnPositionChanged();
                OnPageNumberChanged();
            }
            else if (m_pageNumber == secondPageNumber)
            {
                m_pageNumber = firstPageNumber;
                OnPositionChanged();
                OnPageNumberChanged();
            }

            m_hasUnsavedChanges = true;
        }

        /// <summary>
        /// 删除本文档对象中指定编号的页
        /// </summary>
        /// <param name="pageNumber">页编号</param>
        public void RemovePage(int pageNumber)
        {
            // 注意，页码从1开始，但数组下标从0开始！
            int index = pageNumber - 1;

            // The removed page is kept so its bookmark and heading counts can be checked after it
            // leaves the list.
            Page deletedPage = m_pageList[index];
            bool pnChanged = false; // 页码是否改变

            // Removal shifts every later page down by one index, which is why the reading page
            // number is adjusted next.
            m_pageList.RemoveAt(index);

            // Example: reading page 5 and removing page 3 moves the reader to page 4, the same
            // text it was on; the offset is left unchanged.
            if (pageNumber < m_pageNumber)
            {
                // 当删除的页在阅读位置之前
                // 仅需将m_pageNumber自减
                m_pageNumber--;

                pnChanged = true;
            }
            else if (pageNumber == m_pageNumber)
            {
                // 当删除的页正在阅读时，将阅读位置置为0
                m_position = 0;
                m_blockLength = 0;

                // 若当前阅读页为最后页，这将页码置为新的最后页
                if (m_pageNumber > m_pageList.Count && m_pageList.Count > 0)
                {
                    // Example: three pages, reading page 3, removing page 3 leaves two pages, so
                    // the reader moves to page 2 at offset 0; when the list becomes empty the page
                    // number is left as it was.
                    m_pageNumber = m_pageList.Count;
                }

                pnChanged = true;
            }

            // 其他情况：
            // 阅读页码在删除页之后，当前阅读位置无需调整

            // 更新文档状态
            m_hasUnsavedChanges = true;

            // 维护页数量改变事件
            OnPageCountChanged();

            // 维护文本改变事件
            OnTextChanged();

            // 维护页码改变和阅读位置改变事件
            if (pnChanged)
            {
                // Position and page number events fire only when the reading page moved; removing
                // a later page changes neither.
                OnPositionChanged();
                OnPageNumberChanged();
            }

            // 维护收藏数量改变
            if (deletedPage.BookmarkCount > 0)
            {
                OnBookmarkCountChanged();
            }

            // 维护标题数量改变
            if (deletedPage.HeadingCount > 0)
            {
                OnHeadingCountChanged();
            }
        }

        /// <summary>
        /// 反转页顺序
        /// </summary>
        public void ReversePages()
        {
            // 交换
            m_pageList.Reverse();
            // Page numbers start at 1, an empty document's too.
            m_pageNumber = Math.Max(1, m_pageList.Count - m_pageNumber + 1);

            // 更新文档状态
            m_hasUnsavedChanges = true;

            // 维护文本改变和页码改变事件
            OnTextChanged();
            // Events are raised only after both the list and the page number are updated; example,
            // with 5 pages reading page 2 becomes page 4 (5 - 2 + 1), and the in-page offset is
            // kept.
            OnPageNumberChanged();
            OnPositionChanged();
        }

        #endregion

        /// <summary>
        /// 获取文档全部收藏
        /// </summary>
        public IList<Bookmark> Bookmarks
        {
            // Builds a new list on every call from the bookmarks of each page, so callers may
            // change the returned list without touching the pages.
            get
            {
                // 聚合所有页收藏
                List<Bookmark> bookmarkList = new List<Bookmark>();
                foreach (Page page in m_pageList)
                {
                    for (int i = 0; i < page.BookmarkCount; i++)
                    {
                        bookmarkList.Add(page.GetBookmark(i));
                    }
                }
                // Sorted by text position through the TextUnit comparer, so bookmarks from all
                // pages come back in document order; FindPosition and DeleteAllBookmarks depend on
                // this list.
                bookmarkList.Sort(TextUnit.GetTextPositionComparer());
                return bookmarkList;
            }
        }

        /// <summary>
        /// 获取文档全部章节
        /// </summary>
        public IList<Heading> Headings
        {
            // Gathers headings page by page in page order, within each page in the page's own
            // index order; unlike Bookmarks no sort is applied.
            get
            {
                // 聚合所有页章节
                List<Heading> headingList = new List<Heading>();
                foreach (Page page in m_pageList)
                {
                    for (int i = 0; i < page.HeadingCount; i++)
                    {
                        headingList.Add(page.GetHeading(i));
                    }
                }
                return headingList;
            }
        }

        /// <summary>
        /// Sums the per-page counts on each call, so the value always reflects the current page
        /// list without a stored total.
        /// </summary>
        public int HeadingCount
        {
            get
            {
                int count = 0;
                foreach (Page page in m_pageList)
                {
                    count += page.HeadingCount;
                }
                return count;
            }
        }

        public int BookmarkCount
        {
            get 
            {
                int count = 0;
                foreach (Page page in m_pageList)
                {
                    count += page.BookmarkCount;
                }
                return count;
            }
        }

        /// <summary>
        /// The target page is chosen from bookmark.Page.PageNumber, so the bookmark's page must
        /// still be in this document; a page number outside 1..PageCount throws from the indexer.
        /// </summary>
        public void AddBookmark(Bookmark bookmark)
        {
            // 添加收藏
            m_pageList[bookmark.Page.PageNumber - 1].AddBookmark(bookmark);
            m_hasUnsavedChanges = true;

            OnBookmarkAdded(bookmark);
        }

        /// <summary>
        /// Places a new bookmark with the given name at the current cursor position.
        /// </summary>
        public void AddBookmark(string bookmarkName)
        {
            // The cursor is converted to its whole-document position, so the bookmark records
            // where the reader is at this moment.
            Bookmark newBookmark = new Bookmark(this, (int)Cursor, bookmarkName);
            AddBookmark(newBookmark);
        }

        /// <summary>
        /// Like AddBookmark, the page is found through the bookmark's own page number, then
        /// BookmarkDeleted is raised with the removed bookmark.
        /// </summary>
        public void DeleteBookmark(Bookmark bookmark)
        {
            // 删除收藏
            m_pageList[bookmark.Page.PageNumber - 1].RemoveBookmark(bookmark);
            m_hasUnsavedChanges = true;

            OnBookmarkDeleted(bookmark);
        }

        public void DeleteAllBookmarks()
        {
            // Bookmarks returns a separate list, so removing each bookmark from its page does not
            // disturb this loop; one BookmarkDeleted event fires per bookmark.
            IList<Bookmark> bookmarks = Bookmarks;
            foreach(Bookmark bookmark in bookmarks)
            {
                DeleteBookmark(bookmark);
            }
            m_hasUnsavedChanges = true;
        }

        /// <summary>
        /// Returns the first bookmark in document order whose name matches, ignoring case under the
        /// current culture, or null when none matches.
        /// </summary>
        public Bookmark GetBookmark(string bookmarkName)
        {
            foreach (Bookmark bookmark in Bookmarks)
            {
                if (0 == string.Compare(bookmarkName, bookmark.Name, 
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    return bookmark;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the internal list itself, so adding or removing through it bypasses the unsaved
        /// flag and every change event raised by AddPage and RemovePage.
        /// </summary>
        public IList<Page> Pages
        {
            get { return m_pageList; }
        }

        /// <summary>
        /// 寻找指定文本位置
        /// </summary>
        /// <param name="options">查找文本选项</param>
        /// <returns>文本位置</returns>
        public TextUnit FindPosition(FindTextOptions options)
        {
            // Document类决定了查找范围
            string documentText = this.Text;
            // The search starts from the cursor's whole-document position and works on the full
            // text built by Text.
            int currentPosition = (int)this.Cursor;

            // The direction decides which side of the cursor is searched first and which side is
            // searched on wrap-around.
            bool searchForward = options.SearchDirection == FindTextOptions.Direction.Forward;  // 若向前搜索则为真
            int findPosition;

            if (searchForward)
            {
                // 当前查找位置在最后，直接执行回绕搜索

                if (currentPosition >= documentText.Length - 1)
                {
                    // At or past the last character there is nothing after the cursor, so the
                    // first pass is skipped and the wrap-around search runs at once.
                    findPosition = -1;
                }
                else
                {
                    // 向前搜索，查找范围：currentPosition + 1 至 <文档尾>
                    findPosition = StringHelper.SearchText(documentText, options.TextToFind,
                        currentPosition + 1, documentText.Length - 1,
                        searchForward, options.MatchCase, options.MatchWholeWordOnly);
                }

                // 如果未找到，回绕搜索，查找范围：<文档头> 至 当前位置
                if (findPosition < 0)
                {
                    // The wrap range ends at cursor plus the search text's length, capped at the
                    // text length, so a match that starts before or at the cursor can still fit;
                    // example, text of length 50, cursor 10, text "abc" gives the range 0 to 12.
                    findPosition = StringHelper.SearchText(documentText, options.TextToFind,
                        0, Math.Min(currentPosition + options.TextToFind.Length, documentText.Length) - 1,
                        searchForward, options.MatchCase, options.MatchWholeWordOnly);
                }

                // 返回信息
                return new RegularTextUnit(this, findPosition, options.TextToFind.Length);
            }
            else
            {
                // 当前查找位置在开头，直接执行回绕搜索
                if (currentPosition <= 0)
                {
                    // At position 0 there is nothing before the cursor, so the backward pass is
                    // skipped and the search wraps straight to the end section.
                    findPosition = -1;
                }
                else
                {
                    // 向后搜索，查找范围：<文档头> 至 currentPosition - 1
                    findPosition = StringHelper.SearchText(documentText, options.TextToFind,
                        0, currentPosition - 1,
                        searchForward, options.MatchCase, options.MatchWholeWordOnly);
                }

                // 如果未找到，回绕搜索，查找范围：当前位置 至 <文档尾>
                if (findPosition < 0)
                {
                    // The wrap-around pass covers the cursor position up to the last character, so
                    // a match starting at the cursor itself is found only here.
                    findPosition = StringHelper.SearchText(documentText, options.TextToFind,
                        currentPosition, documentText.Length - 1,
                        searchForward, options.MatchCase, options.MatchWholeWordOnly);
                }

                // 返回信息
                return new RegularTextUnit(this, findPosition, options.TextToFind.Length);
            }
        }

        /// <summary>
        /// 寻找指定收藏位置
        /// </summary>
        /// <param name="options">查找收藏选项</param>
        /// <returns>收藏位置</returns>
        public TextUnit FindPosition(FindBookmarkOptions options)
        {
            // Document类决定了查找范围
            int currentPosition = (int)this.Cursor;

            // 收藏已按照位置由小至大排列
            List<Bookmark> bookmarks = new List<Bookmark>(Bookmarks);

            // The bookmarks come from Bookmarks, already sorted by position, which the next and
            // previous scans rely on.
            switch (options.SearchMode)
            {
                case FindBookmarkOptions.Mode.CertainBookmark:
                    // “跳转到指定收藏”模式
                    if (options.BookmarkToFind != null)
                    {
                        // The requested bookmark is returned as is, without checking that it
                        // belongs to this document.
                        return options.BookmarkToFind;
                    }
                    else
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }

                case FindBookmarkOptions.Mode.NextBookmark:
                    // “跳转到后一个收藏”模式

                    foreach (Bookmark bookmark in bookmarks)
                    {
                        // The first bookmark strictly after the cursor wins; a bookmark exactly at
                        // the cursor is passed over so repeated calls move on.
                        if (bookmark.Position > currentPosition)
                        {
                            return bookmark;
                        }
                    }

                    // 可能是未找到，也可能是位置值相同，总之返回第一个收藏
                    // 如果一样没找到
                    if (BookmarkCount == 0)
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }
                    // Nothing lies after the cursor, so the search wraps to the first bookmark;
                    // example, bookmarks at 10 and 40 with the cursor at 50 return the one at 10.
                    return bookmarks[0];

                case FindBookmarkOptions.Mode.PreviousBookmark:
                    // “跳转到前一个收藏”模式，从后向前查找

                    for (int i = bookmarks.Count - 1; i >= 0; i--)
                    {
                        Bookmark bookmark = bookmarks[i];
                        // Scanning from the end finds the nearest bookmark strictly before the
                        // cursor.
                        if (bookmark.Position < currentPosition)
                        {
                            return bookmark;
                        }
                    }

                    // 可能是未找到，也可能是位置值相同，总之返回最后一个收藏
                    // 如果一样没找到
                    if (BookmarkCount == 0)
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }
                    // Nothing lies before the cursor, so the search wraps to the last bookmark in
                    // document order.
                    return bookmarks[bookmarks.Count - 1];
                // An unknown mode yields the invalid text unit rather than throwing.
                default:
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }
            }
        }

        /// <summary>
        /// 寻找指定章节位置
        /// </summary>
        /// <param name="options">查找章节选项</param>
        /// <returns>章节位置</returns>
        public TextUnit FindPosition(FindHeadingOptions options)
        {
            // Document类决定了查找范围
            int currentPosition = (int)this.Cursor;

            // 章节已按照位置由小至大排列
            List<Heading> headings = new List<Heading>(Headings);

            // Same pattern as the bookmark search, but over the list from Headings, which is not
            // sorted here.
            switch (options.SearchMode)
            {
                case FindHeadingOptions.Mode.CertainHeading:
                    // “跳转到指定章节”模式
                    if (options.HeadingToFind != null)
                    {
                        return options.HeadingToFind;
                    }
                    else
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }

                // The first heading in list order whose position is past the cursor wins; if none
                // is, the first heading is returned, and an empty list gives the invalid unit.
                case FindHeadingOptions.Mode.NextHeading:
                    // “跳转到后一个章节”模式

                    // 如果找到
                    foreach (Heading heading in headings)
                    {
                        if (heading.Position > currentPosition)
                        {
                            return heading;
                        }
                    }

                    // 可能是未找到，也可能是位置值相同，总之返回第一个章节
                    // 如果一样没找到
                    if (headings.Count == 0)
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }
                    return headings[0];

                case FindHeadingOptions.Mode.PreviousHeading:
                    // “跳转到前一个章节”模式
                    // 先将结果列表反转

                    headings.Reverse();

                    // 如果找到
                    foreach (Heading heading in headings)
                    {
                        // The list was reversed just above, so this finds the last heading in
                        // original order that starts before the cursor.
                        if (heading.Position < currentPosition)
                        {
                            return heading;
                        }
                    }

                    // 可能是未找到，也可能是位置值相同，总之返回反转列表的第一个（原列表最后一个）章节
                    // 如果一样没找到
                    if (headings.Count == 0)
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }
                    // After the reversal, index 0 is the last heading of the original list.
                    return headings[0];
                default:
                    {
                        // An unknown mode yields a unit at position 0 with length 0, not the
                        // invalid unit used by the bookmark search.
                        return new RegularTextUnit(this, 0, 0);
                    }
            }
        }

        /// <summary>
        /// 寻找指定页位置
        /// </summary>
        /// <param name="options">查找页选项</param>
        /// <returns>页位置</returns>
        public TextUnit FindPosition(FindPageOptions options)
        {
            // PageNumber从1开始计数，索引从0开始
            int currentIndex = this.PageNumber - 1;

            // The page search works from the current page number, not from the cursor's
            // whole-document position.
            switch (options.SearchMode)
            {
                case FindPageOptions.Mode.CertainPage:
                    // “跳转到指定页”模式
                    if (options.PageToFind != null)
                    {
                        return options.PageToFind;
                    }
                    else
                    {
                        return RegularTextUnit.InvalidTextUnit;
                    }

                case FindPageOptions.Mode.NextPage:
                    // “跳转到下一页”模式

                    // 如果已经是最后一页
                    if (currentIndex + 1 >= this.PageCount)
                    {
                        // On the last page the next page wraps to the first one.
                        return m_pageList[0];
                    }

                    return m_pageList[currentIndex + 1];

                case FindPageOptions.Mode.PreviousPage:
                    // “跳转到上一页”模式

                    // 如果已经是第一页
                    if (currentIndex == 0)
                    {
                        // On the first page the previous page wraps to the last one.
                        return m_pageList[PageCount - 1];
                    }

                    return m_pageList[currentIndex - 1];

                default:
                    {
                        // An unknown mode yields a unit at position 0 with length 0.
                        return new RegularTextUnit(this, 0, 0);
                    }
            }
        }

        /// <summary>
        /// 获取页码
        /// </summary>
        /// <param name="page">页</param>
        /// <returns>页码</returns>
        public int GetPageNumber(Page page)
        {
            // IndexOf returns -1 for a page not in the list, so such a page gets number 0.
            return m_pageList.IndexOf(page) + 1;
        }

        /// <summary>
        /// 获取页在本类代表的文档中开始的位置
        /// </summary>
        /// <param name="page">页</param>
        /// <returns>页开始位置</returns>
        public int GetPagePosition(Page page)
        {
            // 获取索引
            int index = m_pageList.IndexOf(page);
            // Example: page lengths 100, 150 and 80 put the third page at 250; a page not in the
            // list has index -1, the loop does not run and 0 is returned.
            int pos = 0;

            // 逐页累加
            for (int i = 0; i < index; i++)
            {
                // The cost grows with the number of earlier pages, and Cursor calls this on every
                // read.
                pos += m_pageList[i].Length;
            }

            return pos;
        }

        public Page GetPageFromPosition(int position)
        {
            // The pages are copied into a TextUnit list because GetLastTextUnitFromPosition takes
            // IList<TextUnit>, and a List<Page> cannot be passed as one.
            List<TextUnit> newPageList = new List<TextUnit>(m_pageList.Count);
            foreach (Page page in m_pageList)
            {
                newPageList.Add(page);
            }

            // Returns the last page starting at or before the position, or the first page if the
            // position lies before all of them; an empty document gives null.
            return (Page)GetLastTextUnitFromPosition(position, newPageList);
        }

        public Page GetPageFromPosition()
        {
            // Uses the cursor's whole-document position.
            return GetPageFromPosition((int)Cursor);
        }

        public Heading GetLastHeadingFromPosition(int position)
        {
            // 转换类型
            IList<Heading> headings = Headings;
            // Headings are copied into a TextUnit list for the shared search, which sorts them by
            // position itself.
            List<TextUnit> textUnits = new List<TextUnit>(headings.Count);
            foreach (Heading heading in headings)
            {
                textUnits.Add(heading);
            }

            // Returns null when the document has no headings.
            return (Heading)GetLastTextUnitFromPosition(position, textUnits);
        }

        public Heading GetLastHeadingFromPosition()
        {
            return GetLastHeadingFromPosition((int)Cursor);
        }

        public Bookmark GetLastBookmarkFromPosition(int position)
        {
            // 转换类型
            IList<Bookmark> bookmarks = Bookmarks;
            // Bookmarks are copied into a TextUnit list for the shared search.
            List<TextUnit> textUnits = new List<TextUnit>(bookmarks.Count);
            foreach (Bookmark bookmark in bookmarks)
            {
                textUnits.Add(bookmark);
            }

            return (Bookmark)GetLastTextUnitFromPosition(position, textUnits);
        }

        public Bookmark GetLastBookmarkFromPosition()
        {
            return GetLastBookmarkFromPosition((int)Cursor);
        }

        /// <summary>
        /// Sorts a copy of the units by position and returns the last one that starts at or before
        /// the position; example, units at 0, 40 and 90 with position 60 return the one at 40.
        /// </summary>
        public TextUnit GetLastTextUnitFromPosition(int position, IList<TextUnit> textUnits)
        {
            // 如果没有任何单元，无法完成查找，直接返回
            if (textUnits.Count == 0)
            {
                // An empty input has no unit to return, so callers get null and must check for it.
                return null;
            }

            // 否则复制索引
            List<TextUnit> newTextUnits = new List<TextUnit>(textUnits);

            // 按照位置排序
            newTextUnits.Sort(TextUnit.GetTextPositionComparer());

            // 查找从position倒推，第一个开始位置小于等于position的单元
            for (int i = newTextUnits.Count - 1; i >= 0; i--)
            {
                // The scan runs from the highest start down, so the first hit is the closest unit
                // at or before the position.
                if (newTextUnits[i].Position <= position)
                {
                    return newTextUnits[i];
                }
            }

            // 如果一样没找到，返回第一个单元
            return newTextUnits[0];
        }

        #region 修改事件

        /// <summary>
        /// 当前文档被替换
        /// </summary>
        public static event EventHandler CurrentDocumentReplacing
        {
            // Synchronized on a static accessor locks on the type, so adding and removing handlers
            // for the static events is serialized across threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                s_CurrentDocumentReplacing += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                s_CurrentDocumentReplacing -= value;
            }
        }

        /// <summary>
        /// 事件
        /// </summary>
        private static EventHandler s_CurrentDocumentReplacing;

        /// <summary>
        /// 当前文档已经被替换
        /// </summary>
        public static event EventHandler CurrentDocumentReplaced
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                s_CurrentDocumentReplaced += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                s_CurrentDocumentReplaced -= value;
            }
        }

        /// <summary>
        /// 事件
        /// </summary>
        private static EventHandler s_CurrentDocumentReplaced;

        /// <summary>
        /// 当前所阅读的页码发生变化
        /// </summary>
        public event EventHandler PageNumberChanged
        {
            // Instance event accessors only combine delegates into the NonSerialized fields, so
            // subscriptions are lost when a document is saved and opened again.
            add
            {
                pageNumberChanged += value;
            }
            remove
            {
                pageNumberChanged -= value;
            }
        }

        /// <summary>
        /// 当前文档的页总数发生变化
        /// </summary>
        public event EventHandler PageCountChanged
        {
            add
            {
                pageCountChanged += value;
            }
            remove
            {
                pageCountChanged -= value;
            }
        }

        /// <summary>
        /// 文档文件路径发生变化
        /// </summary>
        public event EventHandler FilePathChanged
        {
            add
            {
                filePathChanged += value;
            }
            remove
            {
                filePathChanged -= value;
            }
        }

        /// <summary>
        /// 当前文档的阅读位置发生变化
        /// </summary>
        public event EventHandler PositionChanged
        {
            add
            {
                positionChanged += value;
            }
            remove
            {
                positionChanged -= value;
            }
        }

        /// <summary>
        /// 当前文档的文本内容改变
        /// 包括页的删除，页的交换，页的反转
        /// 注意，本事件无事件数据
        /// </summary>
        public event EventHandler TextChanged
        {
            add
            {
                textChanged += value;
            }
            remove
            {
                textChanged -= value;
            }
        }

        /// <summary>
        /// 当前文档的文本内容在尾部追加了文本
        /// 包括文本追加，页的追加
        /// </summary>
        public event EventHandler<TextAppendedEventArgs> TextAppended
        {
            add
            {
                textAppended += value;
            }
            remove
            {
                textAppended -= value;
            }
        }

        /// <summary>
        /// 当前文档在尾部追加了新页
        /// 用于增量加载页面，注意维护自身更新
        /// </summary>
        public event EventHandler<PageAppendedEventArgs> PageAppended
        {
            add
            {
                pageAppended += value;
            }
            remove
            {
                pageAppended -= value;
            }
        }

        /// <summary>
        /// 当前文档的收藏数量改变
        /// </summary>
        public event EventHandler BookmarkCountChanged
        {
            add
            {
                bookmarkCountChanged += value;
            }
            remove
            {
                bookmarkCountChanged -= value;
            }
        }

        /// <summary>
        /// 当前文档中增加了收藏
        /// </summary>
        public event EventHandler<BookmarkAddedEventArgs> BookmarkAdded
        {
            add
            {
                bookmarkAdded += value;
            }
            remove
            {
                bookmarkAdded -= value;
            }
        }

        /// <summary>
        /// 当前文档中删除了收藏
        /// </summary>
        public event EventHandler<BookmarkDeletedEventArgs> BookmarkDeleted
        {
            add
            {
                bookmarkDeleted += value;
            }
            remove
            {
                bookmarkDeleted -= value;
            }
        }

        /// <summary>
        /// 当前文档中的标题数量改变
        /// </summary>
        public event EventHandler HeadingCountChanged
        {
            add
            {
                headingCountChanged += value;
            }
            remove
            {
                headingCountChanged -= value;
            }
        }

        /// <summary>
        /// 触发当前文档被替换事件
        /// </summary>
        private static void OnCurrentDocumentReplacing()
        {
            // The sender is s_currentDocument, which at this point is still the document being
            // replaced.
            if (s_CurrentDocumentReplacing != null)
            {
                s_CurrentDocumentReplacing(s_currentDocument, new EventArgs());
            }
        }

        /// <summary>
        /// 触发当前文档已被替换事件
        /// </summary>
        private static void OnCurrentDocumentReplaced()
        {
            // The sender is the newly set document, because the setter assigns it before raising
            // this event.
            if (s_CurrentDocumentReplaced != null)
            {
                s_CurrentDocumentReplaced(s_currentDocument, new EventArgs());
            }
        }

        /// <summary>
        /// 触发页码变化事件
        /// </summary>
        protected void OnPageNumberChanged()
        {
            // Each raise method checks for handlers first, since invoking a null delegate throws.
            if (pageNumberChanged != null)
            {
                pageNumberChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发文档页数变化事件
        /// </summary>
        protected void OnPageCountChanged()
        {
            if (pageCountChanged != null)
            {
                pageCountChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发文件路径变化事件
        /// </summary>
        protected void OnFilePathChanged()
        {
            // 文件路径发生变化
            if (filePathChanged != null)
            {
                filePathChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发阅读位置变化事件
        /// </summary>
        protected void OnPositionChanged()
        {
            if (positionChanged != null)
            {
                positionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发文本变化事件
        /// </summary>
        protected void OnTextChanged()
        {
            if (textChanged != null)
            {
                textChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发文本追加事件
        /// </summary>
        /// <param name="start">文本开始位置</param>
        /// <param name="length">文本长度</param>
        protected void OnTextAppended(int start, int length)
        {
            if (textAppended != null)
            {
                // The arguments carry the whole-document start and length of the appended text.
                textAppended(this, new TextAppendedEventArgs(start, length));
            }
        }

        /// <summary>
        /// 触发页追加事件
        /// </summary>
        public void OnPageAppended(Page newPage)
        {
            if (pageAppended != null)
            {
                pageAppended(this, new PageAppendedEventArgs(newPage));
            }
        }

        /// <summary>
        /// 触发收藏数量变化事件
        /// </summary>
        public void OnBookmarkCountChanged()
        {
            if (bookmarkCountChanged != null)
            {
                bookmarkCountChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发收藏添加事件
        /// </summary>
        public void OnBookmarkAdded(Bookmark newBookmark)
        {
            if (bookmarkAdded != null)
            {
                bookmarkAdded(this, new BookmarkAddedEventArgs(newBookmark));
            }
        }

        /// <summary>
        /// 触发收藏删除事件
        /// </summary>
        public void OnBookmarkDeleted(Bookmark deletedBookmark)
        {
            if (bookmarkDeleted != null)
            {
                bookmarkDeleted(this, new BookmarkDeletedEventArgs(deletedBookmark));
            }
        }

        /// <summary>
        /// 触发标题数量变化事件
        /// </summary>
        public void OnHeadingCountChanged()
        {
            if (headingCountChanged != null)
            {
                headingCountChanged(this, new EventArgs());
            }
        }
        #endregion

        #region 公共属性

        /// <summary>
        /// 获取文档文本
        /// </summary>
        public string Text
        {
            get
            {
                // A single page's text is returned directly, skipping the StringBuilder copy.
                if (m_pageList.Count == 1)
                {
                    // 优化：如果仅有一页，直接返回页文本
                    return m_pageList[0].Text;
                }
                else
                {
                    // 否则按照惯有方式处理，返回全文
                    StringBuilder docText = new StringBuilder();
                    // Pages are joined with nothing in between, so whole-document positions match
                    // the running sum of page lengths; no pages gives an empty result.
                    foreach (Page page in m_pageList)
                    {
                        docText.Append(page.Text);
                    }
                    return docText.ToString();
                }
            }
        }

        /// <summary>
        /// 将光标设置到单个字符处
        /// </summary>
        /// <param name="position">字符索引</param>
        public void SetCursor(int position)
        {
            // A zero-length unit marks a single point rather than a block.
            SetCursor(position, 0);
        }

        /// <summary>
        /// 将光标设置到指定位置处
        /// </summary>
        /// <param name="position">索引</param>
        /// <param name="length">长度</param>
        public void SetCursor(int position, int length)
        {
            // All cursor changes go through the Cursor setter, which splits the position into page
            // and offset and raises events.
            this.Cursor = new RegularTextUnit(this, position, length);
        }

        /// <summary>
        /// 获取当前文档的光标位置
        /// </summary>
        public TextUnit Cursor
        {
            // Builds a fresh unit on every read from the stored page number and offset, so the
            // returned unit does not follow later cursor changes.
            get
            {
                // An empty document reports position 0 with no block.
                if (m_pageList.Count == 0)
                {
                    return new RegularTextUnit(this, 0, 0);
                }
                else
                {
                    // 页位置＋页开始位置
                    return new RegularTextUnit(this,
                        GetPagePosition(m_pageList[m_pageNumber - 1]) + m_position,
                        m_blockLength);
                }
            }
            set
            {
                // With no pages there is nothing to place the cursor on, so the assignment is
                // ignored.
                if (IsEmpty)
                {
                    return;
                }

                // 备份当前值
                int oldPosition = m_position;
                // The old values are kept so the events below fire only for what actually changed.
                int oldPageNumber = m_pageNumber;
                int oldBlockLength = m_blockLength;

                // 确定目标页码
                int count = 0;
                // Counts the pages whose Position is at or before the target, treating each page's
                // Position as its start.
                for (; count < m_pageList.Count; count++)
                {
                    // The first page starting after the target ends the count, so count equals the
                    // 1-based number of the page containing the target.
                    if (m_pageList[count].Position > (int)value)
                    {
                        break;
                    }
                }
                // Example: pages starting at 0, 100 and 250 with a target of 120 stop the loop at
                // count 2, giving page 2.
                m_pageNumber = count;
                // The offset is the target minus that page's start; in the example above 120 - 100
                // gives 20.
                m_position = (int)value - m_pageList[m_pageNumber - 1].Position;
                m_blockLength = value.Length;

                // 维护事件
                if (m_pageNumber != oldPageNumber)
                {
                    // PageNumberChanged fires only when the page differs, while PositionChanged
                    // also fires for an offset or block change within the same page.
                    OnPageNumberChanged();
                }
                if (m_position != oldPosition || m_pageNumber != oldPageNumber
                    || m_blockLength != oldBlockLength)
                {
                    OnPositionChanged();
                }
            }
        }

        /// <summary>
        /// 获取文档是否具有存储文件
        /// </summary>
        public bool HasFile
        {
            get { return m_hasFile; }
        }

        /// <summary>
        /// 获取文档是否具有未保存的修改
        /// </summary>
        public bool HasUnsavedChanges
        {
            // Set by page and bookmark changes, cleared only by Save and Open.
            get { return m_hasUnsavedChanges; }
        }

        /// <summary>
        /// 获取内存文档是否为空
        /// </summary>
        public bool IsEmpty
        {
            // Cursor reads and writes both branch on this.
            get { return m_pageList.Count == 0; }
        }

        /// <summary>
        /// 获取文档所具有的页数量
        /// </summary>
        public int PageCount
        {
            get { return m_pageList.Count; }
        }

        /// <summary>
        /// 设置或获取当前正阅读的页
        /// 设置页码时将重置页内阅读位置
        /// </summary>
        public int PageNumber
        {
            get { return m_pageNumber; }
            set
            {
                // The value is stored without a range check; a number outside 1..PageCount makes
                // later Cursor reads throw from the list indexer.
                m_pageNumber = value;
                m_position = 0;
                m_blockLength = 0;
                // Both events fire on every set, even when the same page number is assigned again.
                OnPageNumberChanged();
                OnPositionChanged();
            }
        }

        /// <summary>
        /// 获取或设置文档文件路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                // Setting the path neither saves nor changes HasFile, so the document counts as
                // having a file only after Save or Open.
                m_filePath = value;
                OnFilePathChanged();
            }
        }

        /// <summary>
        /// 获取缺省文件路径
        /// </summary>
        public static string DefaultFilePath
        {
            get
            {
                // Joins the user's personal folder and the resource file name with the platform's
                // directory separator.
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    + System.IO.Path.DirectorySeparatorChar + Properties.Resources.DefaultFileName;
            }
        }

        /// <summary>
        /// 获取或设置当前文档
        /// </summary>
        public static Document CurrentDocument
        {
            get
            {
                return s_currentDocument;
            }
            set
            {
                // The replacing event fires only when there is a document to replace.
                if (s_currentDocument != null)
                {
                    OnCurrentDocumentReplacing();
                }

                // Assigning null clears the current document and raises no replaced event.
                s_currentDocument = value;

                // The replaced event fires only for a non-null new document.
                if (s_currentDocument != null)
                {
                    OnCurrentDocumentReplaced();
                }
            }
        }
        #endregion

        #region 事件参数类型

        /// <summary>
        /// TextAppended事件参数类型
        /// </summary>
        public class TextAppendedEventArgs : EventArgs
        {
            /// <summary>
            /// Whole-document start of the appended text.
            /// </summary>
            private int m_start;

            private int m_length;

            /// <summary>
            /// Properties are settable, so a handler can change the values other handlers see later
            /// in the same raise.
            /// </summary>
            public TextAppendedEventArgs(int start, int length)
            {
                Start = start;
                Length = length;
            }

            public int Start
            {
                get { return m_start; }
                set { m_start = value; }
            }

            public int Length
            {
                get { return m_length; }
                set { m_length = value; }
            }
        }

        /// <summary>
        /// PageAppended事件参数类型
        /// </summary>
        public class PageAppendedEventArgs : EventArgs
        {
            /// <summary>
            /// The page that was added at the end of the document.
            /// </summary>
            private Page m_newPage;

            public PageAppendedEventArgs(Page page)
            {
                NewPage = page;
            }

            public Page NewPage
            {
                get { return m_newPage; }
                set { m_newPage = value; }
            }
        }

        /// <summary>
        /// BookmarkAdded事件参数类型
        /// </summary>
        public class BookmarkAddedEventArgs : EventArgs
        {
            /// <summary>
            /// The bookmark that was added.
            /// </summary>
            private Bookmark m_newBookmark;

            public BookmarkAddedEventArgs(Bookmark newBookmark)
            {
                NewBookmark = newBookmark;
            }

            public Bookmark NewBookmark
            {
                get { return m_newBookmark; }
                set { m_newBookmark = value; }
            }
        }

        /// <summary>
        /// BookmarkDeleted事件参数类型
        /// </summary>
        public class BookmarkDeletedEventArgs : EventArgs
        {
            /// <summary>
            /// The bookmark that was removed; it no longer appears in its page.
            /// </summary>
            private Bookmark m_deletedBookmark;

            public BookmarkDeletedEventArgs(Bookmark deletedBookmark)
            {
                DeletedBookmark = deletedBookmark;
            }

            public Bookmark DeletedBookmark
            {
                get { return m_deletedBookmark; }
                set { m_deletedBookmark = value; }
            }
        }
        #endregion
    }
}
