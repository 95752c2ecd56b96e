/*
 * Holds a recognized Page together with its PageOrientation; the constructor sets both once, and
 * the two getters only return them.
 */
namespace BelsaVan.Model
{
  public class RecognitionResult
  {
    Page m_page;
    PageOrientation m_orientation;
    
    public RecognitionResult(Page page, PageOrientation orientation)
    {
      m_page = page;
      m_orientation = orientation;
    }

    public Page Content
    {
      get
      {
        return m_page;
      }
    }

    public PageOrientation Orientation
    {
      get
      {
        return m_orientation;
      }
    }
  }
}
