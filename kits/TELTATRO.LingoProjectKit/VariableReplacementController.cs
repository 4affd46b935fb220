using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Replaces the variables in the files of a copied Flare project by their values, so that they are translated with the
	/// text: each TorbeTra:variable name="set.name" element becomes its value, from the target file's Variable
	/// overrides, else from the variable set set.flvar (&lt;Variable Name=""&gt;value&lt;/Variable&gt;).
	/// </summary>
	public class VariableReplacementController : Controller, IDisposable {
		readonly IUrl mTargetFile;
		readonly IUrl mFolder;

		/// <summary>A replacer in the files below folder, with the overrides of targetFile (null: none).</summary>
		public VariableReplacementController(IUrl targetFile, IUrl folder) {
			mTargetFile = targetFile;
			mFolder = folder;
		}

		/// <summary>Replaces the variables and saves the files changed.</summary>
		public void ReplaceVariables() {
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (Url set in FileSystem.Shared.CollectFiles(mFolder, "*.flvar"))
				foreach (XmlElement v in Load(set).GetElementsByTagName("Variable"))
					values[set.NameWithoutExtension + "." + v.GetAttribute("Name")] = v.InnerText;
			if (mTargetFile != null && mTargetFile.DoesFileExist())
				foreach (XmlElement v in Load(mTargetFile).GetElementsByTagName("Variable"))
					values[v.GetAttribute("Name")] = v.InnerText;
			foreach (Url file in FileSystem.Shared.CollectFiles(mFolder, LingoProject.TranslationCandidatePatterns)) {
				ExecContext.ThrowOnAborted();
				if (!XmlDocumentWrapper.IsXmlFile(file) || file.HasExtensionIn("flvar"))
					continue;
				XmlDocument doc = Load(file);
				List<XmlElement> variables = doc.GetElementsByTagName("variable", XmlDocumentWrapper.TorbeTraURI).Cast<XmlElement>().ToList();
				string value;
				foreach (XmlElement v in variables.Where(v => values.TryGetValue(v.GetAttribute("name"), out value)))
					v.ParentNode.ReplaceChild(doc.CreateTextNode(values[v.GetAttribute("name")]), v);
				if (variables.Count > 0) {
					ExecContext.SetStatus2(file.Name);
					doc.Save(file.ToFileSystemPath());
				}
			}
		}

		/// <summary>Ends the replacing (it holds nothing open).</summary>
		public void Dispose() {
		}

		static XmlDocument Load(IUrl url) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			doc.Load(url.ToFileSystemPath());
			return doc;
		}
	}
}
