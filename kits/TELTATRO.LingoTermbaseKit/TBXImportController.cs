/*
 * Imports a TBX document into a termbase data context. Import loads the file if none is set,
 * indexes tig and termEntry nodes by id, and imports users first so later lookups find them. It
 * then resolves each entry through ConceptOf. The context's builders call back into UserOf, TermOf
 * and the id-based ConceptOf, so terms and linked concepts are built on demand and cached by id,
 * and each id is built at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>Imports a TBX document (a file, or the termbase's own edited search result) into a termbase.</summary>
	public class TBXImportController : TbxController {
		private readonly bool mFromFile;
		private LingoTermbaseDataContextLite mDc;
		private Dictionary<string, XmlNode> mTigs;
		private Dictionary<string, XmlNode> mEntries;
		private Dictionary<string, User> mUsers;
		private Dictionary<string, Term> mTerms;
		private Dictionary<string, Concept> mConcepts;
		/// <summary>
		/// Ids whose build has begun; a request for one of them during its own build gets null,
		/// which breaks reference cycles.
		/// </summary>
		private HashSet<string> mInProgress;

		/// <summary>Imports a TBX file (see <see cref="TbxController.Url"/>) and saves the termbase.</summary>
		public TBXImportController()
			: this(true) {
		}

		/// <summary>fromFile: the TBX comes from a file, so its ids are foreign and the changes are saved;
		/// otherwise it is the termbase's own search result, edited, and the caller saves.</summary>
		public TBXImportController(bool fromFile) {
			mFromFile = fromFile;
		}

		/// <summary>The context to import into (by default the termbase's).</summary>
		public LingoTermbaseDataContextLite DataContext { get; set; }

		/// <inheritdoc/>
		public override object DoThreadedJob(object argument) {
			Import();
			return true;
		}

		/// <summary>Imports the users, then each term entry (deleting the entries, terms and users marked Deleted).</summary>
		public void Import() {
			if (TbxFile == null) {
				TbxFile = new TBXFile();
				TbxFile.Load(Url);
			}
			// Only file input gets FreshenIDs; the termbase's own search result keeps its ids.
			if (mFromFile)
				TbxFile.FreshenIDs();
			mDc = DataContext ?? ((Termbase)Termbase).TermbaseDataContext;
			mDc.ExecContext = ExecContext;
			// Resetting here makes the counts merged in finally cover only this run.
			mDc.ResetCounts();
			mTigs = Index("//tig[@id]");
			mEntries = Index("//termEntry[@id]");
			mUsers = new Dictionary<string, User>();
			mTerms = new Dictionary<string, Term>();
			mConcepts = new Dictionary<string, Concept>();
			mInProgress = new HashSet<string>();
			try {
				foreach (XmlNode node in TbxFile.UserNodes.ToList()) {
					string id = node.GetID() ?? string.Empty;
					// A user marked Deleted is removed only if its id starts with "uid"; otherwise
					// it is imported and cached, with a missing id stored under the empty key.
					if (node.ShouldDelete() && id.StartsWith("uid"))
						mDc.DeleteUserFromNode(node);
					else
						mUsers[id] = mDc.UserFromXml(node);
				}
				List<XmlNode> entries = TbxFile.TermEntries.ToList();
				SetProgress(0, entries.Count);
				foreach (XmlNode entry in entries) {
					ThrowOnAborted();
					string id = entry.GetID() ?? string.Empty;
					// A deleted entry whose id lacks the "eid" prefix is skipped without any
					// change.
					if (entry.ShouldDelete()) {
						if (id.StartsWith("eid"))
							mDc.DeleteConceptFromNode(entry);
					} else if (ConceptOf(entry) != null) {
						NewConceptCount++;
					}
					IncProgress(1);
				}
				// Counts every cached term, including terms reached only through another entry's
				// cross references.
				NewTermCount = mTerms.Count;
				ExecContext.LogLine("Output", "Imported {0} Concepts with {1} Terms", NewConceptCount, NewTermCount);
				// Without file input, or with a duplicated subject, nothing is saved here.
				if (mFromFile && !mDc.HasDuplicatedSubject())
					mDc.SaveChanges();
			} catch (Exception ex) {
				ExceptionCount++;
				ExecContext.LastException = ex;
				throw;
			} finally {
				// Runs on failure too, so the context's warnings and exceptions are always added
				// to this controller's counts.
				WarningCount += mDc.WarningCount;
				ExceptionCount += mDc.ExceptionCount;
				mDc.ResetCounts();
			}
		}

		private Dictionary<string, XmlNode> Index(string xpath) {
			var index = new Dictionary<string, XmlNode>();
			foreach (XmlNode node in TbxFile.Document.SelectNodes(xpath))
				index[node.GetID()] = node;
			return index;
		}

		private User UserOf(string id) {
			User user;
			return id != null && mUsers.TryGetValue(id, out user) ? user : null;
		}

		private Concept ConceptOf(XmlNode entry) {
			string id = entry.GetID() ?? string.Empty;
			Concept concept;
			if (mConcepts.TryGetValue(id, out concept) || !mInProgress.Add(id))
				return concept;
			bool isNew;
			concept = mDc.ConceptFromXml(entry, UserOf, TermOf, ConceptOf, out isNew);
			mConcepts[id] = concept;
			return concept;
		}

		private Term TermOf(object owner, string ownerId, string tigId) {
			Term term;
			XmlNode tig;
			// A tig id missing from the index returns null. An id already in progress also returns
			// null, whether it is mid-build or its build yielded null.
			if (mTerms.TryGetValue(tigId, out term) || !mTigs.TryGetValue(tigId, out tig) || !mInProgress.Add(tigId))
				return term;
			if (tig.ShouldDelete()) {
				if (tigId.StartsWith("tid"))
					mDc.DeleteTermFromNode(tig);
				return null;
			}
			term = mDc.TermFromXml(tig, mDc.LanguageFromXml(tig.ParentNode), UserOf, TermOf, ConceptOf);
			if (term != null)
				mTerms[tigId] = term;
			return term;
		}

		/// <summary>
		/// Callback overload: maps an entry id to its concept, or null if no termEntry has that id.
		/// </summary>
		private Concept ConceptOf(object owner, string ownerId, string entryId) {
			XmlNode entry;
			return mEntries.TryGetValue(entryId, out entry) ? ConceptOf(entry) : null;
		}
	}
}
