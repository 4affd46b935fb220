using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// Microsoft's machine translation (Translator API v3): the client secret (<see cref="MTWrapper.MTKey"/>) is the
	/// subscription key, the client id (<see cref="MTWrapper.MTUser"/>), when given, the resource's region.
	/// The text goes as HTML, so that tags come back in place.
	/// </summary>
	public class MicrosoftMT : MTWrapper {
		/// <summary>Microsoft's translation of source.</summary>
		public override List<string> MTString(string source, string sourceLanguage, string targetLanguage) {
			// Only the first two letters of each language are sent, so "en-US" goes as "en"; a
			// language string shorter than two characters throws.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://api.cognitive.microsofttranslator.com/translate?api-version=3.0&textType=html&from=" +
				sourceLanguage.Substring(0, 2) + "&to=" + targetLanguage.Substring(0, 2));
			request.Headers["Ocp-Apim-Subscription-Key"] = MTKey;
			// A region header is added only when a client id is set; otherwise the request carries
			// the key alone.
			if (MTUser.Length > 0)
				request.Headers["Ocp-Apim-Subscription-Region"] = MTUser;
			// The body is a one-element JSON array. Every element named text in the parsed answer
			// becomes one entry, in order.
			return GetJson(request, "[{\"Text\":" + JsonString(source) + "}]").Descendants("text").Select(e => e.Value).ToList();
		}

		/// <summary>MICROSOFT.</summary>
		public override string MTProviderName() {
			return MTProviders.MICROSOFT.ToString();
		}
	}
}
