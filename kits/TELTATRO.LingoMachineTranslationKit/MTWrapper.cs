using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// The base of the machine translation providers' wrappers. By default the key and user are kept in the
	/// program's settings as MT/&lt;provider name&gt; and MT/&lt;provider name&gt;User.
	/// </summary>
	public abstract class MTWrapper : IMTWrapper {
		/// <summary>The key (or password) of the provider's account.</summary>
		public virtual string MTKey {
			// "" when unset.
			get { return Registry.Shared.GetString("MT/" + MTProviderName(), ""); }
		}

		/// <summary>The user (or client id) of the provider's account.</summary>
		public virtual string MTUser {
			get { return Registry.Shared.GetString("MT/" + MTProviderName() + "User", ""); }
		}

		/// <summary>Stores the key.</summary>
		public virtual void SetMTKey(string mtKey) {
			Registry.Shared.SetAttribute("MT/" + MTProviderName(), mtKey);
		}

		/// <summary>Stores the user.</summary>
		public virtual void SetMTUser(string mtUser) {
			Registry.Shared.SetAttribute("MT/" + MTProviderName() + "User", mtUser);
		}

		/// <summary>The translations of source offered by the provider, best first.</summary>
		public abstract List<string> MTString(string source, string sourceLanguage, string targetLanguage);

		/// <summary>The provider's name, as an <see cref="MTProviders"/> member.</summary>
		public abstract string MTProviderName();

		/// <summary>The provider's code of language: its primary subtag, with zh-TW kept for Traditional Chinese.</summary>
		protected static string LanguageCode(string language) {
			// e.g. "pt_BR" gives "pt", "zh-Hant-TW" and "zh_HK" give "zh-TW", "zh-CN" gives "zh".
			// An empty language gives ""; null throws.
			string[] parts = language.Split('-', '_');
			string primary = parts[0];
			if (primary.Equals("zh", StringComparison.OrdinalIgnoreCase) && parts.Skip(1).Any(p =>
					p.Equals("TW", StringComparison.OrdinalIgnoreCase) || p.Equals("HK", StringComparison.OrdinalIgnoreCase) ||
					p.Equals("MO", StringComparison.OrdinalIgnoreCase) || p.Equals("Hant", StringComparison.OrdinalIgnoreCase)))
				return "zh-TW";
			return primary;
		}

		/// <summary>The JSON answer of request (after posting json, unless null) as XML: members are elements, array entries "item" elements.</summary>
		protected static XElement GetJson(HttpWebRequest request, string json) {
			// The body must be written before GetResponse; without json the request stays a GET.
			if (json != null) {
				request.Method = "POST";
				request.ContentType = "application/json; charset=utf-8";
				byte[] body = Encoding.UTF8.GetBytes(json);
				using (Stream s = request.GetRequestStream())
					s.Write(body, 0, body.Length);
			}
			// An error status throws a WebException from GetResponse. Max quotas lift the reader's
			// size limits for long answers.
			using (WebResponse response = request.GetResponse())
			using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(response.GetResponseStream(), XmlDictionaryReaderQuotas.Max))
				return XElement.Load(reader);
		}

		/// <summary>text as a JSON string.</summary>
		protected static string JsonString(string text) {
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in text)
				sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? string.Format("\\u{0:x4}", (int)c) : c.ToString());
			return sb.Append('"').ToString();
		}
	}
}
