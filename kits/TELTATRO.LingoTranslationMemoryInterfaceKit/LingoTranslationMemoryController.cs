using System;
using System.Collections.Generic;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The translation memories of a Lingo or Align project: local SQLite files and PostgreSQL server databases.</summary>
	public class LingoTranslationMemoryController : TranslationMemoryController {
		/// <summary>The folder of the local translation memories.</summary>
		public static IUrl TMLocation {
			get { return Url.CompanyUserApplicationDataPath.AddFolder("Lingo").AddFolder("TranslationMemories"); }
		}

		/// <summary>Whether url names a server memory (lingo:...) rather than a local file.</summary>
		public static bool IsServerUrl(IUrl url) {
			return url.ToString().StartsWith("lingo:", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The connection to the memory at url: a server or a local one.</summary>
		public static TranslationMemoryConnection CreateConnection(IUrl url, bool isReadOnly) {
			if (IsServerUrl(url))
				return new LingoTranslationMemoryConnection(url, isReadOnly);
			return new LingoTranslationMemoryConnectionLite(url, isReadOnly);
		}

		/// <summary>A controller of the memories at urls (read-only where readOnly says so), each opened if it can be.</summary>
		public static LingoTranslationMemoryController Create(List<IUrl> urls, List<bool> readOnly) {
			var controller = new LingoTranslationMemoryController();
			for (int i = 0; i < urls.Count; i++) {
				TranslationMemoryConnection c = CreateConnection(urls[i], i < readOnly.Count && readOnly[i]);
				c.TryConnect(controller.ExecContext);
				controller.TMConnections.Add(c);
			}
			return controller;
		}
	}
}
