/*
 * Wraps a SQLite termbase file with the litdb3 extension, reached through an Entity Framework
 * object context that is created lazily from the source URL and used by every member. Add links
 * two terms through a concept: GetTerm finds or creates each term, a pair already sharing a
 * concept is reported as a duplicate, and otherwise the new concept is saved. Lookup collects
 * stored source-language phrases that occur in a query and yields the concepts behind each one.
 * Search and Upload exchange TBX XML: Search fills a template with concepts whose terms match a
 * LIKE filter, and Upload prunes the incoming document before passing it to an import controller.
 * Pending changes stay in the context until Save or Add calls SaveChanges.
 */
namespace TELTATRO.LingoTermbaseKit
{    
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using TELTATRO.AppKit;
    using TELTATRO.CoreKit;
    using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
    using TELTATRO.Net3CoreKit;
    using TELTATRO.XmlKit;
    using System.Data.Objects;
    using System.Data;

    public class Termbase : ITermbase, IDisposable
    {
        protected object GlobalLock { get { return typeof(Termbase); } }
        static int smDatabaseVersion = 1;
        static int smScanVersion = 1;

        private IUrl mSourceUrl;
        private string mDatabaseName;

        private TELTATRO.LinqKit.SharedObjectContext mDataContext;
        /// <summary>
        /// Created on first read and cached in mDataContext, so every later member works on the
        /// same context and sees its unsaved changes.
        /// </summary>
        internal LingoTermbaseDataContextLite TermbaseDataContext
        {
            get
            {
                if (mDataContext == null)
                {
                    mDataContext = CreateDataContext();
                }
                return mDataContext as LingoTermbaseDataContextLite;
            }
        }

        private GeneratedDatabaseModel.Customer CurrentCustomer { get; set; }
        private GeneratedDatabaseModel.Project CurrentProject { get; set; }

        public static string Extension
        {
            get { return "litdb3"; }
        }

        public static string ExtensionList
        {
            get { return Extension; }
        }

        public static int DatabaseVersion
        {
            get { return smDatabaseVersion; }
        }

        public static int MaxPhraseLength
        {
            get { return 100; }
        }

        /// <summary>
        /// Splits the query between every pair of characters, so "ab c" yields "a", "b", " ", "c".
        /// For each character it fetches stored phrases that start with it, ignoring case, shortest
        /// first. It keeps only phrases that occur in the query or in its ShrinkWhitespace form.
        /// The language test is a substring check on sl, so "en-US" also matches terms coded "en".
        /// The HashSet keeps each phrase once, even when several characters find it.
        /// </summary>
        private IEnumerable<string> ComputeTermList(string sl, string query)
        {          
            var rgx = new Regex("(?<=.)(?=.)", RegexOptions.Compiled);
            
            var frags = rgx.Split(query);
            var mq = query.ShrinkWhitespace();

            var tl = new HashSet<string>();
            foreach (var str in frags)
            {
                var termEntry = from t in TermbaseDataContext.Terms
                                where sl.Contains(t.Language.Code) && t.Phrase.ToLower().StartsWith(str.ToLower())
                                orderby t.Phrase.Length
                                select t.Phrase;
                
                foreach (var t in termEntry)
                {
                    if (query.ContainsIgnoreCase(t) || mq.ContainsIgnoreCase(t))
                    {
                        if (!tl.Contains(t))
                        {
                            tl.Add(t);
                        }
                    }
                }                
            }
            return tl;
        }

        /// <summary>
        /// Returns the first concept whose term links include both term ids, or null when the two
        /// terms are not yet linked.
        /// </summary>
        private Concept FindCommonConcept(GeneratedDatabaseModel.Term t1, GeneratedDatabaseModel.Term t2)
        {
            return TermbaseDataContext.Concepts
                        .Where(ct => ct.ConceptTerms.Any(t => t.id == t1.id) && ct.ConceptTerms.Any(t => t.id == t2.id))
                        .FirstOrDefault();
        }

