/*
 * Extension methods that walk the concept–term link rows and turn database entities into TBX-style
 * XML nodes. Concept.ToXml builds a termEntry from its concept-level fields, then groups the
 * concept's terms by language into langSet elements, each filled by Term.ToXml. Creation and edit
 * details both go through GetTransactionInfoXml, which differs only in the transaction type text.
 * Element ids use the prefixes "tid", "eid" and "uid", and the cross-reference targets built here
 * reuse the same prefixes so they point back at those ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.XmlKit;
using System.Data.Linq;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// Projects each link row in ConceptTerms to its Term; the query is deferred, so it runs
		/// only when the result is enumerated.
		/// </summary>
		public static IEnumerable<Term> GetTerms(this Concept concept)
		{
			var terms = from ct in concept.ConceptTerms
						select ct.Term;

			return terms;
		}

		/// <summary>
		/// Mirror of GetTerms, projecting each of the term's link rows to its Concept, also
		/// deferred.
		/// </summary>
		public static IEnumerable<Concept> GetConcepts(this Term term)
		{
			var concepts = from ct in term.ConceptTerms
						   select ct.Concept;

			return concepts;
		}

		public static XmlNode ToXml(this Term term)
		{
			XmlNode tig = XmlNodeCreator.SafeCreate("tig").Node;
			// The id is "tid" plus the database id, so Id 42 gives "tid42", the same string
			// GetReferenceTermXml and the reference target below produce for a term.
			tig.SetID(string.Format("tid{0}", term.Id));

			tig.SetTbxTermText(term.Phrase);

			// Each optional lookup is written through its setter in both branches, passing the
			// Code when the entity exists and null otherwise.
			if (term.PartOfSpeech != null)
			{
				tig.SetTbxPartOfSpeech(term.PartOfSpeech.Code);
			}
			else
			{
                tig.SetTbxPartOfSpeech(null);
			}

			if (term.TermType != null)
			{
				tig.SetTbxTermType(term.TermType.Code);
			}
			else
			{
                tig.SetTbxTermType(null);
			}
			if (term.Gender != null)
			{
				tig.SetTbxGender(term.Gender.Code);
			}
			else
			{
                tig.SetTbxGender(null);
			}

			tig.SetTbxGeography(term.Geography);

			if (term.Location != null)
			{
				tig.SetTbxLocation(term.Location.Code);
			}
			else
			{
                tig.SetTbxLocation(null);
			}

			tig.SetTbxContext(term.Context);
			
			// The group is added when either the user or the date is present;
			// GetTransactionInfoXml then leaves out whichever half is null.
			if (term.Creator != null || term.CreationDate != null)
			{
				tig.AppendChild(GetCreationInfoXml(term.Creator, term.CreationDate));
			}
			if (term.Editor != null || term.EditDate != null)
			{
				tig.AppendChild(GetEditInfoXml(term.Editor, term.EditDate));
			}
			
			// A reference term wins over a reference concept; the concept is looked at only when
			// there is no reference term, and its target uses the "eid" prefix that Concept.ToXml
			// gives termEntry ids.
			if (term.ReferenceTerm != null)
			{
				tig.SetTbxReferenceTarget(string.Format("tid{0}", term.ReferenceTerm.Id));
				tig.SetTbxReferenceText(term.ReferenceTerm.ToString());
			}
			else
			{
				// The target is first set to null, then overwritten if a reference concept exists.
				tig.SetTbxReferenceTarget(null);
				if (term.ReferenceConcept != null)
				{
					tig.SetTbxReferenceTarget(string.Format("eid{0}", term.ReferenceConcept.Id));
					tig.SetTbxReferenceText(term.ReferenceConcept.ToString());
				}
			}

			if (term.ExternalReference != null)
			{
				tig.AppendChild(GetExternalReferenceXml(term.ExternalReference));
			}

			tig.SetTbxSource(term.Source);

			if (term.Customer != null)
			{
				tig.SetTbxCustomer(term.Customer.Name);
			}
			else
			{
				tig.SetTbxCustomer(null);
			}
			if (term.Project != null)
			{
				tig.SetTbxProject(term.Project.Name);
			}
			else
			{
				tig.SetTbxProject(null);
			}
			if (term.Usage != null)
			{
				tig.SetTbxUsage(term.Usage.Code);
			}
			else
			{
				tig.SetTbxUsage(null);
			}
			return tig;
		}

		/// <summary>
		/// Each of these small helpers returns a single element whose type attribute names the
		/// category and whose text is the entity's Code or Name.
		/// </summary>
		public static XmlNode ToXml(this Location loc)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "termLocation");
			node.InnerText = loc.Code;
			return node;
		}

		public static XmlNode ToXml(this Customer customer)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("admin").Node;
			node.SetAttributeString("type", "customerSubset");
			node.InnerText = customer.Name;
			return node;
		}

		public static XmlNode ToXml(this Project project)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("admin").Node;
			node.SetAttributeString("type", "projectSubset");
			node.InnerText = project.Name;
			return node;
		}

		public static XmlNode ToXml(this Gender gender)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "grammaticalGender");
			node.InnerText = gender.Code;
			return node;
		}

		public static XmlNode ToXml(this Usage usage)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "administrativeStatus");
			node.InnerText = usage.Code;
			return node;
		}

		public static XmlNode ToXml(this PartOfSpeech pos)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "partOfSpeech");
			node.InnerText = pos.Code;
			return node;
		}

		public static XmlNode ToXml(this TermType t)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "termType");
			node.InnerText = t.Code;
			return node;
		}

		public static XmlNode ToXml(this Concept c)
		{
			// A concept with Id 7 gets id "eid7".
			XmlNode concept = XmlNodeCreator.SafeCreate("termEntry").Node;
			concept.SetAttributeString("id", string.Format("eid{0}", c.Id));

			// A definition with no language is the concept-level one; only the first such
			// definition is written, and language-specific definitions are added inside their
			// langSet further down.
			Definition def = c.Definitions.Where(d => d.Language == null).FirstOrDefault();

			if (def != null)
			{
				concept.AppendChild(def.ToXml());
			}

			if(c.Subject!=null)
			{
				concept.AppendChild(c.Subject.ToXml());
			}

			if (c.Creator != null || c.CreationDate != null)
			{
				concept.AppendChild(GetCreationInfoXml(c.Creator, c.CreationDate));
			}
			if (c.Editor != null || c.EditDate != null)
			{
				concept.AppendChild(GetEditInfoXml(c.Editor, c.EditDate));
			}
			
			if (c.ReferenceConcept != null)
			{
				concept.AppendChild(GetReferenceConceptXml(c.ReferenceConcept));
			}

			if (c.ReferenceTerm != null)
			{
				concept.AppendChild(GetReferenceTermXml(c.ReferenceTerm));
			}

			if (c.Image != null)
			{
				concept.AppendChild(GetImageXml(c.Image));
			}

			if (c.Xref != null)
			{
				concept.AppendChild(GetExternalReferenceXml(c.Xref));
			}

			// Groups the concept's terms by Term.Language, so each distinct language yields one
			// langSet holding all of its terms.
			var langSets = from ct in c.ConceptTerms.Select(ct => new { ct, ct.Term })
						   group ct.Term by ct.Term.Language into g
						   select new { Lang = g.Key, Terms = g };

			foreach (var tig in langSets)
			{
				// The group whose key is null is skipped, so terms with no language are never
				// written into the entry.
				if (tig.Lang != null)
				{
					XmlNode langSet = concept.AddChild("langSet");
					// The xml:lang value is the language's Code.
					langSet.SetAttributeString("xml:lang", tig.Lang.Code);
					
					// Reuses def for the definition whose Language matches this group's key; at
					// most one, the first, is written before the terms.
					def = c.Definitions.Where(d => d.Language == tig.Lang).FirstOrDefault();
					if (def != null)
					{
						langSet.AppendChild(def.ToXml());
					}

					foreach (Term term in tig.Terms)
					{
						langSet.AppendChild(term.ToXml());
					}
				}
			}
			
			return concept;
		}

		/// <summary>
		/// External references and images produce the same xref shape and differ only in the type
		/// attribute.
		/// </summary>
		private static XmlNode GetExternalReferenceXml(ExternalReference externalReference)
		{
			XmlNode xref = XmlNodeCreator.SafeCreate("xref").Node;
			xref.SetAttributeString("type", "externalCrossReference");
			xref.SetAttributeString("target", externalReference.Target);
			xref.InnerText = externalReference.DisplayText;
			return xref;
		}

		private static XmlNode GetImageXml(ExternalReference image)
		{
			XmlNode xref = XmlNodeCreator.SafeCreate("xref").Node;
			xref.SetAttributeString("type", "xGraphic");
			xref.SetAttributeString("target", image.Target);
			xref.InnerText = image.DisplayText;
			return xref;
		}

		private static XmlNode GetReferenceTermXml(Term term)
		{
			// The target uses the term's "tid" id and the text is the term's Phrase.
			XmlNode xref = XmlNodeCreator.SafeCreate("ref").Node;
			xref.SetAttributeString("type", "crossReference");
			xref.SetAttributeString("target", string.Format("tid{0}",term.Id));
			xref.InnerText = term.Phrase;
			return xref;
		}

		private static XmlNode GetReferenceConceptXml(Concept concept)
		{
			XmlNode xref = XmlNodeCreator.SafeCreate("ref").Node;
			xref.SetAttributeString("type", "crossReference");
			xref.SetAttributeString("target", string.Format("eid{0}", concept.Id));
			xref.InnerText = "-FIX-";
			return xref;
		}

		public static XmlNode ToXml(this Subject subject)
		{
			XmlNode xml = XmlNodeCreator.SafeCreate("descrip").Node;
			xml.SetAttributeString("type", "subjectField");
			xml.InnerText = subject.Name;

			return xml;
		}

		/// <summary>
		/// The user element gets id "uid" plus Id, the value transacNote targets in
		/// GetTransactionInfoXml.
		/// </summary>
		public static XmlNode ToXml(this User u)
		{
			XmlNode user = XmlNodeCreator.SafeCreate("refObject").Node;
			user.SetID(string.Format("uid{0}", u.Id));
            
			// Items are added only for non-empty fields, so a user with just an email yields a
			// refObject with a single item.
			if (!string.IsNullOrEmpty(u.Name))
			{
				XmlNode name = user.AddChild("item");
				name.SetAttributeString("type", "fn");
				name.InnerText = u.Name;
			}
            
			if (!string.IsNullOrEmpty(u.Email))
			{
				XmlNode email = user.AddChild("item");
				email.SetAttributeString("type", "email");
				email.InnerText = u.Email;
			}

			if (!string.IsNullOrEmpty(u.Role))
			{
				XmlNode role = user.AddChild("item");
				role.SetAttributeString("type", "role");
				role.InnerText = u.Role;
			}

			return user;
		}

		public static XmlNode ToXml(this Definition def)
		{
			XmlNode d = XmlNodeCreator.SafeCreate("descrip").Node;
			d.SetAttributeString("type", "definition");
			d.InnerText = def.Content;

			// With a non-empty Source the definition is wrapped in a descripGrp alongside an admin
			// source element, and the group is returned instead of the bare descrip; callers
			// append whichever node comes back.
			if (!string.IsNullOrEmpty(def.Source))
			{
				XmlNode gr = XmlNodeCreator.SafeCreate("descripGrp").Node;
				gr.AppendChild(d);
				gr.AppendChild(GetSourceInfoXml(def.Source));
                
                return gr;
			}

			return d;
		}

        private static XmlNode GetSourceInfoXml(string text)
        {
            XmlNode admin = XmlNodeCreator.SafeCreate("admin").Node;
            admin.SetAttributeString("type", "source");
            admin.InnerText = text;
            return admin;
        }

		/// <summary>
		/// Edit details are a transaction of type "modification"; creation uses "origination".
		/// </summary>
		private static XmlNode GetEditInfoXml(User user, DateTime? nullable)
		{
			return GetTransactionInfoXml(user, nullable, "modification");
		}

		private static XmlNode GetCreationInfoXml(User user, DateTime? nullable)
		{
			return GetTransactionInfoXml(user, nullable, "origination");
		}

		/// <summary>
		/// Builds a transacGrp holding the transaction type, then an optional transacNote naming
		/// the responsible user, then an optional date, in that order.
		/// </summary>
		private static XmlNode GetTransactionInfoXml(User user, DateTime? datetime, string type)
		{
			XmlNode transacGrp = XmlNodeCreator.SafeCreate("transacGrp").Node;
			XmlNode transac = XmlNodeCreator.SafeCreate("transac").Node;
			transac.SetAttributeString("type", "transactionType");
			transac.InnerText = type;
			transacGrp.AppendChildWithClone(transac);

			if (user !=null)
			{
				XmlNode transacNote = transacGrp.AddChild("transacNote");
				transacNote.SetAttributeString("type", "responsibility");
				// The target "uid" plus the user's Id matches the id User.ToXml writes, so the
				// note points at that user's refObject.
				transacNote.SetAttributeString("target", string.Format("uid{0}",user.Id));
				transacNote.InnerText = user.Name;
			}

			if (datetime!=null)
			{
				XmlNode date = transacGrp.AddChild("date");
				// The date text comes from TBXFile.ToDateTimeString, which receives the nullable
				// value already known to be non-null here.
				date.InnerText = TBXFile.ToDateTimeString(datetime);
			}

			return transacGrp;
		}
	}
}
