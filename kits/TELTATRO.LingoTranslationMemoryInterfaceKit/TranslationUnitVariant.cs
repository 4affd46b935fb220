using System.ComponentModel;
using System.Xml;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The text of a translation unit in one language (a TMX tuv).</summary>
	public class TranslationUnitVariant : INotifyPropertyChanged {
		string mLanguage;
		ITokenizedString mTokenizedString;

		/// <summary>An empty variant without a language.</summary>
		public TranslationUnitVariant() : this(null, new TextUtilitiesKit.TokenizedString("")) {
		}

		/// <summary>The text in the language (an xml:lang code).</summary>
		public TranslationUnitVariant(string language, ITokenizedString text) {
			mLanguage = language;
			mTokenizedString = text;
		}

		/// <summary>The variant of a TMX tuv element.</summary>
		public TranslationUnitVariant(XmlNode tuv) {
			Root = tuv;
			mLanguage = ((XmlElement)tuv).GetAttribute("xml:lang");
			if (mLanguage.Length == 0)
				mLanguage = ((XmlElement)tuv).GetAttribute("lang");
			XmlNode seg = tuv["seg"];
			mTokenizedString = TextUtilitiesKit.TokenizedString.CreateFromTmx(seg == null ? "" : seg.InnerXml);
		}

		/// <summary>The tuv element the variant was read from, or null.</summary>
		public XmlNode Root { get; }

		/// <summary>The xml:lang code.</summary>
		public string Language {
			get { return mLanguage; }
			set {
				mLanguage = value;
				OnPropertyChanged("Language");
				OnPropertyChanged("DisplayLanguage");
			}
		}

		/// <summary>The language as chosen in a language list (null when the code is unknown); setting it sets the code.</summary>
		public XmlLanguage DisplayLanguage {
			get { return XmlLanguageManager.Shared[mLanguage]; }
			set { Language = value == null ? null : value.Code; }
		}

		/// <summary>The text with its inline tags.</summary>
		public ITokenizedString TokenizedString {
			get { return mTokenizedString; }
			set {
				mTokenizedString = value;
				OnPropertyChanged("TokenizedString");
			}
		}

		/// <summary>Raised when a property changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		void OnPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>The TMX tuv element of the variant, made in doc.</summary>
		internal XmlElement ToXml(XmlDocument doc) {
			XmlElement tuv = doc.CreateElement("tuv");
			XmlAttribute lang = doc.CreateAttribute("xml", "lang", "http://www.w3.org/XML/1998/namespace");
			lang.Value = mLanguage ?? "";
			tuv.Attributes.Append(lang);
			XmlElement seg = doc.CreateElement("seg");
			seg.InnerXml = mTokenizedString == null ? "" : mTokenizedString.TmxString;
			tuv.AppendChild(seg);
			return tuv;
		}
	}
}
