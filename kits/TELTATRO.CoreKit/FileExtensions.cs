namespace TELTATRO.CoreKit {
	/// <summary>';'-separated extension lists of file kinds, for file dialogs and file searches.</summary>
	public static class FileExtensions {
		/// <summary>Image files.</summary>
		public const string Image = "png;jpg;jpeg;gif;bmp;tif;tiff;ico";
		/// <summary>XHTML (and HTML) files.</summary>
		public const string XhtmlFile = "htm;html;xhtml";
	}
}