        /// <summary>
        /// The concept is only added to the context; nothing reaches the file until SaveChanges
        /// runs, which Add does right after this call.
        /// </summary>
        private Concept AddConcept(GeneratedDatabaseModel.Term term1, GeneratedDatabaseModel.Term term2)
        {
            lock (TermbaseDataContext)
            {
                var e = new Concept();
                e.CreationDate = DateTime.Now;
                e.ConceptTerms.Add(term1);
                e.ConceptTerms.Add(term2);
                TermbaseDataContext.Concepts.AddObject(e);
                return e;
            }
        }

        private GeneratedDatabaseModel.Term AddTerm(string language, string text)
        {
            lock (TermbaseDataContext)
            {
                var t = new GeneratedDatabaseModel.Term();
                t.Language = TermbaseDataContext.AcquireLanguage(language);
                t.Phrase = text;
                t.CreationDate = DateTime.Now;
                TermbaseDataContext.Terms.AddObject(t);
                return t;
            }
        }

		/// <summary>
		/// A stored term matches only when language, exact phrase, part of speech and term type all
		/// agree. A null part of speech or type matches only terms that have none, so the same
		/// phrase with another part of speech gives a separate term. Context takes no part in the
		/// match and is only set on a newly created term. A new term is added to the context
		/// unsaved; its part of speech and type stay null when no row has the given id.
		/// </summary>
		private GeneratedDatabaseModel.Term GetTerm(ITermbaseTerm tt)
		{
			lock (TermbaseDataContext)
			{
				var t = (from tm
						 in TermbaseDataContext.Terms
						 where ((tm.Language.Code == tt.Language) && (tm.Phrase == tt.Text))
						 select tm);
				if (tt.PartOfSpeech != null)
				{
					t = t.Where(m => m.PartOfSpeech.id == (int)tt.PartOfSpeech.Value);
				}
				else
				{
					t = t.Where(m => m.PartOfSpeech == null);
				}
				if (tt.Type != null)
				{
					t = t.Where(m => m.TermType.id == (int)tt.Type.Value);
				}
				else
				{
					t = t.Where(m => m.TermType == null);
				}
				GeneratedDatabaseModel.Term term = t.FirstOrDefault();
				if (term == null)
				{
					term = new GeneratedDatabaseModel.Term();
					term.Phrase = tt.Text;
					term.Language = TermbaseDataContext.AcquireLanguage(tt.Language);
					if (tt.PartOfSpeech != null)
						term.PartOfSpeech = (from pos in this.TermbaseDataContext.PartOfSpeeches
											 where pos.id == (int)tt.PartOfSpeech.Value
											 select pos).SingleOrDefault();
					if (tt.Type != null)
						term.TermType = (from pos in this.TermbaseDataContext.TermTypes
										 where pos.id == (int)tt.Type.Value
										 select pos).SingleOrDefault();

					term.Context = tt.Context;
					TermbaseDataContext.Terms.AddObject(term);
				}
				return term;
			}
		}

		/// <summary>
		/// Returns false without writing when there is no context, nothing is pending, or the
		/// context reports a duplicated subject; true only after SaveChanges has run.
		/// </summary>
		public bool Save()
		{
			if (TermbaseDataContext == null)
				return false;

			if (!HasChanges)
				return false;

			// Do not save changes while the subject is duplicated, and inform caller of the duplicated subject.
			if (TermbaseDataContext.HasDuplicatedSubject())
				return false;

			TermbaseDataContext.SaveChanges();

			return true;
		}

        public void ResetData()
        {
            mDataContext = null;
            mDataContext = CreateDataContext();
        }

        private int LastFullCount { get; set; }

