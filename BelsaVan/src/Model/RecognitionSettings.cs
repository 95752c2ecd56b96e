namespace BelsaVan.Model
{
	/// <summary>
	/// Options for the recognition of one page.
	/// </summary>
	public class RecognitionSettings
	{
		/// <summary>
		/// True reads the page as one column; false lets the engine separate columns.
		/// </summary>
		public bool SingleColumn;
	}
}
