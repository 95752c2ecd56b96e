namespace BelsaVan.Model
{
	/// <summary>
	/// The page image of the old Scanner.Scan and Recogniser.Recognise, which carry no image data.
	/// </summary>
	public class PageImage
	{
	}
}
