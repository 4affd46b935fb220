using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.SpellCheckKit;

namespace TELTATRO.LexiconKit {
	/// <summary>
	/// The installed spelling dictionaries: word list files &lt;language&gt;.dic (en-US.dic, en_US.dic or en.dic)
	/// in the user's Dictionaries folder (application data), else in the program's resources:Dictionaries/ folder.
	/// Also keeps the words the user ignores everywhere (IgnoredWords.txt in the user's folder, one a line).
	/// </summary>
	public class DictionaryController {
		const string Extension = ".dic";
		const string IgnoredWordsFile = "IgnoredWords.txt";
		static DictionaryController smInstance;
		readonly Dictionary<string, SpellDictionary> mLoaded = new Dictionary<string, SpellDictionary>(StringComparer.OrdinalIgnoreCase);
		IgnoredWordsDictionary mUserIgnoredWords;

		DictionaryController() {
		}

		/// <summary>The one instance.</summary>
		public static DictionaryController GetInstance() {
			lock (SpellCheckEngineManager.Shared) {
				return smInstance ?? (smInstance = new DictionaryController());
			}
		}

		#region Dictionaries

		/// <summary>The user's own dictionary folder.</summary>
		internal IUrl UserFolder {
			get { return Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries"); }
		}

		/// <summary>The folders searched for dictionaries, first match wins.</summary>
		internal IEnumerable<IUrl> Folders {
			get { return new[] { UserFolder, new Url("resources:Dictionaries/") }; }
		}

		/// <summary>The dictionary of the language code, loaded once; null when none is installed.</summary>
		public SpellDictionary GetDictionary(string code) {
			if (string.IsNullOrEmpty(code))
				return null;
			lock (SpellCheckEngineManager.Shared) {
				SpellDictionary dictionary;
				if (!mLoaded.TryGetValue(code, out dictionary)) {
					IUrl url = FindFile(code);
					mLoaded[code] = dictionary = url == null ? null : SpellDictionary.Load(url);
				}
				return dictionary;
			}
		}

		/// <summary>The installed dictionary files by language, the user's first.</summary>
		internal IEnumerable<KeyValuePair<string, IUrl>> GetInstalledDictionaries() {
			HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (IUrl folder in Folders) {
				foreach (string file in Files(folder, "*" + Extension)) {
					string language = Path.GetFileNameWithoutExtension(file).Replace('_', '-');
					if (seen.Add(language))
						yield return new KeyValuePair<string, IUrl>(language, new Url(file));
				}
			}
		}

		IUrl FindFile(string code) {
			string neutral = code.Split('-', '_')[0];
			foreach (string name in new[] { code, code.Replace('-', '_'), neutral }) {
				foreach (IUrl folder in Folders) {
					IUrl url = folder.AddFile(name + Extension);
					if (url.DoesFileExist())
						return url;
				}
			}
			foreach (IUrl folder in Folders) {
				string file = Files(folder, neutral + "-*" + Extension).Concat(Files(folder, neutral + "_*" + Extension)).FirstOrDefault();
				if (file != null)
					return new Url(file);
			}
			return null;
		}

		static IEnumerable<string> Files(IUrl folder, string pattern) {
			string path = folder.ToFileSystemPath();
			return Directory.Exists(path) ? Directory.GetFiles(path, pattern).OrderBy(f => f, StringComparer.OrdinalIgnoreCase) : Enumerable.Empty<string>();
		}

		#endregion
		#region The user's ignored words

		/// <summary>The words the user ignores in every document.</summary>
		internal IgnoredWordsDictionary UserIgnoredWords {
			get {
				lock (SpellCheckEngineManager.Shared) {
					if (mUserIgnoredWords == null) {
						string path = UserFolder.AddFile(IgnoredWordsFile).ToFileSystemPath();
						mUserIgnoredWords = new IgnoredWordsDictionary(File.Exists(path) ? File.ReadAllText(path) : null);
					}
					return mUserIgnoredWords;
				}
			}
		}

		/// <summary>Writes <see cref="UserIgnoredWords"/> to the user's folder.</summary>
		internal void SaveUserIgnoredWords() {
			lock (SpellCheckEngineManager.Shared) {
				IUrl folder = UserFolder;
				Directory.CreateDirectory(folder.ToFileSystemPath());
				File.WriteAllLines(folder.AddFile(IgnoredWordsFile).ToFileSystemPath(), UserIgnoredWords.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}

		#endregion
	}
}
