using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// SDL BeGlobal's machine translation: an account (<see cref="AccountId"/>, user and API key) has touch points, each
	/// with the language pairs it translates; the text is translated through the chosen <see cref="TouchPointId"/>.
	/// </summary>
	public class BeGlobalMT : MTWrapper {
		const string Service = "https://api.beglobal.com/";
		/// <summary>
		/// Keyed "touchPointId|source|target" with three-letter codes, e.g. "12|eng|fra" for touch
		/// point 12 from English into French; the value is the pair's id. Null until the touch
		/// points are first read.
		/// </summary>
		Dictionary<string, int> mLanguagePairIds;

		/// <summary>The account's id (kept in the settings).</summary>
		public int AccountId {
			// 0 when unset.
			get { return Registry.Shared.GetInt("MT/" + MTProviderName() + "Account", 0); }
			set { Registry.Shared.Set("MT/" + MTProviderName() + "Account", value); }
		}

		/// <summary>The id of the touch point translations go through (kept in the settings).</summary>
		public int TouchPointId {
			get { return Registry.Shared.GetInt("MT/" + MTProviderName() + "TouchPoint", 0); }
			set { Registry.Shared.Set("MT/" + MTProviderName() + "TouchPoint", value); }
		}

		/// <summary>The names of the account's touch points by id; null until <see cref="GetTouchPointAndLangID"/>.</summary>
		public Dictionary<int, string> TouchPointIdsNames { get; private set; }

		/// <summary>Reads the account's touch points and the ids of their language pairs.</summary>
		public void GetTouchPointAndLangID() {
			// Names are gathered apart and published only at the end, so a failed read leaves
			// TouchPointIdsNames as it was.
			Dictionary<int, string> names = new Dictionary<int, string>();
			mLanguagePairIds = new Dictionary<string, int>();
			// The JSON array of touch points comes back as "item" elements (see GetJson).
			foreach (XElement point in GetJson(Request("accounts/" + AccountId + "/touchpoints"), null).Elements("item")) {
				int id = (int)point.Element("id");
				names[id] = (string)point.Element("name");
				foreach (XElement pair in point.Elements("languagePairs").Elements("item"))
					mLanguagePairIds[id + "|" + (string)pair.Element("source") + "|" + (string)pair.Element("target")] = (int)pair.Element("id");
			}
			TouchPointIdsNames = names;
		}

		/// <summary>The touch point's translation of source.</summary>
		public override List<string> MTString(string source, string sourceLanguage, string targetLanguage) {
			// Touch points are read once, on the first translation; later calls reuse the pairs.
			if (mLanguagePairIds == null)
				GetTouchPointAndLangID();
			int pair;
			// An unknown touch point or pair, including 0 for an unset touch point, throws rather
			// than returning nothing.
			if (!mLanguagePairIds.TryGetValue(TouchPointId + "|" + Code(sourceLanguage) + "|" + Code(targetLanguage), out pair))
				throw new InvalidOperationException("The BeGlobal touch point does not translate " + sourceLanguage + " into " + targetLanguage + ".");
			string json = "{\"touchPointId\":" + TouchPointId + ",\"languagePairId\":" + pair + ",\"text\":" + JsonString(source) + "}";
			return GetJson(Request("translate"), json).Elements("translation").Select(e => e.Value).ToList();
		}

		/// <summary>BEGLOBAL.</summary>
		public override string MTProviderName() {
			return MTProviders.BEGLOBAL.ToString();
		}

		HttpWebRequest Request(string path) {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Service + path);
			// HTTP Basic authentication of "user:key" in UTF-8, sent with every request.
			request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(MTUser + ":" + MTKey));
			return request;
		}

		// BeGlobal names languages by their three-letter ISO 639-2 codes
		static string Code(string language) {
			// e.g. "fr-FR" gives "fra"; a name CultureInfo does not know throws.
			return new CultureInfo(language).ThreeLetterISOLanguageName;
		}
	}
}
