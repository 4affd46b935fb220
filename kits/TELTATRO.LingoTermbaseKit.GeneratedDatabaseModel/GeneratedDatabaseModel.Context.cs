/*
 * Maps a termbase schema onto an Entity Framework ObjectContext and imports TBX-style XML into it.
 * ConceptFromXml handles each termEntry node and TermFromXml each tig node; the caller supplies
 * callbacks that resolve user, term and concept ids. Lookup rows such as subjects, languages,
 * genders, customers and projects are fetched or created through the Acquire methods. Most of
 * these call SaveChanges at once. AcquireExternalReference and AcquireDefinition only stage their
 * rows, so the caller must save the context afterwards. Warnings are counted in WarningCount and
 * reported through the optional ExecContext, and the Delete*FromNode methods stage removals keyed
 * by ids parsed from node ids.
 */
#pragma warning disable 1591

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Data.EntityClient;
    using System.Linq;
    using System.Text;
    using TELTATRO.CoreKit;
    using TELTATRO.LinqKit;
    using TELTATRO.Net3CoreKit;
    using TELTATRO.XmlKit;
    
    /// <summary>
    /// Object context whose entity container is named TemplateEntities; its entity set names must
    /// match the strings passed to CreateObjectSet and AddObject below.
    /// </summary>
    public class LingoTermbaseDataContextLite : SharedObjectContext 
    {
        #region enums
        #endregion

        #region delegates
        #endregion

        #region fields
        /// <summary>
        /// fields for ObjectSet properties
        /// </summary>
        private ObjectSet<Admin> _Admins;
        private ObjectSet<Concept> _Concepts;
        private ObjectSet<Customer> _Customers;
        private ObjectSet<Definition> _Definitions;
        private ObjectSet<ExternalReference> _ExternalReferences;
        private ObjectSet<Gender> _Genders;
        private ObjectSet<Language> _Languages;
        private ObjectSet<Location> _Locations;
        private ObjectSet<PartOfSpeech> _PartOfSpeeches;
        private ObjectSet<Project> _Projects;
        private ObjectSet<Subject> _Subjects;
        private ObjectSet<Term> _Terms;
        /// <summary>
        /// Backs the TermTypes property; the entity set itself is named TermTypes.
        /// </summary>
        private ObjectSet<TermType> _Types;
        private ObjectSet<Usage> _Usages;
        private ObjectSet<User> _Users;
        #endregion

        #region Execution Context

        /// <summary>
        /// The execution context used by the function(s) of this class
        /// to provide user interaction and error handling.
        /// </summary>
        public ExecContext ExecContext { get; set; }

        /// <summary>
        /// Count of errors met during an import; ResetCounts sets it back to zero.
        /// </summary>
        internal int ExceptionCount { get; set; }

        /// <summary>
        /// Incremented by TermFromXml when it skips an empty term or finds a context that lacks the
        /// term; ResetCounts clears it between runs.
        /// </summary>
        internal int WarningCount { get; set; }

        /// <summary>
        /// Writes to the "Output" channel of the execution context. Without a context the message
        /// is dropped rather than throwing.
        /// </summary>
        private void LogLine(string format, params object[] args)
        {
            if (ExecContext == null)
                return;

            ExecContext.LogLine("Output", format, args);
        }

        /// <summary>
        /// Reports through the execution context's exception log, and does nothing when no context
        /// is set. TermFromXml uses it for warnings as well as errors.
        /// </summary>
        private void LogException(string format, params object[] args)
        {
            if (ExecContext == null)
                return;

            ExecContext.LogException(format, args);
        }

        /// <summary>
        /// Clears both counters so that the next import starts counting from zero.
        /// </summary>
        internal void ResetCounts()
        {
            ExceptionCount = 0;
            WarningCount = 0;
        }

        #region Duplicated Subject
        /// <summary>
        /// Merges Subject objects that share a name, so that concepts with equal subject names end
        /// up pointing at a single Subject. Each concept is compared with every other concept. The
        /// result is the negation of noDupli, which is never changed, so it is false and callers
        /// that test for false go on to save.
        /// </summary>
        public bool HasDuplicatedSubject()
        {
            var noDupli = true;
            // Materialised once so the inner loop walks a fixed list while the outer loop
            // enumerates the Concepts set through its own query.
            var conList = Concepts.ToList();

            foreach (var concept in Concepts)
            {
                foreach (var conceptCompare in conList)
                {
                    // Make sure we are checking two different concepts
                    if (concept != conceptCompare && concept.Subject != null && conceptCompare.Subject != null &&
                        concept.Subject.Name == conceptCompare.Subject.Name && concept.Subject != conceptCompare.Subject)
                    {
                        // found a duplicated subject
                        var temp =
                            ExecuteStoreQuery<Subject>(
                                "SELECT s.* FROM [Subject] s WHERE s.[Name] = {0}",
                                concept.Subject.Name).FirstOrDefault();
                        // No stored subject carries this name, so both are unsaved; the compared
                        // concept's subject is removed and it takes the outer concept's subject.
                        if (temp == null)
                        {
                            Subjects.DeleteObject(conceptCompare.Subject);
                            conceptCompare.Subject = concept.Subject;
                        }
                        else
                        {
                            // Swaps the row read by the raw store query for the Subject instance
                            // the context tracks with the same id, so reassignments below use a
                            // tracked object.
                            foreach (var subject in Subjects)
                            {
                                if (subject.id == temp.id)
                                    temp = subject;
                            }

                            // Every concept whose subject has this name but a different id loses
                            // that subject and is moved to the stored one. For example, subjects
                            // with ids 4 and 9 both named "Law" and a stored id of 4 leave every
                            // such concept on subject 4.
                            foreach (var concList in conList)
                            {
                                if (concList.Subject != null && concList.Subject.Name == temp.Name && concList.subject_id != temp.id)
                                {
                                    Subjects.DeleteObject(concList.Subject);
                                    concList.Subject = temp;
                                }
                            }
                        }
                    }
                }
            }
            foreach (var subject in Subjects)
            {
                
            }
            return !noDupli;
        }
        #endregion


        #endregion

        #region Fields  

        /// <summary>
        /// Optimization for database write performance.
        /// </summary>
        List<Definition> DefinitionCache { get; set; }

        /// <summary>
        /// Optimization for database write performance.
        /// </summary>
        Dictionary<string, Customer> CustomerCache { get; set; }

        Dictionary<Type, Dictionary<string, Object>> Cache { get; set; }


        #endregion


        /// <summary>
        /// Returns the TermType with exactly this code, creating and saving one if none is stored.
        /// It returns null for a null or empty code, so a missing TBX value leaves the term without
        /// a type.
        /// </summary>
        TermType AcquireTermType(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var codeTrimmed = code;

            // This is a store query, so a TermType added but not yet saved would not be found.
            // That is why new rows are saved right away.
            var result = TermTypes.Where(tt => tt.Code == codeTrimmed).FirstOrDefault();
            if (result == null)
            {
                result = new TermType();
                result.Code = codeTrimmed;
                TermTypes.AddObject(result);

                // The subject merge runs before every save in the Acquire methods. SaveChanges
                // writes every pending change in the context, including staged terms and concepts,
                // and not only the new row.
                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for part of speech by exact code. It follows the same pattern as
        /// AcquireTermType: null for an empty code, otherwise the row is created and saved when
        /// missing.
        /// </summary>
        PartOfSpeech AcquirePartOfSpeech(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var codeTrimmed = code;

            var result = PartOfSpeeches.Where(pos => pos.Code == codeTrimmed).FirstOrDefault();
            if (result == null)
            {
                result = new PartOfSpeech();
                result.Code = codeTrimmed;
                PartOfSpeeches.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Finds or stages an ExternalReference matching both target and display text. It returns
        /// null when the target is null or empty, whatever the display text.
        /// </summary>
        internal ExternalReference AcquireExternalReference(string target, string displaytext)
        {
            if (string.IsNullOrEmpty(target))
                return null;

            // Entities added in this context are searched first because a LINQ to Entities query
            // reads only the store. This method does not save, so a reference created moments
            // earlier exists only in the ObjectStateManager.
            var result = ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Added)
                .Select(entry => entry.Entity).OfType<ExternalReference>()
                .Where(xref => xref.Target == target && xref.DisplayText == displaytext).FirstOrDefault()
                ?? ExternalReferences.Where(xref => xref.Target == target && xref.DisplayText == displaytext).FirstOrDefault();
            // A new reference is only added to the context. It reaches the database on the next
            // SaveChanges, which may come from another Acquire call.
            if (result == null) 
            {
                result = new ExternalReference();
                result.Target = target;
                result.DisplayText = displaytext;
                ExternalReferences.AddObject(result);
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for a location by exact code; the new row is saved immediately so later
        /// store queries can see it.
        /// </summary>
        internal Location AcquireLocation(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var result = Locations.Where(loc => loc.Code == code).FirstOrDefault();
            if (result == null)
            {
                result = new Location();
                result.Code = code;
                Locations.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Matches on Project.Name, although the parameter is called code. It creates and saves a
        /// project when none has that name.
        /// </summary>
        internal Project AcquireProject(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var result = Projects.Where(proj => proj.Name == code).FirstOrDefault();
            if (result == null)
            {
                result = new Project();
                result.Name = code;
                Projects.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for a customer by name, saved on creation. TermFromXml only calls it when
        /// the customer text is non-empty.
        /// </summary>
        internal Customer AcquireCustomer(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            Customer result = null;
            result = Customers.Where(cust => cust.Name == code).FirstOrDefault();

            if (result == null)
            {
                result = new Customer();
                result.Name = code;
                Customers.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for a gender by exact code, returning null when the code is empty.
        /// </summary>
        Gender AcquireGender(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var result = Genders.Where(gen => gen.Code == code).FirstOrDefault();
            if (result == null)
            {
                result = new Gender();
                result.Code = code;
                Genders.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for a usage by exact code. Because an empty code yields null, a tig
        /// without a usage clears any usage the term had before.
        /// </summary>
        internal Usage AcquireUsage(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var result = Usages.Where(use => use.Code == code).FirstOrDefault();
            if (result == null)
            {
                result = new Usage { Code = code };
                Usages.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Get-or-create for a user by name alone. Unlike the other Acquire methods it has no
        /// empty-name check, so a null or empty name is looked up and stored as given.
        /// </summary>
        User AcquireUser(string name)
        {
            var result = Users.Where(user => user.Name == name).FirstOrDefault();
            if (result == null)
            {
                result = new User { Name = name };
                Users.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Convenience overload for a concept-level definition, meaning one with no language.
        /// </summary>
        internal Definition AcquireDefinition(Concept concept, string definitionText, string source)
        {
            return AcquireDefinition(concept, null, definitionText, source);
        }

        /// <summary>
        /// Returns the definition for this concept and language, creating it when needed, and sets
        /// its content and source. A null language means the concept-wide definition, stored with a
        /// NULL language_id.
        /// </summary>
        internal Definition AcquireDefinition(Concept concept, Language language, string definitionText, string source)
        {
            // Enumerating Definitions queries the store for every definition. A match found here
            // is returned at once, and on this path Content and Source are left unchanged.
            foreach (var item in Definitions)
            {
                if (item.concept_id == concept.id)
                {
                    if (language != null)
                    {
                        if (item.language_id != language.id)
                        {
                            continue;
                        }
                    }
                    else if (item.language_id != null)
                    {
                        continue;
                    }

                    return item;
                }
            }
            
            // Builds the query text from integer ids. For concept 7 and no language it reads "...
            // WHERE d.[concept_id] = 7 AND d.[language_id] is NULL"; with language 3 it ends in "=
            // 3".
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("SELECT d.* FROM [Definition] d WHERE d.[concept_id] = {0} AND d.[language_id]", concept.id);
            if (language == null)
            {
                builder.Append(" is NULL");
            }
            else
            {
                builder.AppendFormat(" = {0}", language.id);
            }
            var queryResult = ExecuteStoreQuery<Definition>(builder.ToString());
            // SingleOrDefault throws if the store holds more than one definition for the same
            // concept and language pair.
            var result = queryResult.SingleOrDefault();

            if (result == null)
            {
                // DefinitionCache holds definitions created here but not yet saved, since store
                // queries cannot see them. The first call only creates the empty list, so there is
                // nothing to search yet.
                if (DefinitionCache == null)
                    DefinitionCache = new List<Definition>();
                else
                {
                    // Matched by reference on the Concept and Language objects, so two calls for
                    // the same unsaved concept share one Definition.
                    result =
                        DefinitionCache.Where(cached => cached.Concept == concept && cached.Language == language).SingleOrDefault();
                }
                if (result == null)
                {
                    result = new Definition();
                    result.Concept = concept;
                    result.Language = language;
                    Definitions.AddObject(result);

                    DefinitionCache.Add(result);
                }
            }
            // Content is always overwritten on the query and create paths. An empty or null source
            // is stored as null.
            result.Content = definitionText;

            if (string.IsNullOrEmpty(source)) {
                result.Source = null;
            }
            else {
                result.Source = source;
            }

            return result;
        }

        /// <summary>
        /// Get-or-create for a subject by exact name, saved on creation. The save first runs
        /// HasDuplicatedSubject, which may rewire concepts sharing a subject name.
        /// </summary>
        internal Subject AcquireSubject(string p)
        {
            if (string.IsNullOrEmpty(p))
                return null;

            var result = Subjects.Where(sub => sub.Name == p).FirstOrDefault();
            if (result == null)
            {
                result = new Subject();
                result.Name = p;
                Subjects.AddObject(result);
                
                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves a language code to a stored Language, creating one named after the shared XML
        /// language table entry when none is stored.
        /// </summary>
        internal Language AcquireLanguage(string code)
        {
            var lang =
                TELTATRO.XmlKit.XmlLanguageManager.Shared.Where(xl => xl.Code == code).Select(xl => xl.Language).FirstOrDefault();

            // Prefix match: a code of "en" can return a stored language with code "en-US",
            // whichever the query returns first.
            var result = Languages.Where(lang2 => lang2.Code.StartsWith(code)).FirstOrDefault();
            if (result == null)
            {
                result = new Language();
                result.Code = code;
                // When the code is not in the shared language table, the code itself becomes the
                // display name.
                result.Name = lang ?? code;
                Languages.AddObject(result);

                if (HasDuplicatedSubject() == false)
                {
                    SaveChanges();
                }
            }
            return result;
        }


        /// <summary>
        /// Builds or updates a Term from a tig node. It first looks for an existing term by TBX id
        /// and then by language, phrase, gender and type. Then it copies every TBX field onto the
        /// term, resolves cross references through the terms and concepts callbacks, and sets
        /// creator and editor through the users callback. It returns null for nodes that are not
        /// tig or have no term text.
        /// </summary>
        internal Term TermFromXml
        (
            System.Xml.XmlNode tig, 
            Language lang, 
            Func<string, User> users, 
            Func<object, string, string, Term> terms, 
            Func<object, string, string, Concept> concepts
        )
        {
            // Node name check is case-sensitive; any other element yields null without a warning.
            if (tig.Name != "tig")
                return null;

            var phrase = tig.GetTbxTermText().ShrinkWhitespace();

            // Whitespace-only text shrinks to empty, so it is skipped here and counted as a
            // warning.
            if (string.IsNullOrEmpty(phrase))
            {
                LogException("Found empty term in TBX file; ignoring...");
                WarningCount += 1;
                return null;
            }

            var id = tig.GetAttributeString("id", string.Empty);

            Term result = null;

            // Get the gender, POS and type, used in both find & create case.
            var gender = string.IsNullOrEmpty(tig.GetTbxGender()) 
                ? null 
                : AcquireGender(tig.GetTbxGender());
            // Gender, part of speech and type are resolved before the term is found. Any missing
            // lookup rows are created and saved even when the term is then deleted.
            var pos = AcquirePartOfSpeech(tig.GetTbxPartOfSpeech());
            var type = AcquireTermType(tig.GetTbxTermType());

            // Only ids with the "tid" prefix name a stored term; ExtractID parses the numeric id
            // from them.
            if (id.StartsWith("tid"))
            {
                var actualid = id.ExtractID();
                result = Terms.Where(t => t.id == actualid).SingleOrDefault();
                if (result != null)
                {
                    // A term marked for deletion is staged for removal and still returned, so
                    // callers receive the deleted entity rather than null.
                    if (tig.ShouldDelete())
                    {
                        Terms.DeleteObject(result);
                        return result;
                    }
                }
            }

            Term existingTerm = null;
            // Enumerating Terms loads every stored term. A match needs the same Language object
            // and exact phrase, while a null gender or type in the file accepts any value on the
            // stored term.
            foreach (Term t in Terms)
            {
                if (t.Language == lang && t.Phrase == phrase)
                {
                    if (gender == null || t.Gender == gender)
                    {
                        if (type == null || t.TermType == type)
                        {
                            existingTerm = t;
                            break;
                        }
                    }
                }
            }

            // A phrase match takes precedence over the term found by id. If neither matched, a new
            // term is created; if only the id matched, that term is kept with its IsNew flag
            // unchanged.
            if (existingTerm != null) 
            {
                result = existingTerm;
                result.IsNew = false;
            }
            else if (result == null)
            {
                result = new Term();
                result.IsNew = true;
            }

            string temp;

            temp = tig.GetTbxUsage();
            result.Usage = AcquireUsage(temp);

            result.PartOfSpeech = pos;
            result.TermType = type;
            result.Gender = gender;
            result.Phrase = phrase;
            if (lang != null)
            {
                result.Language = lang;
            }

            temp = tig.GetTbxLocation();
            result.Location = AcquireLocation(temp);

            result.Geography = tig.GetTbxGeography().ShrinkWhitespace();
            result.Context = tig.GetTbxContext().ShrinkWhitespace();

            // Case-insensitive check: the phrase "Gear" in the context "change the gear oil"
            // passes, while a context without it is logged and counted as a warning.
            if (!String.IsNullOrEmpty(result.Context) && !(result.Context.ContainsIgnoreCase(result.Phrase)))
            {
                LogException("The context (\"{0}\") does not contain the imported term (\"{1}\")",result.Context, result.Phrase);
                WarningCount += 1;
            }

            temp = tig.GetTbxExternalReferenceTarget();
            // From here on phrase is reused for other text, so it no longer holds the term text;
            // result.Phrase was already set above.
            phrase = tig.GetTbxExternalReferenceText();
            result.ExternalReference = AcquireExternalReference(temp, phrase);
            
            temp = tig.GetTbxReferenceTarget();
            if (!string.IsNullOrEmpty(temp))
            {
                // The terms callback receives the term, its TBX id and the reference target. A
                // term found there wins over any concept with the same reference.
                var termRef = terms(result, id, temp);
                if (termRef != null)
                {
                    result.ReferenceTerm = termRef;
                }
                else
                {
                    // Otherwise, try to find a concept
                    var con = concepts(result, id, temp);
                    // Inside the referenced concept, the term whose phrase equals the reference
                    // text becomes the target. SingleOrDefault throws when two terms of that
                    // concept share that phrase.
                    if (con != null)
                    {
                        // Either... or, find the term directly.
                        var cterm = (from ot in con.GetTerms()
                                    where ot.Phrase == tig.GetTbxReferenceText().ShrinkWhitespace()
                                    select ot).SingleOrDefault();
                        // Only the found reference field is set. The other one keeps whatever
                        // value it had from an earlier import.
                        if (cterm != null)
                        {
                            result.ReferenceTerm = cterm;
                        }
                        else
                        {
                            result.ReferenceConcept = con;
                        }
                    }
                    
                }
            }
            else
            {
                // A tig without a reference target clears both reference fields.
                result.ReferenceTerm = null;
                result.ReferenceConcept = null;
            }
            
            result.Source = tig.GetTbxSource();

            phrase = tig.GetTbxCustomer().ShrinkWhitespace();
            // An empty customer leaves the term's existing customer in place, while an empty
            // project below clears it because AcquireProject returns null.
            if (phrase != "")
            {
                result.Customer = AcquireCustomer(phrase);
            }

            phrase = tig.GetTbxProject().ShrinkWhitespace();
            result.Project = AcquireProject(phrase);


            // Creation details are set first, using IsNew to decide whether a missing creation
            // date defaults to now. ProcessEdit then always stamps the editor and edit date.
            ProcessCreation(result, tig, users, result.IsNew);
            ProcessEdit(result, tig, users);

            // Assigning tracked lookup entities above can already bring a new term into the
            // context. It is only added while still Detached, so it is not added twice.
            if (result.IsNew && result.EntityState == System.Data.EntityState.Detached)
            {
                Terms.AddObject(result);
            }
            return result;
        }


        /// <summary>
        /// Resolves a refObject node to a User matched on all three of name, email and role,
        /// creating or deleting it according to the node's delete mark.
        /// </summary>
        internal User UserFromXml(System.Xml.XmlNode refObject)
        {
            if (refObject.Name != "refObject")
                return null;

            // Each field comes from the child whose type attribute is fn, email or role. A missing
            // child gives null, and null then takes part in the match.
            var specific = refObject.LookupChildWithAttribute("type", "fn");
            var name = specific == null ? null : specific.InnerText.ShrinkWhitespace();
            specific = refObject.LookupChildWithAttribute("type", "email");
            var email = specific == null ? null : specific.InnerText.ShrinkWhitespace();
            specific = refObject.LookupChildWithAttribute("type", "role");
            var role = specific == null ? null : specific.InnerText.ShrinkWhitespace();

            // SingleOrDefault throws when more than one stored user has the same name, email and
            // role.
            var result = Users.Where(user => user.Name == name && user.Email == email && user.Role == role).SingleOrDefault();
            if (result == null) 
            {
                // A new user is only staged, not saved. A missing user marked for deletion yields
                // null.
                if (!refObject.ShouldDelete())
                {
                    result = new User();
                    result.Name = name;
                    result.Email = email;
                    result.Role = role;
                    Users.AddObject(result);
                }
            }
            else
            {
                // The deleted user is still returned to the caller.
                if (refObject.ShouldDelete())
                {
                    Users.DeleteObject(result);
                }
            }
            return result;
        }


        /// <summary>
        /// Builds or updates a Concept from a termEntry node. isNew reports whether a concept was
        /// created instead of found. Terms of each langSet are resolved through the terms callback,
        /// and stored terms vote on which concept to reuse. Subject, references, images,
        /// definitions and user stamps are then applied.
        /// </summary>
        internal Concept ConceptFromXml
        (
            System.Xml.XmlNode termentry, 
            Func<string, User> users, 
            Func<object, string, string, Term> terms, 
            Func<object, string, string, Concept> concepts,
            out bool isNew
        )
        {
            // Set before the name check so the out parameter is false on every early return.
            isNew = false;

            if (termentry.Name != "termEntry")
                return null;

            Concept result = null;
            var id = termentry.GetAttributeString("id", string.Empty);

            // An "eid" id names a stored concept. Deleting it stages the removal and returns null
            // with isNew false.
            if (id.StartsWith("eid"))
            {
                var actualid = id.ExtractID();
                result = Concepts.Where(conc => conc.id == actualid).SingleOrDefault();
                if (termentry.ShouldDelete())
                {
                    if (result != null)
                        Concepts.DeleteObject(result);
                    return null;
                }
                // An eid that matches no stored concept is treated as new.
                isNew = result == null;
            }
            else
            {
                isNew = true;
            }

            // Reuses these nodes later for localized definitions. langSets marked for deletion
            // have their terms removed instead of being resolved.
            var langSets = termentry.LookupChildren("langSet");
            IDictionary<System.Xml.XmlNode, Term> langTerms = new Dictionary<System.Xml.XmlNode, Term>();
            IEnumerable<Concept> intersection = null;
            foreach (System.Xml.XmlNode langSet in langSets) 
            {
                if (langSet.ShouldDelete())
                {
                    DeleteLangSet(langSet);
                }
                else
                {
                    var tigs = langSet.LookupChildren("tig");
                    foreach (System.Xml.XmlNode tig in tigs)
                    {
                        // Keyed by the XML node itself, so each tig is resolved once. The callback
                        // gets the concept, which is still null for a new entry.
                        if (!langTerms.ContainsKey(tig))
                        {
                            // A tig without its own id falls back to the entry id.
                            var tid = tig.GetAttributeString("id", id);
                            var nterm = terms(result, id, tid);
                            {
                                if (nterm != null)
                                {
                                    langTerms[tig] = nterm;
                                    // Only stored terms (id above zero) take part. The
                                    // intersection keeps the concepts shared by all of them: terms
                                    // in concepts {3,5} and {5,9} leave {5}.
                                    if (nterm.id > 0)
                                    {
                                        if (intersection == null)
                                        {
                                            intersection = nterm.GetConcepts();
                                        }
                                        else
                                        {
                                            intersection = intersection.Intersect(nterm.GetConcepts());
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // For a new entry, the first concept shared by all stored terms is reused and isNew
            // becomes false. With no stored terms, or an empty intersection, a fresh Concept is
            // created.
            if (isNew)
            {
                if (intersection != null)
                {
                    foreach (var intro in intersection)
                    {
                        isNew = false;
                        result = intro;
                        break;
                    }
                }
                if (result == null)
                {
                    result = new Concept();
                }
            }
            // Links each term and the concept in both directions through ConceptTerms.
            foreach (var term in langTerms.Values)
            {
                result.ConceptTerms.Add(term);
                term.ConceptTerms.Add(result);
            }

            var subject = termentry.GetTbxSubject();
            // An empty subject gives null and clears the concept's subject.
            result.Subject = AcquireSubject(subject);

            {
                var refid = termentry.GetTbxReferenceTarget();
                {
                    // Reference resolution tries a term first and then a concept. With no target,
                    // both references are cleared.
                    if (!string.IsNullOrEmpty(refid))
                    {
                        var extRef = terms(result, id, refid);
                        if (extRef != null) {
                            result.ReferenceTerm = extRef;
                        }
                        else
                        {
                            var extCon = concepts(result, id, refid);
                            if (extCon != null)
                            {
                                result.ReferenceConcept = extCon;
                            }
                        }
                    }
                    else
                    {
                        result.ReferenceTerm = null;
                        result.ReferenceConcept = null;                            
                    }
                }
            }

            {
                string target, displayText;
                target = termentry.GetTbxExternalReferenceTarget();
                displayText = termentry.GetTbxExternalReferenceText();
                // Cross-reference and image both become ExternalReference rows; an empty target
                // sets them to null.
                result.Xref = AcquireExternalReference(target, displayText);

                target = termentry.GetTbxImageTarget();
                displayText = termentry.GetTbxImageText();
                result.Image = AcquireExternalReference(target, displayText);
            }

            {
                var tbxdef = termentry.GetTbxDefinition();
                // The definition dictionary is used only with one entry (text alone) or two (text
                // and source); any other count leaves definitions untouched.
                if (tbxdef.Count == 1)
                {
                    AcquireDefinition(result, tbxdef["Definition"].ShrinkWhitespace(), null);
                }
                else if (tbxdef.Count == 2)
                {
                    AcquireDefinition(result, tbxdef["Definition"].ShrinkWhitespace(), tbxdef["Source"].ShrinkWhitespace());
                }


                // Runs after definitions so the concept's creator, creation date, editor and edit
                // date reflect this entry.
                ProcessCreation(result, termentry, users, isNew);
                ProcessEdit(result, termentry, users);


                // Each langSet with definition data gets a definition tied to its language through
                // AcquireDefinition.
                foreach (System.Xml.XmlNode lsNode in langSets)
                {
                    var ldefn = lsNode.GetTbxDefinition();
                    if (ldefn != null && ldefn.Count > 0)
                    {
                        var lang = LanguageFromXml(lsNode);
                        ProcessLocalizedDefinition(result, lang, ldefn);
                    }
                }

                // A concept is added only when new and unsaved; id 0 marks a concept not yet
                // written to the store.
                if (isNew && result.id == 0)
                {
                    Concepts.AddObject(result);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns null when the node has no TBX language; otherwise it finds or creates the
        /// language by code.
        /// </summary>
        internal Language LanguageFromXml(System.Xml.XmlNode node)
        {
            var xl = node.GetTbxLanguage();
            if (xl == null)
                return null;

            return AcquireLanguage(xl.Code);
        }

        /// <summary>
        /// Stages removal of the stored terms of a langSet marked for deletion. Only tig
        /// descendants with an id starting with "tid" count, and ids with no stored term are
        /// skipped.
        /// </summary>
        private void DeleteLangSet(System.Xml.XmlNode langSet)
        {
            var termIds = langSet.LookupDescendantsWithAttribute("tig", "id");
            var extractedIds = termIds.Cast<System.Xml.XmlNode>()
                .Select(n => new {node=n, nid=n.GetAttributeString("id", null)})
                .Where(c => c.nid != null && c.nid.StartsWith("tid"))
                .Select(c => c.nid.ExtractID());

            foreach (var id in extractedIds)
            {
                var term = Terms.Where(term2 => term2.id == id).SingleOrDefault();
                if (term != null)
                    Terms.DeleteObject(term);
            }
        }

        /// <summary>
        /// Stages deletion of the concept whose id is parsed from the node. Its definitions are
        /// removed and its own term reference and incoming term references are cleared first, so no
        /// definition or term is left pointing at it. Missing concepts are ignored.
        /// </summary>
        internal void DeleteConceptFromNode(System.Xml.XmlNode n)
        {
            var id = n.GetID().ExtractID();

            var concept = Concepts.Where(concept2 => concept2.id == id).SingleOrDefault();
            if (concept == null)
                return;

            if (concept.ReferenceTerm != null)
            {
                concept.ReferenceTerm = null;
            }

            var conceptId = concept.id;
            var defs = Definitions.Where(def => def.concept_id == conceptId).ToList();
            foreach (var def in defs)
            {
                Definitions.DeleteObject(def);
            }

            {
                // Clears ReferenceConcept on every term that points at this concept before the
                // concept itself is deleted.
                var terms = Terms.Where(t => t.ReferenceConcept.id == conceptId).ToList();
                foreach (var term in terms)
                {
                    term.ReferenceConcept = null;
                }

                Concepts.DeleteObject(concept);
            }

        }


        /// <summary>
        /// Stages deletion of the term whose id comes from the node; an unknown id does nothing
        /// until SaveChanges is called anyway.
        /// </summary>
        internal void DeleteTermFromNode(System.Xml.XmlNode n)
        {
            var id = n.GetID().ExtractID();
            var term = Terms.Where(term2 => term2.id == id).SingleOrDefault();
            if (term == null)
                return;

            Terms.DeleteObject(term);
        }

        /// <summary>
        /// Stages deletion of the user whose id comes from the node; an unknown id is ignored.
        /// </summary>
        internal void DeleteUserFromNode(System.Xml.XmlNode n)
        {
            var id = n.GetID().ExtractID();
            var user = Users.Where(user2 => user2.id == id).SingleOrDefault();
            if (user == null)
                return;

            Users.DeleteObject(user);
        }

        /// <summary>
        /// Applies a language-specific definition with the same one- or two-entry rule as
        /// concept-level definitions.
        /// </summary>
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
        /// Sets creator and creation date on a concept or term. A missing creator id clears
        /// Creator.
        /// </summary>
        private void ProcessCreation(IUserHolder uh, System.Xml.XmlNode node, Func<string, User> usermap, bool isNew)
        {
            User user = null;
            var creator = node.GetTbxCreatorID();

            if (!string.IsNullOrEmpty(creator))
            {
                user = usermap(creator);
            }

            var creationDate = node.GetTbxCreationDate();

            uh.Creator = user;
            // A new entity without a date gets the current time. An existing entity takes the
            // file's date even when it is null, so a missing date clears it.
            uh.CreationDate = isNew ? (creationDate ?? DateTime.Now) : creationDate;
        }

        /// <summary>
        /// Sets editor and edit date; a missing editor id clears Editor.
        /// </summary>
        private void ProcessEdit(IUserHolder uh, System.Xml.XmlNode node, Func<string, User> usermap)
        {
            User user = null;
            var editor = node.GetTbxEditorID();

            if (!string.IsNullOrEmpty(editor))
            {
                user = usermap(editor);
            }

            var editDate = node.GetTbxEditDate();

            uh.Editor = user;
            // The edit date is always set, falling back to now when the file has none.
            uh.EditDate = editDate ?? DateTime.Now;
        }


        /// <summary>
        /// Uses the connection string named TemplateEntities from configuration. Lazy loading lets
        /// reads such as concept.Subject and t.Language load related rows on first access, which
        /// the import loops depend on.
        /// </summary>
        public LingoTermbaseDataContextLite() : 
            base("name=TemplateEntities", "TemplateEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Accepts an explicit entity connection string for the same TemplateEntities container.
        /// </summary>
        public LingoTermbaseDataContextLite(string connectionString) : 
            base(connectionString, "TemplateEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Wraps an existing EntityConnection, with lazy loading enabled as in the other
        /// constructors.
        /// </summary>
        public LingoTermbaseDataContextLite(EntityConnection connection) : 
            base(connection, "TemplateEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #region ObjectSet Properties
        /// <summary>
        /// Each ObjectSet property creates its set on first access and then reuses it for the life
        /// of this context.
        /// </summary>
        public ObjectSet<Admin> Admins
        {
            get
            {
                if ((_Admins == null))
                {
                    _Admins = base.CreateObjectSet<Admin>("Admins");
                }
                return _Admins;
            }
        }

        public ObjectSet<Concept> Concepts
        {
            get
            {
                if ((_Concepts == null))
                {
                    _Concepts = base.CreateObjectSet<Concept>("Concepts");
                }
                return _Concepts;
            }
        }

        public ObjectSet<Customer> Customers
        {
            get
            {
                if ((_Customers == null))
                {
                    _Customers = base.CreateObjectSet<Customer>("Customers");
                }
                return _Customers;
            }
        }

        public ObjectSet<Definition> Definitions
        {
            get
            {
                if ((_Definitions == null))
                {
                    _Definitions = base.CreateObjectSet<Definition>("Definitions");
                }
                return _Definitions;
            }
        }

        public ObjectSet<ExternalReference> ExternalReferences
        {
            get
            {
                if ((_ExternalReferences == null))
                {
                    _ExternalReferences = base.CreateObjectSet<ExternalReference>("ExternalReferences");
                }
                return _ExternalReferences;
            }
        }

        public ObjectSet<Gender> Genders
        {
            get
            {
                if ((_Genders == null))
                {
                    _Genders = base.CreateObjectSet<Gender>("Genders");
                }
                return _Genders;
            }
        }

        public ObjectSet<Language> Languages
        {
            get
            {
                if ((_Languages == null))
                {
                    _Languages = base.CreateObjectSet<Language>("Languages");
                }
                return _Languages;
            }
        }

        public ObjectSet<Location> Locations
        {
            get
            {
                if ((_Locations == null))
                {
                    _Locations = base.CreateObjectSet<Location>("Locations");
                }
                return _Locations;
            }
        }

        public ObjectSet<PartOfSpeech> PartOfSpeeches
        {
            get
            {
                if ((_PartOfSpeeches == null))
                {
                    _PartOfSpeeches = base.CreateObjectSet<PartOfSpeech>("PartOfSpeeches");
                }
                return _PartOfSpeeches;
            }
        }

        public ObjectSet<Project> Projects
        {
            get
            {
                if ((_Projects == null))
                {
                    _Projects = base.CreateObjectSet<Project>("Projects");
                }
                return _Projects;
            }
        }

        public ObjectSet<Subject> Subjects
        {
            get
            {
                if ((_Subjects == null))
                {
                    _Subjects = base.CreateObjectSet<Subject>("Subjects");
                }
                return _Subjects;
            }
        }

        public ObjectSet<Term> Terms
        {
            get
            {
                if ((_Terms == null))
                {
                    _Terms = base.CreateObjectSet<Term>("Terms");
                }
                return _Terms;
            }
        }

        /// <summary>
        /// Exposes the TermTypes set, cached in the _Types field.
        /// </summary>
        public ObjectSet<TermType> TermTypes
        {
            get
            {
                if ((_Types == null))
                {
                    _Types = base.CreateObjectSet<TermType>("TermTypes");
                }
                return _Types;
            }
        }

        public ObjectSet<Usage> Usages
        {
            get
            {
                if ((_Usages == null))
                {
                    _Usages = base.CreateObjectSet<Usage>("Usages");
                }
                return _Usages;
            }
        }
        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }
        #endregion

        #region AddTo Methods


        /// <summary>
        /// Each AddTo method adds an entity to the set named by its string, which must match the
        /// set names used by the properties above.
        /// </summary>
        public void AddToAdmins(Admin admin)
        {
            base.AddObject("Admins", admin);
        }

        public void AddToConcepts(Concept concept)
        {
            base.AddObject("Concepts", concept);
        }

        public void AddToCustomers(Customer customer)
        {
            base.AddObject("Customers", customer);
        }

        public void AddToDefinitions(Definition definition)
        {
            base.AddObject("Definitions", definition);
        }

        public void AddToExternalReferences(ExternalReference externalReference)
        {
            base.AddObject("ExternalReferences", externalReference);
        }

        public void AddToGenders(Gender gender)
        {
            base.AddObject("Genders", gender);
        }

        public void AddToLanguages(Language language)
        {
            base.AddObject("Languages", language);
        }

        public void AddToLocations(Location location)
        {
            base.AddObject("Locations", location);
        }

        public void AddToPartOfSpeeches(PartOfSpeech partOfSpeech)
        {
            base.AddObject("PartOfSpeeches", partOfSpeech);
        }

        public void AddToProjects(Project project)
        {
            base.AddObject("Projects", project);
        }

        public void AddToSubjects(Subject subject)
        {
            base.AddObject("Subjects", subject);
        }

        public void AddToTerms(Term term)
        {
            base.AddObject("Terms", term);
        }

        public void AddToTypes(TermType termType)
        {
            base.AddObject("TermTypes", termType);
        }

        public void AddToUsages(Usage usage)
        {
            base.AddObject("Usages", usage);
        }

        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }
        #endregion
    }
}

#pragma warning restore 1591