        /// <summary>
        /// Always returns a TBX document, possibly holding only the loaded template. LastFullCount
        /// is reset first, so it reads 0 whenever no context exists.
        /// </summary>
        public XmlDocument Search(string filter)
        {
            var tbxFile = new TBXFile();
            tbxFile.LoadTemplate();

            LastFullCount = 0;
            
            var dataContext = TermbaseDataContext;
            if (dataContext == null)
            {
                return tbxFile.Document;
            }

            // The filter goes to the store query as a parameter, not spliced into the SQL text.
            var friendlyfilter = MakeFriendlyFilter(filter);
            
            var concepts = TermbaseDataContext.ExecuteStoreQuery<GeneratedDatabaseModel.Concept>(
                "SELECT DISTINCT c.* " +
                "FROM [ConceptTerm] ct INNER JOIN [Concept] c ON c.id = ct.concept_id " +
                                      "INNER JOIN [Term] t ON t.id = ct.term_id " +
                "WHERE t.[Phrase] LIKE {0}", friendlyfilter);

            // Each concept found by the SQL query is turned into a termEntry element through its
            // ToXml method.
            var te = from c
                     in concepts
                     select c.ToXml();
            tbxFile.TermEntries = te;
            
            // Obtain the number of fully available results, just for monitoring purposes.
            LastFullCount = tbxFile.TermEntries.Count();

            return tbxFile.Document;
        }

        /// <summary>
        /// Works in three steps on the given document: it drops never-saved items marked for
        /// deletion, then removes deleted langSets left without tigs, then imports what remains. A
        /// null document returns 0 and changes nothing. The return value is the number of termEntry
        /// items in the document after pruning.
        /// </summary>
        public int Upload(XmlDocument doc)
        {
            if (doc == null) return 0;

            var dataContext = TermbaseDataContext;

            // Create and walk through the list of deleted data.
            {
                // Items whose id starts with "new" exist only in the document. Each one marked for
                // deletion is paired with every tig or termEntry whose TBX reference points at
                // that id.
                var newToDelete = doc.DocumentElement.SelectNodes("//*[@id]")
                    .Cast<XmlNode>()
                    .Select(n => new { n, id = n.GetID() })
                    .Where(c => c.id.StartsWith("new") && c.n.ShouldDelete())
                    .Select(c =>
                        new
                        {
                            c.id,
                            c.n,
                            References = doc.DocumentElement.SelectNodes("descendant::tig | descendant::termEntry")
                                .Cast<XmlNode>()
                                .Where(reffer => reffer.GetTbxReferenceTarget() == c.id)
                        });

                // Remove links to the deleted data.
                foreach (var nn in newToDelete)
                {
                    if (nn.References != null)
                    {
                        foreach (var reffer in nn.References)
                        {
                            // Clearing the reference first keeps surviving entries from pointing
                            // at an element that is about to disappear.
                            reffer.SetTbxReferenceTarget(null);
                        }
                    }

                    nn.n.ParentNode.RemoveChild(nn.n);
                }
            }

            // Remove these langs where the tigs would not be uploaded, because that will cause violation of the DB constraitn (Term foreigen key is not allowed to be null).
            {
                // Picks langSet elements whose Deleted attribute is "True" and that have no tig
                // child.
                var emptyTerms =
                    doc.DocumentElement.LookupDescendantsWithAttribute("langSet", "Deleted", "True")
                        .Cast<XmlNode>().Select(ls =>
                            new
                            {
                                ls,
                                tigcount =
                                    ls.LookupChildren("tig")
                                            .Cast<XmlNode>()
                                            .Select(tig => tig.GetID()).Count()
                            })
                        .Where(c => c.tigcount == 0)
                        .Select(c => c.ls);
                foreach (var ls in emptyTerms)
                {
                    ls.ParentNode.RemoveChild(ls);
                }
            }

            // Commit!
            {
                var tbx = new TBXFile();
                tbx.LoadDocument(doc);
                // The import controller gets this termbase and the same context, so imported rows
                // join any changes already pending there.
                var finally_imported = new TBXImportController(false)
                {
                    TbxFile = tbx,
                    Termbase = this,
                    DataContext = dataContext
                };
                finally_imported.Import();
                return tbx.TermEntries.Count();
            }
        }

        /// <summary>
        /// A filter without '*' is wrapped for a substring match, so "car" becomes "%car%". A
        /// filter with '*' is handed to SqlHelpers.TranslateVBLikePattern to build the LIKE
        /// pattern. The filter must not be null, because IndexOf is called on it.
        /// </summary>
        private string MakeFriendlyFilter(string filter)
        {
            if (filter.IndexOf('*') < 0)
                return string.Format("%{0}%", filter);

            return System.Data.Linq.SqlClient.SqlHelpers.TranslateVBLikePattern(filter, '%');
        }

