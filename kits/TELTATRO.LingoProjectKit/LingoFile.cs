using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// An XML file of a Lingo project (the project file, a segment file, a string map): its document, read into memory
	/// by <see cref="Cache"/> after loading and written back by <see cref="Uncache"/> before saving.
	/// </summary>
	public class LingoFile {
		#region Document

		/// <summary>The file's document, or null before loading.</summary>
		public XmlDocument Document { get; protected set; }

		/// <summary>The document element, or null.</summary>
		public XmlElement Root {
			get { return Document == null ? null : Document.DocumentElement; }
		}

		/// <summary>Where the file is loaded from and saved to.</summary>
		public IUrl SourceUrl { get; set; }

		/// <summary>The folder holding the file; relative urls in the file resolve against it.</summary>
		public IUrl BaseUrl {
			get { return SourceUrl == null ? null : SourceUrl.ToFolder(); }
		}

		/// <summary>The source language (the root's SourceLanguage attribute).</summary>
		public virtual string SourceLanguage {
			get { return LookupAttributeString("SourceLanguage", null); }
			protected set { SetAttribute("SourceLanguage", value); }
		}

		#endregion
		#region Loading and saving

		/// <summary>Reads the file at url and caches its content.</summary>
		public void Load(IUrl url) {
			XmlDocument doc = new XmlDocument();
			doc.Load(url);
			SourceUrl = url;
			Document = doc;
			Cache();
		}

		/// <summary>Writes the cached content to the document and the document to <see cref="SourceUrl"/>.</summary>
		public void Save() {
			Uncache();
			FileSystem.Shared.CreateDirectory(SourceUrl.ToFolder());
			Document.Save(SourceUrl);
		}

		/// <summary>Reads what the file keeps in memory from the document (after loading).</summary>
		protected virtual void Cache() {
		}

		/// <summary>Writes what the file keeps in memory back to the document (before saving).</summary>
		protected virtual void Uncache() {
		}

		/// <summary>Drops the file's content.</summary>
		protected virtual void Clear() {
			if (Root != null)
				Root.InnerXml = string.Empty;
		}

		#endregion
		#region Root attributes

		/// <summary>The root's attribute name, or defaultValue when it is absent.</summary>
		protected string LookupAttributeString(string name, string defaultValue) {
			return Root == null ? defaultValue : Root.GetAttributeString(name, defaultValue);
		}

		/// <summary>Sets the root's attribute name (null removes it).</summary>
		protected void SetAttribute(string name, object value) {
			if (Root != null)
				Root.SetAttribute(name, value);
		}

		/// <summary>The url that text (relative to <see cref="BaseUrl"/>) names.</summary>
		protected IUrl ResolveUrl(string text) {
			return BaseUrl == null ? new Url(text) : new Url(BaseUrl, text);
		}

		#endregion
	}
}
