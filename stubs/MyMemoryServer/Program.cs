// Stand-in for the MyMemory web service (api.mymemory.translated.net): answers MyMemory's request
// GET /get?q=<text>&langpair=<source>|<target> with MyMemory's JSON, looked up in the TMX memory given.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Web;

namespace MyMemoryServer {
	/// <summary>The HTTP server: MyMemoryServer.exe &lt;memory.tmx&gt; [port] (8089 by default) listens on 127.0.0.1 until stopped.</summary>
	static class Program {
		static int Main(string[] args) {
			if (args.Length < 1) {
				Console.Error.WriteLine("Usage: MyMemoryServer.exe <memory.tmx> [port]");
				return 1;
			}
			TmxMemory memory = new TmxMemory(args[0]);
			string prefix = "http://127.0.0.1:" + (args.Length > 1 ? args[1] : "8089") + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("MyMemory stand-in at {0} answering from {1} translation units of {2}", prefix, memory.Count, args[0]);
			while (true) {
				HttpListenerContext context = listener.GetContext();
				try {
					Answer(context, memory);
				} catch (Exception e) {
					Console.Error.WriteLine(e.Message);
				} finally {
					context.Response.Close();
				}
			}
		}

		// MyMemory's answer: the best translation in responseData, every match found in matches
		static void Answer(HttpListenerContext context, TmxMemory memory) {
			string raw = context.Request.RawUrl;
			int question = raw.IndexOf('?');
			NameValueCollection query = HttpUtility.ParseQueryString(question < 0 ? "" : raw.Substring(question + 1), Encoding.UTF8);
			string q = query["q"], langpair = query["langpair"];
			string[] pair = (langpair ?? "").Split('|');
			string json;
			if (!raw.StartsWith("/get", StringComparison.Ordinal) || string.IsNullOrEmpty(q) || pair.Length != 2) {
				context.Response.StatusCode = 400;
				json = "{\"responseData\":{\"translatedText\":null},\"responseDetails\":\"EXPECTED GET /get?q=TEXT&langpair=SOURCE|TARGET\",\"responseStatus\":400}";
			} else {
				// Matches come only from the TMX memory loaded at start, whereas the public
				// MyMemory service also draws on its shared memories and machine translation. So
				// here a text with no match gets an empty translatedText, a match of 0 and an
				// empty matches list.
				List<TmxMemory.Hit> hits = memory.Lookup(q, pair[0], pair[1]);
				StringBuilder matches = new StringBuilder();
				foreach (TmxMemory.Hit hit in hits)
					matches.Append(matches.Length == 0 ? "" : ",").AppendFormat("{{\"id\":{0},\"segment\":{1},\"translation\":{2},\"source\":{3},\"target\":{4},\"match\":{5}}}",
						Json(hit.Id), Json(hit.Segment), Json(hit.Translation), Json(hit.Source), Json(hit.Target), Number(hit.Score));
				json = string.Format("{{\"responseData\":{{\"translatedText\":{0},\"match\":{1}}},\"responseDetails\":\"\",\"responseStatus\":200,\"matches\":[{2}]}}",
					Json(hits.Count > 0 ? hits[0].Translation : ""), Number(hits.Count > 0 ? hits[0].Score : 0), matches);
			}
			Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, raw, context.Response.StatusCode);
			byte[] body = Encoding.UTF8.GetBytes(json);
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		static string Number(double d) {
			return d.ToString("0.##", CultureInfo.InvariantCulture);
		}

		static string Json(string text) {
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in text)
				sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? string.Format("\\u{0:x4}", (int)c) : c.ToString());
			return sb.Append('"').ToString();
		}
	}
}
