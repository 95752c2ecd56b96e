using System.Xml;

namespace BelsaVan.Model
{
	//! simple class for creation of XHTML files
	internal class XhtmlWriter
	{
		public XhtmlWriter(string titleString)
		{
			// create the XML document and the XHTML outline
			xhtmlDocument = new XmlDocument();
			// No namespace or doctype is added, so elements carry no XHTML namespace.
			XmlElement html = xhtmlDocument.CreateElement("html");
			xhtmlDocument.AppendChild(html);
      XmlElement head = xhtmlDocument.CreateElement("head");
			html.AppendChild(head);
      XmlElement title = xhtmlDocument.CreateElement("title");
      // A text node escapes markup characters, so the title is shown literally.
      XmlText titleText = xhtmlDocument.CreateTextNode(titleString);
      title.AppendChild(titleText);
      head.AppendChild(title);
			// The body is kept so every Add method appends in call order after the head.
			body = xhtmlDocument.CreateElement("body");
			html.AppendChild(body);
		}

    //! Append a paragraph to the document
    /*!
     * \param text the text of the paragraph
     */
    public void AddP(string text)
    {
      XmlElement p = xhtmlDocument.CreateElement("p");
      p.AppendChild(xhtmlDocument.CreateTextNode(text));
			body.AppendChild(p);
    }

    //! Append a heading ("h1") to the document
    /*!
     * \param text the text of the heading
     */
    public void AddH1(string text)
    {
      XmlElement h1 = xhtmlDocument.CreateElement("h1");
      h1.AppendChild(xhtmlDocument.CreateTextNode(text));
      body.AppendChild(h1);
    }

    //! Append a link to the target in the document.
    /*!
     * \param text the text to display for the link
     * \param target the url of the image file
     *
     * This method appends an "<a href=" element with the given text that
     * refers the the given target(url).  Presumably "target" is a
     * relative URL to an image file located elsewhere.
     */
    public void AddLink(string text, string target)
    {
			XmlElement link = xhtmlDocument.CreateElement("a");
			link.AppendChild(xhtmlDocument.CreateTextNode(text));
			XmlAttribute attr = xhtmlDocument.CreateAttribute("href");
			attr.Value = target;
			link.Attributes.Append(attr);
			body.AppendChild(link);
    }

    //! Append a line break
    /*!
     * This method appends a "<br />" element to the document.
     */
    public void AddBr()
    {
			XmlElement br = xhtmlDocument.CreateElement("br");
			body.AppendChild(br);
    }

    //! Append plain text to the document.
    /*!
     * \param text the text to append to the content of the document
     */
    public void AddText(string text)
    {
			// Adjacent text nodes are not merged; without an AddBr or AddP they run together on
			// output.
			body.AppendChild(xhtmlDocument.CreateTextNode(text));
    }

    //! Save the document in the filesystem
    /*!
     * \param filePath path of the output XHTML file
     */
    public void Save(string filePath)
    {
      // Overwrites an existing file at the path.
      xhtmlDocument.Save(filePath);
    }

    //! XML document of the shadow dom model of the HTML document
    private XmlDocument xhtmlDocument;

    //! XML <body> element of the HTML document
    private XmlElement body;
  }
}