		public Termbase(IUrl url)
		{
			mSourceUrl = url;
		}

		/// <summary>
		/// Factory that returns a termbase only for URLs whose extension is in ExtensionList, and
		/// null for any other URL.
		/// </summary>
		public static ITermbase Create(IUrl url)
		{
			if (url.HasExtensionIn(ExtensionList))
			{
				return new Termbase(url);
			}
			else
				return null;
		}

		public IUrl SourceUrl
		{
			get { return mSourceUrl; }
		}

		/// <summary>
		/// True when the context's state manager holds at least one added, deleted or modified
		/// entry. Reading it also creates the context if it does not exist yet.
		/// </summary>
		public bool HasChanges
		{
			get
			{
                var stateMan = TermbaseDataContext.ObjectStateManager;
                if (stateMan == null)
                    return false;

                return (stateMan.GetObjectStateEntries(EntityState.Added).Count() +
                stateMan.GetObjectStateEntries(EntityState.Deleted).Count() +
                stateMan.GetObjectStateEntries(EntityState.Modified).Count()) > 0;
			}
		}

		public bool IsWritable
		{
			get;
			set;
		}

		public bool IsActive
		{
			get;
			set;
		}

		/// <summary>
		/// A source URL always wins and yields its file name without extension. Without one, the
		/// name set through the setter is used; if none was set, the current time as text is stored
		/// and returned from then on.
		/// </summary>
		public string Name
		{
			get
			{
				if (this.SourceUrl != null)
				{
					return this.SourceUrl.NameWithoutExtension;
				}
				
				if (string.IsNullOrEmpty(mDatabaseName))
				{
					mDatabaseName = (mSourceUrl == null)
						? DateTime.Now.ToString()
						: this.SourceUrl.ToFileSystemPath();
				}

				return mDatabaseName;
			}
			set
			{
				mDatabaseName = value;
			}
		}

		public static int ScanVersion
		{
			get { return smScanVersion; }
		}

		/// <summary>
		/// The local folder is tested before the subscribed one. A source URL outside both folders
		/// throws an ApplicationException.
		/// </summary>
		public virtual string Location
		{
			get
			{
                if (TermbaseManager.LocalDatabaseFolder.IsPrefixOf(this.SourceUrl))
                    return ("Local");

                if (TermbaseManager.SubscribedDatabaseFolder.IsPrefixOf(this.SourceUrl))
					return "TeamServer";

                throw new ApplicationException(string.Format("Unknown termbase location: {0}", this.SourceUrl.ToUIString()));
			}
		}

		/// <summary>
		/// Reads return an empty string until a customer has been set; the setter stores whatever
		/// AcquireCustomer returns for the name.
		/// </summary>
		public virtual string Customer
		{
			get
			{
                return (CurrentCustomer == null) ? string.Empty : CurrentCustomer.Name;
			}
			set
			{
				CurrentCustomer = TermbaseDataContext.AcquireCustomer(value);
			}
		}

		public virtual IEnumerable<string> Customers
		{
			get
			{
                return TermbaseDataContext.Customers.OrderBy(c => c.Name).Select(c => c.Name);
			}
		}

		/// <summary>
		/// Same pattern as Customer: empty string until set, and the setter keeps the result of
		/// AcquireProject.
		/// </summary>
		public virtual string Project
		{
			get { return (CurrentProject == null) ? string.Empty : CurrentProject.Name; }
			set
			{
                CurrentProject = TermbaseDataContext.AcquireProject(value);
			}
		}

		public virtual IEnumerable<string> Projects
		{
			get
			{
                return TermbaseDataContext.Projects.OrderBy(c => c.Name).Select(c => c.Name);
			}
		}

