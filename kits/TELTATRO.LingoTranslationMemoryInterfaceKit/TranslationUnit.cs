using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>
	/// A unit of a translation memory (a TMX tu): its variants, the source first, with the context it was translated in.
	/// </summary>
	public class TranslationUnit : List<TranslationUnitVariant>, INotifyPropertyChanged {
		const string PreContextProperty = "x-context-pre";
		const string PostContextProperty = "x-context-post";
		const string ConfirmedProperty = "x-confirmed";
		int mIndex;

		/// <summary>A unit without variants.</summary>
		public TranslationUnit() {
		}

		/// <summary>The unit of a TMX tu element: the variant in its srclang first (all variants when srclang is *all* or missing).</summary>
		public TranslationUnit(XmlNode tu) : this(tu, null) {
		}

		/// <summary>The unit of a TMX tu element, whose source language is defaultSourceLanguage when the tu names none.</summary>
		internal TranslationUnit(XmlNode tu, string defaultSourceLanguage) {
			string srclang = ((XmlElement)tu).GetAttribute("srclang");
			if (srclang.Length == 0)
				srclang = defaultSourceLanguage;
			foreach (XmlNode node in tu.ChildNodes) {
				XmlElement e = node as XmlElement;
				if (e == null)
					continue;
				if (e.Name == "tuv") {
					var v = new TranslationUnitVariant(e);
					if (string.Equals(v.Language, srclang, System.StringComparison.OrdinalIgnoreCase) && Count > 0 && !string.Equals(this[0].Language, srclang, System.StringComparison.OrdinalIgnoreCase))
						Insert(0, v);
					else
						Add(v);
				} else if (e.Name == "prop") {
					string type = e.GetAttribute("type");
					if (type == PreContextProperty)
						Context = e.InnerText;
					else if (type == PostContextProperty)
						PostContext = e.InnerText;
					else if (type == ConfirmedProperty)
						Confirmed = e.InnerText == "true";
				}
			}
		}

		/// <summary>The unit's id in its database; 0 when it is not stored.</summary>
		public int ID { get; set; }

		/// <summary>The unit's number in the list showing it (from 1).</summary>
		public int Index {
			get { return mIndex; }
			set {
				mIndex = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("Index"));
			}
		}

		/// <summary>The language of the source (the first variant).</summary>
		public string SourceLanguage {
			get { return Count == 0 ? null : this[0].Language; }
			set { this[0].Language = value; }
		}

		/// <summary>The target variant (the second).</summary>
		public TranslationUnitVariant SecondVariant {
			get { return this[1]; }
		}

		/// <summary>The text of the segment before the source when it was translated, or null.</summary>
		public string Context { get; set; }

		/// <summary>The text of the segment after the source when it was translated, or null.</summary>
		public string PostContext { get; set; }

		/// <summary>Whether a translator uploaded the translation (an imported one is not confirmed).</summary>
		public bool Confirmed { get; set; }

		/// <summary>Raised when Index changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The TMX tu element of the unit, made in doc, with the memory's own properties when withProperties.</summary>
		internal XmlElement ToXml(XmlDocument doc, bool withProperties) {
			XmlElement tu = doc.CreateElement("tu");
			if (Count > 0)
				tu.SetAttribute("srclang", SourceLanguage);
			if (withProperties) {
				AddProperty(tu, PreContextProperty, Context);
				AddProperty(tu, PostContextProperty, PostContext);
				AddProperty(tu, ConfirmedProperty, Confirmed ? "true" : null);
			}
			foreach (TranslationUnitVariant v in this)
				tu.AppendChild(v.ToXml(doc));
			return tu;
		}

		static void AddProperty(XmlElement tu, string type, string value) {
			if (string.IsNullOrEmpty(value))
				return;
			XmlElement prop = tu.OwnerDocument.CreateElement("prop");
			prop.SetAttribute("type", type);
			prop.InnerText = value;
			tu.AppendChild(prop);
		}
	}
}
