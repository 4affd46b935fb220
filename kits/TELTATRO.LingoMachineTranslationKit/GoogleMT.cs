using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// Google's machine translation (Cloud Translation API v2), with the API key of <see cref="MTWrapper.MTKey"/>.
	/// The text goes as HTML, so that tags (such as the MTLINGO tags around tag markers) come back in place.
	/// </summary>
	public class GoogleMT : MTWrapper {
		/// <summary>Google's translation of source.</summary>
		public override List<string> MTString(string source, string sourceLanguage, string targetLanguage) {
			// Key and text are URL-encoded; languages go as LanguageCode gives them, e.g. "de-DE"
			// as "de".
			string query = "https://translation.googleapis.com/language/translate/v2?format=html&key=" + HttpUtility.UrlEncode(MTKey) +
				"&q=" + HttpUtility.UrlEncode(source) + "&source=" + LanguageCode(sourceLanguage) + "&target=" + LanguageCode(targetLanguage);
			// With format=html the translation comes back HTML-escaped, so it is decoded; each
			// translatedText is one suggestion.
			return GetJson((HttpWebRequest)WebRequest.Create(query), null).Descendants("translatedText").Select(e => WebUtility.HtmlDecode(e.Value)).ToList();
		}

		/// <summary>GOOGLE.</summary>
		public override string MTProviderName() {
			return MTProviders.GOOGLE.ToString();
		}
	}
}