		/// <summary>
		/// Both terms are found or created before the link check. A pair already sharing a concept
		/// returns Duplicate without saving anything, and a duplicated subject also returns
		/// Duplicate and skips SaveChanges.
		/// </summary>
		public virtual UploadStatus Add(ITermbaseTerm source, ITermbaseTerm target)
		{
			// Are both terms already know?
			var term1 = GetTerm(source);
			var term2 = GetTerm(target);

			// Are the terms already linked?
			var concept = FindCommonConcept(term1, term2);
			if (concept != null)
				return UploadStatus.Duplicate;

			// Link - create a new concept
			AddConcept(term1, term2);

			// Do not save changes while the subject is duplicated, and inform caller of the duplicated subject.
			if (TermbaseDataContext.HasDuplicatedSubject())
				return UploadStatus.Duplicate;

			TermbaseDataContext.SaveChanges();

			return UploadStatus.Succes;
		}

		/// <summary>
		/// Runs lazily as an iterator, so the database is queried only while the caller enumerates.
		/// For each phrase from ComputeTermList, it finds source-language terms with exactly that
		/// phrase and yields every distinct concept linked to them, keyed by the phrase. A concept
		/// reachable from several phrases is yielded once per phrase.
		/// </summary>
		public virtual IEnumerable<KeyValuePair<string, ITermbaseEntry>> Lookup(string sourceLanguage, string targetLanguage, string query)
        {
            var termList = ComputeTermList(sourceLanguage, query);
            foreach (string str in termList)
            {
                var concepts = (from st in TermbaseDataContext.Terms
                                where sourceLanguage.Contains(st.Language.Code) && (st.Phrase == str)
                                select st.ConceptTerms into cts
                                from ct in cts
                                join otherct in TermbaseDataContext.Concepts on ct equals otherct
                                select otherct).Distinct();

                foreach (var concept in concepts)
                {
                    yield return new KeyValuePair<string, ITermbaseEntry>(str, new TermbaseEntry(concept));
                }
            }
		}

		/// <summary>
		/// Builds an Entity Framework connection string over the SQLite provider, with the data
		/// source taken from the source URL's file system path, so SourceUrl must be set before the
		/// first data access.
		/// </summary>
		public LinqKit.SharedObjectContext CreateDataContext()
		{
            return new GeneratedDatabaseModel.LingoTermbaseDataContextLite(
                "metadata=res://*/GeneratedDatabaseModel.LingoTermbaseModelLiteTest.csdl|" +
                "res://*/GeneratedDatabaseModel.LingoTermbaseModelLiteTest.ssdl|" +
                "res://*/GeneratedDatabaseModel.LingoTermbaseModelLiteTest.msl;" +
                "provider=System.Data.SQLite;" +
                "provider connection string='Data Source=" + SourceUrl.ToFileSystemPath() + "'");
            
		}

		/// <summary>
		/// Returns -1 when there is no context, and otherwise counts the Concept rows in the
		/// database.
		/// </summary>
		public int ConceptCount
		{
			get 
			{
                if (TermbaseDataContext == null) return -1;
                return TermbaseDataContext.Concepts.Count();
			}
		}

		public System.Collections.IEnumerable Concepts
		{
			get
			{
                if (TermbaseDataContext == null) return null;
                return TermbaseDataContext.Concepts;
			}
		}
        /// <summary>
        /// Counts only languages that at least one term uses, taken from the distinct language ids
        /// in the Term table; returns -1 without a context.
        /// </summary>
        public int LanguageCount
        {
            get
            {
                if (TermbaseDataContext == null) return -1;
                return TermbaseDataContext.ExecuteStoreQuery<int>(
                    "SELECT DISTINCT language_id FROM Term").Count();
            }
        }
		public int TermCount
		{
			get 
			{
                if (TermbaseDataContext == null) return -1;
                return TermbaseDataContext.Terms.Count();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			
		}

		#endregion

		#region Object Overrides

		/// <summary>
		/// Returns an empty string when there is no source URL, and otherwise the URL's own text.
		/// </summary>
		public override string ToString()
		{
            if (SourceUrl == null) return string.Empty;
            return SourceUrl.ToString();
		}

		#endregion
	}
}
