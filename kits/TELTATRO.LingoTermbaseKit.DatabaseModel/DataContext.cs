/*
 * Imports TBX termbase XML into a LINQ to SQL data context and exposes its tables. TermFromXml,
 * ConceptFromXml and UserFromXml turn tig, termEntry and refObject nodes into entities. Each
 * reuses a stored row or a pending insert before it creates a new object. Small lookup rows such
 * as gender, usage or subject are fetched or inserted at once through raw SQL by Acquire.
 * Deletions are only queued with DeleteOnSubmit and take effect when the caller submits. Callers
 * pass delegates that resolve user ids and term or concept references. Warnings go to ExecContext
 * when it is set and are counted in WarningCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LinqKit;
using TELTATRO.Net3CoreKit;
using TELTATRO.SqlServerCompactKit;
using TELTATRO.SqlKit;
using TELTATRO.XmlKit;
using D = System.Diagnostics.Debug;
using Text = TELTATRO.Net3CoreKit.ExtensionMethods;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel
{
	[Database(Name = "Template.litdb")]
	public class LingoTermbaseDataContext : SharedDataContext
	{
		/// <summary>
		/// Attribute-based mapping shared by the two constructors that take no mapping source, so
		/// table and column mapping comes from the attributes on the entity classes.
		/// </summary>
		private static MappingSource mappingSource = new AttributeMappingSource();

		public LingoTermbaseDataContext(string connection) : base(connection, mappingSource)
		{
		}
		public LingoTermbaseDataContext(IDbConnection connection) : base(connection, mappingSource)
		{
		}
		public LingoTermbaseDataContext(string connection, MappingSource mappingSource) : base(connection, mappingSource)
		{
		}
		public LingoTermbaseDataContext(IDbConnection connection, MappingSource mappingSource) : base(connection, mappingSource)
		{
		}

		public Table<Admin> Admins
		{
			get { return GetTable<Admin>(); }
		}
		public Table<Concept> Concepts
		{
			get { return GetTable<Concept>(); }
		}
		public Table<ConceptTerm> ConceptTerms
		{
			get { return GetTable<ConceptTerm>(); }
		}
		public Table<Customer> Customers
		{
			get { return GetTable<Customer>(); }
		}
		public Table<Definition> Definitions
		{
			get { return GetTable<Definition>(); }
		}
		public Table<ExternalReference> ExternalReferences
		{
			get { return GetTable<ExternalReference>(); }
		}
		public Table<Gender> Genders
		{
			get { return GetTable<Gender>(); }
		}
		public Table<Language> Languages
		{
			get { return GetTable<Language>(); }
		}
		public Table<Location> Locations
		{
			get { return GetTable<Location>(); }
		}
		public Table<PartOfSpeech> PartOfSpeeches
		{
			get { return GetTable<PartOfSpeech>(); }
		}
		public Table<Project> Projects
		{
			get { return GetTable<Project>(); }
		}
		public Table<Subject> Subjects
		{
			get { return GetTable<Subject>(); }
		}
		public Table<Term> Terms
		{
			get { return GetTable<Term>(); }
		}
		public Table<TermType> TermTypes
		{
			get { return GetTable<TermType>(); }
		}
		public Table<Usage> Usages
		{
			get { return GetTable<Usage>(); }
		}
		public Table<User> Users
		{
			get { return GetTable<User>(); }
		}

		/// <summary>
		/// Optional log sink; while it is null, LogLine and LogException return without doing
		/// anything.
		/// </summary>
		public ExecContext ExecContext { get; set; }

		internal int ExceptionCount { get; set; }
		/// <summary>
		/// Incremented by TermFromXml for empty terms and for context mismatches; ResetCounts sets
		/// both counters back to zero between runs.
		/// </summary>
		internal int WarningCount { get; set; }

		private void LogLine(string format, params object[] args)
		{
			if (ExecContext == null) return;
			ExecContext.LogLine("Output", format, args);
		}
		private void LogException(string format, params object[] args)
		{
			if (ExecContext == null) return;
			ExecContext.LogException(format, args);
		}

		internal void ResetCounts()
		{
			ExceptionCount = 0;
			WarningCount = 0;
		}

		/// <summary>
		/// Holds definitions that AcquireDefinition created but that are not in the database yet,
		/// so a second call for the same concept and language reuses the object. Created lazily on
		/// the first miss.
		/// </summary>
		private List<Definition> DefinitionCache { get; set; }
		private Dictionary<string, Customer> CustomerCache { get; set; }

		/// <summary>
		/// Per entity type, maps a code to the row that Acquire inserted for it. This dictionary is
		/// consulted only when the SELECT finds no row.
		/// </summary>
		private Dictionary<Type, Dictionary<string, object>> Cache { get; set; }

		/// <summary>
		/// An empty Name is filled with the code, so a lookup row that Acquire has just inserted
		/// still has a display name. The same pattern is used for part of speech, gender, usage and
		/// language.
		/// </summary>
		private TermType AcquireTermType(string code)
		{
			TermType tt = Acquire<TermType>("Type", "Code", code);
			if (tt != null && String.IsNullOrEmpty(tt.Name))
				tt.Name = code;
			return tt;
		}
		private PartOfSpeech AcquirePartOfSpeech(string code)
		{
			PartOfSpeech pos = Acquire<PartOfSpeech>("PartOfSpeech", "Code", code);
			if (pos != null && String.IsNullOrEmpty(pos.Name))
				pos.Name = code;
			return pos;
		}

		/// <summary>
		/// Searches the stored rows first, then the change set's pending inserts, because a
		/// database query does not return those. Only then does it create and queue a new
		/// reference, so one link reused within a batch gives a single row. Returns null for an
		/// empty target. The display text must match exactly, including null.
		/// </summary>
		internal ExternalReference AcquireExternalReference(string target, string displaytext)
		{
			if (String.IsNullOrEmpty(target))
				return null;

			ExternalReference xref = ExternalReferences.SingleOrDefault(xr => xr.Target == target && xr.DisplayText == displaytext);
			if (xref == null)
				xref = GetChangeSet().Inserts.OfType<ExternalReference>().FirstOrDefault(xr => xr.Target == target && xr.DisplayText == displaytext);
			if (xref == null)
			{
				xref = new ExternalReference() {Target = target, DisplayText = displaytext};
				ExternalReferences.InsertOnSubmit(xref);
			}

			return xref;
		}

		internal Location AcquireLocation(string code)
		{
			return Acquire<Location>("Location", "Code", code);
		}

		internal Project AcquireProject(string code)
		{
			return Acquire<Project>("Project", "Name", code);
		}

		internal Customer AcquireCustomer(string code)
		{
			return Acquire<Customer>("Customer", "Name", code);
		}

		/// <summary>
		/// Returns null for a null or empty code. Otherwise it selects by column and code. If no
		/// row is found and the code is not cached, it runs the INSERT at once rather than at
		/// SubmitChanges. It then re-reads the row so the result carries its database-assigned
		/// values, and caches it. SingleOrDefault throws if the code matches more than one row.
		/// </summary>
		internal T Acquire<T>(string table, string column, string code) where T : class, new()
		{
			if (String.IsNullOrEmpty(code))
				return null;

			// "{0}" is passed as an argument so the placeholder survives this Format and
			// ExecuteQuery can bind the code to it. For example, ("Location", "Code") gives
			// "SELECT * FROM Location WHERE [Code] = {0}".
			string template = String.Format("SELECT * FROM {0} WHERE [{1}] = {2}", table, column, "{0}");
			T acq = ExecuteQuery<T>(template, code).SingleOrDefault();
			if (acq == null)
			{
				if (Cache == null)
					Cache = new Dictionary<Type, Dictionary<string, object>>();
				Dictionary<string, object> objects;
				if (Cache.ContainsKey(typeof(T)) == true)
				{
					objects = Cache[typeof(T)];
				}
				else
				{
					objects = Cache[typeof(T)] = new Dictionary<string,object>();
				}

				if (objects.ContainsKey(code) == false)
				{
					string query = String.Format("INSERT INTO [{0}]([{1}]) VALUES ({2})", table, column, "{0}");
					ExecuteCommand(query, code);
					acq = ExecuteQuery<T>(template, code).SingleOrDefault();
					objects[code] = acq;
				}
				else
				{
					acq = (T) objects[code];
				}
			}

			return acq;
		}

		private Gender AcquireGender(string code)
		{
			Gender gender = Acquire<Gender>("Gender", "Code", code);
			if (gender != null && String.IsNullOrEmpty(gender.Name))
				gender.Name = code;
			return gender;
		}

		internal Usage AcquireUsage(string code)
		{
			Usage usage = Acquire<Usage>("Usage", "Code", code);
			if (usage != null && String.IsNullOrEmpty(usage.Name))
				usage.Name = code;
			return usage;
		}

		private User AcquireUser(string name)
		{
			return Acquire<User>("User", "Name", name);
		}

		internal Definition AcquireDefinition(Concept concept, string definitionText, string source)
		{
			return AcquireDefinition(concept, null, definitionText, source);
		}
		/// <summary>
		/// A null language selects the concept-wide definition through "IS NULL", because "= NULL"
		/// never matches in SQL. Content and Source are overwritten whether the definition was
		/// found or created, and an empty source is stored as null.
		/// </summary>
		internal Definition AcquireDefinition(Concept concept, Language language, string definitionText, string source)
		{
			var executed = new StringBuilder();
			executed.AppendFormat("SELECT d.* FROM [Definition] d WHERE d.[concept_id] = {0} AND d.[language_id]",
			                  concept.Id);
			if (language == null)
				executed.Append(" is NULL");
			else
				executed.AppendFormat(" = {0}", language.Id);

			IEnumerable<Definition> defs = ExecuteQuery<Definition>(executed.ToString());
			Definition def = defs.SingleOrDefault();

			if (def == null)
			{
				// The cache is searched only when it already exists; on the first call it is just
				// created, since it cannot hold a match yet.
				if (DefinitionCache == null)
					DefinitionCache = new List<Definition>();
				else
					def = DefinitionCache.Where(cached => cached.Concept == concept && cached.Language == language).SingleOrDefault();

				if (def == null)
				{
					def = new Definition();
					def.Concept = concept;
					def.Language = language;
					DefinitionCache.Add(def);
				}
			}

			def.Content = definitionText;
			if (String.IsNullOrEmpty(source))
				def.Source = null;
			else
				def.Source = source;

			return def;
		}

		internal Subject AcquireSubject(string p)
		{
			return Acquire<Subject>("Subject", "Name", p);
		}

		internal Language AcquireLanguage(string code)
		{
			// The display name comes from the shared language list and falls back to the code
			// itself when the code is not listed there.
			string language = XmlLanguageManager.Shared.Where(xl => xl.Code == code).Select(xl => xl.Language).FirstOrDefault();
			return AcquireLanguage(code, language ?? code);
		}
		internal Language AcquireLanguage(string code, string displayname)
		{
			Language lang = Acquire<Language>("Language", "Code", code);
			if (lang != null && String.IsNullOrEmpty(lang.Name))
				lang.Name = displayname;
			return lang;
		}

 		/// <summary>
 		/// Returns null for a non-tig node, and for blank term text with a warning. A "tid" id that
 		/// finds a stored term marked for deletion queues the delete and returns that term without
 		/// updating it. Matching then prefers a stored term with the same language and phrase,
 		/// which wins over the id match. After that it uses the id match, then a pending insert,
 		/// then a new Term. Every field is then overwritten from the node.
 		/// </summary>
 		internal Term TermFromXml(XmlNode tig, Language lang, Func<string, User> users, Func<object, string, string, Term> terms, Func<object, string, string, Concept> concepts)
		{
			if (tig.Name != "tig")
				return null;

			string text = tig.GetTbxTermText().ShrinkWhitespace();
			if (String.IsNullOrEmpty(text))
			{
				LogException("Found empty term in TBX file; ignoring...");
				++WarningCount;
				return null;
			}

			// The empty default makes StartsWith false, so a tig without an id skips the lookup by
			// id.
			string id = tig.GetAttributeString("id", String.Empty);

			Term term = null;
			bool isNew = false;
			
			// These are acquired before matching because they are part of the term's identity;
			// acquiring may insert new lookup rows.
			Gender gender = AcquireGender(tig.GetTbxGender());
			PartOfSpeech pos = AcquirePartOfSpeech(tig.GetTbxPartOfSpeech());
			TermType tt = AcquireTermType(tig.GetTbxTermType());

			if (id.StartsWith("tid"))
			{
				int actualid = id.ExtractID();
				term = Terms.SingleOrDefault(t => t.Id == actualid);
				if (term != null && tig.ShouldDelete() == true)
				{
					Terms.DeleteOnSubmit(term);
					return term;
				}
			}

			// A null gender, type or part of speech acts as a wildcard. For example, a tig with no
			// gender matches a stored term of any gender.
			Term acq = Terms.Where(t => t.Language == lang &&
			                               t.Phrase == text &&
			                               (gender == null || t.Gender == gender) &&
			                               (tt == null || t.TermType == tt) &&
			                               (pos == null || t.PartOfSpeech == pos)).FirstOrDefault();
			if (acq != null)
				term = acq;
			else
			{
				if (term == null)
				{
					// Pending inserts are not returned by the Terms query, so they are searched
					// here. This keeps a phrase that appears twice in one import from producing
					// two new terms.
					ChangeSet cs = GetChangeSet();
					Term cached = cs.Inserts.Where(inserty => inserty is Term).Select(inserty => new {ins = inserty, insTerm = inserty as Term}).Where(
						c => c.insTerm.Language == lang && c.insTerm.Phrase == text && (gender == null || c.insTerm.Gender == gender) &&
						     (tt == null || c.insTerm.TermType == tt) && (pos == null || c.insTerm.PartOfSpeech == pos)).Select(
						c => c.insTerm).FirstOrDefault();

					if (cached == null)
					{
						term = new Term();

						isNew = true;
					}
					else
					{
						term = cached;
					}
				}
			}

			// Whatever the result, we'll just update the record...
			string name = tig.GetTbxUsage();
			term.Usage = AcquireUsage(name);

			term.PartOfSpeech = pos;
			term.TermType = tt;
			term.Gender = gender;
			term.Phrase = text;
			// When lang is null, the term keeps the language it already has.
			if (lang != null)
				term.Language = lang;

			name = tig.GetTbxLocation();
			term.Location = AcquireLocation(name);

			term.Geography = tig.GetTbxGeography().ShrinkWhitespace();

			term.Context = tig.GetTbxContext().ShrinkWhitespace();
			// The check ignores case; a context that does not contain the phrase is still imported
			// but counts as a warning.
			if (!String.IsNullOrEmpty(term.Context) && !term.Context.ContainsIgnoreCase(term.Phrase))
			{
				LogException("The context (\"{0}\") does not contain the imported term (\"{1}\")", term.Context,
				             term.Phrase);
				++WarningCount;
			}

			string target = tig.GetTbxExternalReferenceTarget();
			text = tig.GetTbxExternalReferenceText();
			term.ExternalReference = AcquireExternalReference(target, text);

			target = tig.GetTbxReferenceTarget();
			// A term reference is tried first, then a concept. Inside the concept, a term whose
			// phrase equals the reference text is preferred over linking the whole concept. If
			// neither delegate resolves the target, the existing references are left as they are.
			if (!String.IsNullOrEmpty(target))
			{
				Term refTerm = terms(term, id, target);
				if (refTerm != null)
				{
					term.ReferenceTerm = refTerm;
				}
				else
				{
					Concept refConcept = concepts(term, id, target);
					if (refConcept != null)
					{
						// SingleOrDefault throws if two terms of the referenced concept share the
						// reference phrase.
						Term refT = refConcept.GetTerms().Where(ot => ot.Phrase == tig.GetTbxReferenceText().ShrinkWhitespace()).SingleOrDefault();
						if (refT != null)
							term.ReferenceTerm = refT;
						else
							term.ReferenceConcept = refConcept;
					}
				}
			}
			else
			{
				// With no reference target, both links are cleared so a re-import drops references
				// the file no longer has.
				term.ReferenceTerm = null;
				term.ReferenceConcept = null;
			}

			term.Source = tig.GetTbxSource();
			text = tig.GetTbxCustomer().ShrinkWhitespace();
			term.Customer = AcquireCustomer(text);
			text = tig.GetTbxProject().ShrinkWhitespace();
			term.Project = AcquireProject(text);

			// Both calls overwrite the creator and editor fields, so creation data is applied
			// first and edit data second.
			ProcessCreation(term, tig, users, isNew);
			ProcessEdit(term, tig, users);

			return term;
		}

		/// <summary>
		/// A missing fn, email or role child gives null, which is then matched against null. A
		/// stored user with a deletion marker is queued for deletion but still returned. An unknown
		/// user with a deletion marker gives null.
		/// </summary>
		internal User UserFromXml(XmlNode refObject)
		{
			if (refObject.Name != "refObject")
				return null;

			XmlNode child = refObject.LookupChildWithAttribute("type", "fn");
			string name = child == null ? null : child.InnerText.ShrinkWhitespace();
			child = refObject.LookupChildWithAttribute("type", "email");
			string email = child == null ? null : child.InnerText.ShrinkWhitespace();
			child = refObject.LookupChildWithAttribute("type", "role");
			string role = child == null ? null : child.InnerText.ShrinkWhitespace();


			User user = Users.Where(u => u.Name == name && u.Email == email && u.Role == role).SingleOrDefault();
			if (user == null)
			{
				if (refObject.ShouldDelete() == false)
				{
					user = new User();
					user.Name = name;
					user.Email = email;
					user.Role = role;
				}
			}
			else
			{
				if (refObject.ShouldDelete() == true)
					Users.DeleteOnSubmit(user);
			}

			return user;
		}

		/// <summary>
		/// An "eid" id loads the stored concept; a deletion marker queues its delete and returns
		/// null. Terms come from the delegate for each tig. For a new entry, the first concept
		/// shared by all stored terms (Id &gt; 0) is reused, so an entry re-imported without ids
		/// merges into it. For example, concepts {1,2} and {2,3} intersect to {2}.
		/// </summary>
		internal Concept ConceptFromXml(XmlNode termentry, Func<string, User> users, Func<object, string, string, Term> terms, Func<object, string, string, Concept> concepts)
		{
			if (termentry.Name != "termEntry")
				return null;

			bool isNew = false;

			Concept concept = null;
			string id = termentry.GetAttributeString("id", String.Empty);
			if (id.StartsWith("eid"))
			{
				int actualid = id.ExtractID();
				concept = Concepts.Where(conc => conc.Id == actualid).SingleOrDefault();

				if (termentry.ShouldDelete() == true)
				{
					if (concept != null)
						Concepts.DeleteOnSubmit(concept);
					return null;
				}
				if (concept == null)
					isNew = true;
			}
			else
			{
				isNew = true;	
			}

			XmlNodeList langSets = termentry.LookupChildren("langSet");
			IDictionary<XmlNode, Term> termList = new Dictionary<XmlNode, Term>();

			IEnumerable<Concept> concepts1 = null;
			foreach (XmlNode langSet in langSets)
			{
				if (langSet.ShouldDelete()) DeleteLangSet(langSet);
				else
				{
					XmlNodeList tigs = langSet.LookupChildren("tig");

					foreach (XmlNode tig in tigs)
					{
						// termList is keyed by node, so a tig that has already been handled is not
						// passed to the delegate again.
						if (termList.ContainsKey(tig))
							continue;

						string nid = tig.GetAttributeString("id", id);

						// The concept may still be null at this point; the tig's id defaults to
						// the entry's id when the tig has none.
						Term term = terms(concept, id, nid);
						if (term != null)
						{
							termList[tig] = term;

							if (term.Id > 0)
							{
								// Intersect is lazy; the chain is only evaluated by the loop that
								// picks the concept below.
								if (concepts1 == null) concepts1 = term.GetConcepts();
								else concepts1 = concepts1.Intersect(term.GetConcepts());
							}
						}
					}
				}
			}

			if (isNew == true)
			{
				if (concepts1 != null)
				{
					// Only the first shared concept is taken, and taking it marks the concept as
					// not new.
					foreach (Concept concept1 in concepts1)
					{
						isNew = false;
						concept = concept1;
						break;
					}
				}

				if (concept == null)
					concept = new Concept();
			}

			// For each term, the link is looked for in the stored ConceptTerms and then in the
			// pending inserts. A new ConceptTerm is made with both ends set only when neither has
			// it.
			foreach (Term t in termList.Values)
			{
				// Now, see if there's already one inside...
				ConceptTerm conceptTerm = ConceptTerms.Where(concterm => concterm.Concept == concept && concterm.Term == t).SingleOrDefault();
				if (conceptTerm == null)
				{
					ChangeSet cs = GetChangeSet();
					ConceptTerm cached = cs.Inserts.Where(inserty => inserty is ConceptTerm).Select(inserty => new {ins = inserty, insCT = inserty as ConceptTerm}).Where(
						c => c.insCT.Concept == concept && c.insCT.Term == t).Select(c => c.insCT).FirstOrDefault();
					if (cached == null)
					{
						conceptTerm = new ConceptTerm();
						conceptTerm.Concept = concept;
						conceptTerm.Term = t;
					}
				}
			}

			string subject = termentry.GetTbxSubject();
			concept.Subject = AcquireSubject(subject);
			string target = termentry.GetTbxReferenceTarget();
			if (!String.IsNullOrEmpty(target))
			{
				Term refTerm = terms(concept, id, target);
				if (refTerm != null)
				{
					concept.ReferenceTerm = refTerm;
				}
				else
				{
					Concept refConcept = concepts(concept, id, target);
					if (refConcept != null)
					{
						concept.ReferenceConcept = refConcept;
					}
				}
			}
			else
			{
				concept.ReferenceTerm = null;
				concept.ReferenceConcept = null;
			}

			target = termentry.GetTbxExternalReferenceTarget();
			subject = termentry.GetTbxExternalReferenceText();
			concept.Xref = AcquireExternalReference(target, subject);
			target = termentry.GetTbxImageTarget();
			subject = termentry.GetTbxImageText();
			concept.Image = AcquireExternalReference(target, subject);

			IDictionary<string, string> definfo = termentry.GetTbxDefinition();
			// One entry is read as Definition alone and two as Definition plus Source; any other
			// count adds no concept-wide definition.
			if (definfo.Count == 1)
			{
				AcquireDefinition(concept, definfo["Definition"].ShrinkWhitespace(), null);
			}
			else if (definfo.Count == 2)
			{
				AcquireDefinition(concept, definfo["Definition"].ShrinkWhitespace(), definfo["Source"].ShrinkWhitespace());	
			}

			ProcessCreation(concept, termentry, users, isNew);
			ProcessEdit(concept, termentry, users);

			// Per-language definitions are handled after the concept's own fields; langSets
			// without definitions are skipped.
			foreach (XmlNode langset in langSets)
			{
				IDictionary<string, string> definitions = langset.GetTbxDefinition();
				if (definitions == null || definitions.Count == 0)
					continue;
				Language lang = LanguageFromXml(langset);

				ProcessLocalizedDefinition(concept, lang, definitions);
			}

			return concept;
		}

		internal Language LanguageFromXml(XmlNode node)
		{
			XmlLanguage xl = node.GetTbxLanguage();
			// Null when the node carries no recognised language; AcquireLanguage then gives the
			// row its display name.
			return xl == null ? null : AcquireLanguage(xl.Code);
		}

		/// <summary>
		/// Only tig ids that start with "tid" are considered. Each stored term is queued for
		/// deletion together with all its concept links; ids with no stored term are skipped.
		/// </summary>
		private void DeleteLangSet(XmlNode langSet)
		{
			XmlNodeList tigs = langSet.LookupDescendantsWithAttribute("tig", "id");
			var termIds = tigs.Cast<XmlNode>().Select(n => new {n, nid = n.GetAttributeString("id", null)}).Where(c => c.nid != null && c.nid.StartsWith("tid")).Select(c => c.nid.ExtractID());
			foreach (int i in termIds)
			{
				Term term = Terms.SingleOrDefault(t => t.Id == i);
				if (term == null)
					continue;
				ConceptTerms.DeleteAllOnSubmit(term.ConceptTerms);
				Terms.DeleteOnSubmit(term);
			}
		}

		/// <summary>
		/// A term whose only link is to this concept is deleted; a term shared with other concepts
		/// loses only this link. The concept's definitions are deleted and terms that reference the
		/// concept have that reference cleared before the concept itself is queued for deletion. An
		/// unknown id does nothing.
		/// </summary>
		internal void DeleteConceptFromNode(XmlNode n)
		{
			string xid = n.GetID();
			int id = xid.ExtractID();
			Concept concept = Concepts.Where(c => c.Id == id).SingleOrDefault();
			if (concept == null)
				return;

			if (concept.ReferenceTerm != null)
				concept.ReferenceTerm = null;

			var termsToTest = ConceptTerms.Where(ct => ct.Concept == concept);
			foreach (ConceptTerm ct in termsToTest)
			{
				// A count of 1 means this concept holds the term's only link.
				if (ct.Term.ConceptTerms.Count() == 1)
				{
					// Has got to go now!
					ct.Term.Concepts.Clear();
					Terms.DeleteOnSubmit(ct.Term);
				}
				ConceptTerms.DeleteOnSubmit(ct);
			}

			var defsToDelete = Definitions.Where(def => def.Concept == concept);
			Definitions.DeleteAllOnSubmit(defsToDelete);

			var others = Terms.Where(t => t.ReferenceConcept == concept);
			foreach (Term other in others)
			{
				other.ReferenceConcept = null;
			}

			Concepts.DeleteOnSubmit(concept);
		}

		/// <summary>
		/// The term's concept links are queued for deletion together with the term; an unknown id
		/// does nothing.
		/// </summary>
		internal void DeleteTermFromNode(XmlNode n)
		{
			string xid = n.GetID();
			int id = xid.ExtractID();
			Term term = Terms.Where(t => t.Id == id).SingleOrDefault();
			if (term == null)
				return;

			var ctToDelete = ConceptTerms.Where(ct => ct.Term == term);
			ConceptTerms.DeleteAllOnSubmit(ctToDelete);

			Terms.DeleteOnSubmit(term);
		}

		internal void DeleteUserFromNode(XmlNode n)
		{
			string xid = n.GetID();
			int id = xid.ExtractID();
			User user = Users.Where(u => u.Id == id).SingleOrDefault();
			if (user == null)
				return;

			Users.DeleteOnSubmit(user);
		}

		private void ProcessLocalizedDefinition(Concept concept, Language lang, IDictionary<string, string> definfo)
		{
			if (definfo.Count == 1)
			{
				AcquireDefinition(concept, lang, definfo["Definition"].ShrinkWhitespace(), null);
			}
			else if (definfo.Count == 2)
			{
				AcquireDefinition(concept, lang, definfo["Definition"].ShrinkWhitespace(), definfo["Source"].ShrinkWhitespace());
			}
		}

		/// <summary>
		/// The creator comes from usermap only when the node names one; otherwise it is set to
		/// null, replacing any earlier creator. A new object gets the node's date or the current
		/// time. An existing one gets the node's date even when that is null.
		/// </summary>
		private void ProcessCreation(IUserHolder uh, XmlNode node, Func<string, User> usermap, bool isNew)
		{
			User user = null;
			string name = node.GetTbxCreatorID();
			if (String.IsNullOrEmpty(name) == false)
				user = usermap(name);
			DateTime? value = node.GetTbxCreationDate();

			uh.Creator = user;
			uh.CreationDate = isNew ? value ?? DateTime.Now : value;
		}
		/// <summary>
		/// Unlike the creation date, the edit date falls back to the current time for both new and
		/// existing objects, so each import stamps an edit.
		/// </summary>
		private void ProcessEdit(IUserHolder uh, XmlNode node, Func<string, User> usermap)
		{
			User user = null;
			string name = node.GetTbxEditorID();
			if (String.IsNullOrEmpty(name) == false)
				user = usermap(name);
			DateTime? value = node.GetTbxEditDate();

			uh.Editor = user;
			uh.EditDate = value ?? DateTime.Now;
		}
	}
}
