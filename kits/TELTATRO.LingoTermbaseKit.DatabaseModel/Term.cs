/*
 * Maps one row of the term table to a LINQ to SQL entity that can also be written and read by a
 * DataContractSerializer. Scalar columns live in private fields whose setters raise
 * PropertyChanging before and PropertyChanged after a real change, which the DataContext change
 * tracker listens to. Foreign-key associations are held in EntityRef fields and one-to-many
 * associations in EntitySet fields. The reference setters keep the key field and the other side's
 * collection in step, and the EntitySet attach and detach handlers route back through those
 * setters. A serializing flag, set and cleared by the serialization callbacks, makes unloaded
 * collections read as null so they are left out of the output.
 */
#pragma warning disable 1591

namespace TELTATRO.LingoTermbaseKit.DatabaseModel
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Runtime.Serialization;

	[global::System.Data.Linq.Mapping.TableAttribute()]
	[DataContractAttribute()]
	public class Term : INotifyPropertyChanging, INotifyPropertyChanged, IUserHolder
	{
		/// <summary>
		/// Puts the language name before the phrase, so a term with Phrase "Haus" whose Language
		/// has Name "German" prints as "[German: Haus]". Reading Language goes through the
		/// EntityRef, so the related row must be assigned or loadable.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{1}: {0}]", Phrase, Language.Name);
		}

		/// <summary>
		/// Backing fields for the mapped columns. The Storage names in the Column attributes point
		/// here, so LINQ to SQL reads and writes these fields directly when it materializes rows,
		/// bypassing the setters and their events.
		/// </summary>
		private int _Id;

		/// <summary>
		/// Not nullable, unlike the other foreign keys, because the language_id column is NOT NULL.
		/// A term therefore always carries a language key, which is 0 until one is set.
		/// </summary>
		private int _Language_id;

		private System.Nullable<int> _Part_of_speech_id;

		private System.Nullable<int> _Gender_id;

		private System.Nullable<int> _Creator_id;

		private System.Nullable<System.DateTime> _CreationDate;

		private System.Nullable<int> _Editor_id;

		private System.Nullable<System.DateTime> _EditDate;

		private System.Nullable<int> _TermType_id;

		private System.Nullable<int> _Usage_id;

		private System.Nullable<int> _Reference_id;

		private System.Nullable<int> _Xref_id;

		private string _Phrase;

		private string _Context;

		private System.Nullable<int> _Reference_concept_id;

		private string _Geography;

		private System.Nullable<int> _Location_id;

		private string _Source;

		private System.Nullable<int> _Customer_id;

		private System.Nullable<int> _Project_id;

		/// <summary>
		/// One-to-many collections holding the rows on the other side whose key points back at this
		/// term. Initialize creates them with attach and detach handlers.
		/// </summary>
		private EntitySet<Concept> _Concepts;

		private EntitySet<ConceptTerm> _ConceptTerms;

		/// <summary>
		/// Single references backing the foreign-key associations. A default EntityRef starts with
		/// no value loaded or assigned, and the setters test for that state.
		/// </summary>
		private EntityRef<User> _Creator;

		private EntityRef<Customer> _Customer;

		private EntityRef<User> _Editor;

		private EntityRef<ExternalReference> _ExternalReference;

		private EntityRef<Gender> _Gender;

		private EntityRef<Language> _Language;

		private EntityRef<Location> _Location;

		private EntityRef<PartOfSpeech> _PartOfSpeech;

		private EntityRef<Project> _Project;

		private EntityRef<Concept> _ReferenceConcept;

		private EntityRef<Term> _ReferenceTerm;

		private EntitySet<Term> _ReferenceTerms;

		private EntityRef<TermType> _TermType;

		private EntityRef<Usage> _Usage;

		/// <summary>
		/// True only between OnSerializing and OnSerialized. The collection getters read it to hide
		/// collections that were never loaded.
		/// </summary>
		private bool serializing;
		/// <summary>
		/// One shared instance with an empty property name is passed for every changing event.
		/// PropertyChanging listeners therefore learn that the entity is about to change, but not
		/// which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		public Term()
		{
			// Builds the collections. The deserializer skips constructors, which is why
			// OnDeserializing calls Initialize too.
			Initialize();
		}

		/// <summary>
		/// Primary key filled in by the database identity column. AutoSync.OnInsert copies the
		/// generated value back into _Id after the row is inserted, so a new term reads 0 until
		/// then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "id", Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
		[DataMemberAttribute(Order = 1)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Every scalar setter follows this pattern. Assigning the value already held
				// raises no events and marks nothing changed. Otherwise PropertyChanging is raised
				// before the write, so the change tracker can record the old state first.
				if(this._Id != value)
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// Setting this key directly leaves the Language reference untouched. Only the Language
		/// setter updates the key and the reference together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "language_id", Storage = "_Language_id", DbType = "Int NOT NULL")]
		[DataMemberAttribute(Order = 2)]
		public int language_id
		{
			get
			{
				return this._Language_id;
			}
			set
			{
				if(this._Language_id != value)
				{
					this.SendPropertyChanging();
					this._Language_id = value;
					this.SendPropertyChanged("language_id");
				}
			}
		}

		/// <summary>
		/// The nullable key columns hold null when no related row is linked. Each one is also
		/// rewritten by a matching reference property further down.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "part_of_speech_id", Storage = "_Part_of_speech_id", DbType = "Int")]
		[DataMemberAttribute(Order = 3)]
		public System.Nullable<int> Part_of_speech_id
		{
			get
			{
				return this._Part_of_speech_id;
			}
			set
			{
				if(this._Part_of_speech_id != value)
				{
					this.SendPropertyChanging();
					this._Part_of_speech_id = value;
					this.SendPropertyChanged("Part_of_speech_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "gender_id", Storage = "_Gender_id", DbType = "Int")]
		[DataMemberAttribute(Order = 4)]
		public System.Nullable<int> Gender_id
		{
			get
			{
				return this._Gender_id;
			}
			set
			{
				if(this._Gender_id != value)
				{
					this.SendPropertyChanging();
					this._Gender_id = value;
					this.SendPropertyChanged("Gender_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "creator_id", Storage = "_Creator_id", DbType = "Int")]
		[DataMemberAttribute(Order = 5)]
		public System.Nullable<int> Creator_id
		{
			get
			{
				return this._Creator_id;
			}
			set
			{
				if(this._Creator_id != value)
				{
					this.SendPropertyChanging();
					this._Creator_id = value;
					this.SendPropertyChanged("Creator_id");
				}
			}
		}

		/// <summary>
		/// No Name is given here, so the column takes the member name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreationDate", DbType = "DateTime")]
		[DataMemberAttribute(Order = 6)]
		public System.Nullable<System.DateTime> CreationDate
		{
			get
			{
				return this._CreationDate;
			}
			set
			{
				if(this._CreationDate != value)
				{
					this.SendPropertyChanging();
					this._CreationDate = value;
					this.SendPropertyChanged("CreationDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "editor_id", Storage = "_Editor_id", DbType = "Int")]
		[DataMemberAttribute(Order = 7)]
		public System.Nullable<int> Editor_id
		{
			get
			{
				return this._Editor_id;
			}
			set
			{
				if(this._Editor_id != value)
				{
					this.SendPropertyChanging();
					this._Editor_id = value;
					this.SendPropertyChanged("Editor_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EditDate", DbType = "DateTime")]
		[DataMemberAttribute(Order = 8)]
		public System.Nullable<System.DateTime> EditDate
		{
			get
			{
				return this._EditDate;
			}
			set
			{
				if(this._EditDate != value)
				{
					this.SendPropertyChanging();
					this._EditDate = value;
					this.SendPropertyChanged("EditDate");
				}
			}
		}

		/// <summary>
		/// The column is named type_id while the property is TermType_id. LINQ queries use the
		/// property name, and the generated SQL uses the column name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "type_id", Storage = "_TermType_id", DbType = "Int")]
		[DataMemberAttribute(Order = 9)]
		public System.Nullable<int> TermType_id
		{
			get
			{
				return this._TermType_id;
			}
			set
			{
				if(this._TermType_id != value)
				{
					this.SendPropertyChanging();
					this._TermType_id = value;
					this.SendPropertyChanged("TermType_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "usage_id", Storage = "_Usage_id", DbType = "Int")]
		[DataMemberAttribute(Order = 10)]
		public System.Nullable<int> Usage_id
		{
			get
			{
				return this._Usage_id;
			}
			set
			{
				if(this._Usage_id != value)
				{
					this.SendPropertyChanging();
					this._Usage_id = value;
					this.SendPropertyChanged("Usage_id");
				}
			}
		}

		/// <summary>
		/// Points at another row of this same table and backs ReferenceTerm. Xref_id below backs
		/// ExternalReference instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "reference_id", Storage = "_Reference_id", DbType = "Int")]
		[DataMemberAttribute(Order = 11)]
		public System.Nullable<int> Reference_id
		{
			get
			{
				return this._Reference_id;
			}
			set
			{
				if(this._Reference_id != value)
				{
					this.SendPropertyChanging();
					this._Reference_id = value;
					this.SendPropertyChanged("Reference_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "xref_id", Storage = "_Xref_id", DbType = "Int")]
		[DataMemberAttribute(Order = 12)]
		public System.Nullable<int> Xref_id
		{
			get
			{
				return this._Xref_id;
			}
			set
			{
				if(this._Xref_id != value)
				{
					this.SendPropertyChanging();
					this._Xref_id = value;
					this.SendPropertyChanged("Xref_id");
				}
			}
		}

		/// <summary>
		/// Required text of up to 100 characters, and CanBeNull = false marks the column as
		/// non-nullable. The setter uses string inequality, so only a different character sequence
		/// raises events. ConstraintEqual also compares this value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Phrase", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
		[DataMemberAttribute(Order = 13)]
		public string Phrase
		{
			get
			{
				return this._Phrase;
			}
			set
			{
				if(this._Phrase != value)
				{
					this.SendPropertyChanging();
					this._Phrase = value;
					this.SendPropertyChanged("Phrase");
				}
			}
		}

		/// <summary>
		/// Free text of up to 4000 characters; it may be null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Context", DbType = "NVarChar(4000)")]
		[DataMemberAttribute(Order = 14)]
		public string Context
		{
			get
			{
				return this._Context;
			}
			set
			{
				if(this._Context != value)
				{
					this.SendPropertyChanging();
					this._Context = value;
					this.SendPropertyChanged("Context");
				}
			}
		}

		/// <summary>
		/// Backs ReferenceConcept. It is rewritten whenever that reference is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "reference_concept_id", Storage = "_Reference_concept_id", DbType = "Int")]
		[DataMemberAttribute(Order = 15)]
		public System.Nullable<int> Reference_concept_id
		{
			get
			{
				return this._Reference_concept_id;
			}
			set
			{
				if(this._Reference_concept_id != value)
				{
					this.SendPropertyChanging();
					this._Reference_concept_id = value;
					this.SendPropertyChanged("Reference_concept_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Geography", DbType = "NVarChar(100)")]
		[DataMemberAttribute(Order = 16)]
		public string Geography
		{
			get
			{
				return this._Geography;
			}
			set
			{
				if(this._Geography != value)
				{
					this.SendPropertyChanging();
					this._Geography = value;
					this.SendPropertyChanged("Geography");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "location_id", Storage = "_Location_id", DbType = "Int")]
		[DataMemberAttribute(Order = 17)]
		public System.Nullable<int> Location_id
		{
			get
			{
				return this._Location_id;
			}
			set
			{
				if(this._Location_id != value)
				{
					this.SendPropertyChanging();
					this._Location_id = value;
					this.SendPropertyChanged("Location_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Source", DbType = "NVarChar(100)")]
		[DataMemberAttribute(Order = 18)]
		public string Source
		{
			get
			{
				return this._Source;
			}
			set
			{
				if(this._Source != value)
				{
					this.SendPropertyChanging();
					this._Source = value;
					this.SendPropertyChanged("Source");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "customer_id", Storage = "_Customer_id", DbType = "Int")]
		[DataMemberAttribute(Order = 19)]
		public System.Nullable<int> Customer_id
		{
			get
			{
				return this._Customer_id;
			}
			set
			{
				if(this._Customer_id != value)
				{
					this.SendPropertyChanging();
					this._Customer_id = value;
					this.SendPropertyChanged("Customer_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "project_id", Storage = "_Project_id", DbType = "Int")]
		[DataMemberAttribute(Order = 20)]
		public System.Nullable<int> Project_id
		{
			get
			{
				return this._Project_id;
			}
			set
			{
				if(this._Project_id != value)
				{
					this.SendPropertyChanging();
					this._Project_id = value;
					this.SendPropertyChanged("Project_id");
				}
			}
		}

		/// <summary>
		/// Concepts whose Reference_term_id equals this term's Id. While serializing, a set that
		/// was never loaded or assigned is returned as null. EmitDefaultValue = false then leaves
		/// it out, and the set is not enumerated, so no deferred load starts. At other times the
		/// live set is returned.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Concept_ReferenceTerm", Storage = "_Concepts", ThisKey = "Id", OtherKey = "Reference_term_id", DeleteRule = "NO ACTION")]
		[DataMemberAttribute(Order = 21, EmitDefaultValue = false)]
		public EntitySet<Concept> Concepts
		{
			get
			{
				if(serializing && !this._Concepts.HasLoadedOrAssignedValues)
					return null;
				return this._Concepts;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the set object, so
				// the handlers wired up in Initialize stay in place.
				this._Concepts.Assign(value);
			}
		}

		/// <summary>
		/// Rows linking this term to concepts through their Term_id. The mapping marks deletes as
		/// CASCADE, unlike Concepts and ReferenceTerms, which use NO ACTION. The getter follows the
		/// same serialization rule as Concepts.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_ConceptTerm_Term", Storage = "_ConceptTerms", ThisKey = "Id", OtherKey = "Term_id", DeleteRule = "CASCADE")]
		[DataMemberAttribute(Order = 22, EmitDefaultValue = false)]
		public EntitySet<ConceptTerm> ConceptTerms
		{
			get
			{
				if(serializing && !this._ConceptTerms.HasLoadedOrAssignedValues)
					return null;
				return this._ConceptTerms;
			}
			set
			{
				this._ConceptTerms.Assign(value);
			}
		}

		/// <summary>
		/// Foreign-key reference to a user through Creator_id. It carries no DataMember attribute,
		/// so the serializer writes only the key column, never the referenced object.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Creator", Storage = "_Creator", ThisKey = "Creator_id", OtherKey = "Id", IsForeignKey = true)]
		public User Creator
		{
			get
			{
				return this._Creator.Entity;
			}
			set
			{
				User previousValue = this._Creator.Entity;
				// The second test lets the first assignment proceed even when it equals the
				// current, unloaded value, for example null over null. The reference then counts
				// as assigned, and a later read no longer tries a deferred load.
				if(((previousValue != value) 
							|| (this._Creator.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						// The reference is cleared before this term is removed from the old user's
						// Terms. If that collection's detach handler calls back into this setter
						// with null, it finds null already stored and stops instead of recursing.
						this._Creator.Entity = null;
						previousValue.Terms.Remove(this);
					}
					// Likewise, the new value is stored before the Add. A callback from the new
					// user's collection then sees the same value and does nothing.
					this._Creator.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						// The key field is written directly rather than through Creator_id, so no
						// separate event is raised for the key. For example, assigning a user
						// whose Id is 7 sets Creator_id to 7, and assigning null sets it back to
						// null.
						this._Creator_id = value.Id;
					}
					else
					{
						this._Creator_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("User");
				}
			}
		}

		/// <summary>
		/// Same pattern as Creator, keeping Customer_id and the customer's Terms collection in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Customer", Storage = "_Customer", ThisKey = "Customer_id", OtherKey = "Id", IsForeignKey = true)]
		public Customer Customer
		{
			get
			{
				return this._Customer.Entity;
			}
			set
			{
				Customer previousValue = this._Customer.Entity;
				if(((previousValue != value) 
							|| (this._Customer.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Customer.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Customer.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Customer_id = value.Id;
					}
					else
					{
						this._Customer_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Customer");
				}
			}
		}

		/// <summary>
		/// Same pattern, but on the user's side this link lives in Term_Editors, separate from the
		/// Terms collection that Creator uses. One user can therefore be both creator and editor of
		/// a term.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Editor", Storage = "_Editor", ThisKey = "Editor_id", OtherKey = "Id", IsForeignKey = true)]
		public User Editor
		{
			get
			{
				return this._Editor.Entity;
			}
			set
			{
				User previousValue = this._Editor.Entity;
				if(((previousValue != value) 
							|| (this._Editor.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Editor.Entity = null;
						previousValue.Term_Editors.Remove(this);
					}
					this._Editor.Entity = value;
					if((value != null))
					{
						value.Term_Editors.Add(this);
						this._Editor_id = value.Id;
					}
					else
					{
						this._Editor_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Editor");
				}
			}
		}

		/// <summary>
		/// Backed by Xref_id, and the external reference lists this term in its Terms collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_ExternalReference", Storage = "_ExternalReference", ThisKey = "Xref_id", OtherKey = "Id", IsForeignKey = true)]
		public ExternalReference ExternalReference
		{
			get
			{
				return this._ExternalReference.Entity;
			}
			set
			{
				ExternalReference previousValue = this._ExternalReference.Entity;
				if(((previousValue != value) 
							|| (this._ExternalReference.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._ExternalReference.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._ExternalReference.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Xref_id = value.Id;
					}
					else
					{
						this._Xref_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("ExternalReference");
				}
			}
		}

		/// <summary>
		/// Same pattern, keeping Gender_id and the gender's Terms collection in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Gender", Storage = "_Gender", ThisKey = "Gender_id", OtherKey = "Id", IsForeignKey = true)]
		public Gender Gender
		{
			get
			{
				return this._Gender.Entity;
			}
			set
			{
				Gender previousValue = this._Gender.Entity;
				if(((previousValue != value) 
							|| (this._Gender.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Gender.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Gender.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Gender_id = value.Id;
					}
					else
					{
						this._Gender_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Gender");
				}
			}
		}

		/// <summary>
		/// Same pattern, except that the key it maintains is the non-nullable language_id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Language", Storage = "_Language", ThisKey = "language_id", OtherKey = "Id", IsForeignKey = true)]
		public Language Language
		{
			get
			{
				return this._Language.Entity;
			}
			set
			{
				Language previousValue = this._Language.Entity;
				if(((previousValue != value) 
							|| (this._Language.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Language.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Language.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Language_id = value.Id;
					}
					else
					{
						// language_id cannot hold null, so clearing the reference leaves the key
						// at 0 rather than null.
						this._Language_id = default(int);
					}
					this.SendPropertyChanged("Language");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Location", Storage = "_Location", ThisKey = "Location_id", OtherKey = "Id", IsForeignKey = true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				if(((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Location.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Location_id = value.Id;
					}
					else
					{
						this._Location_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}

		/// <summary>
		/// Same pattern for Part_of_speech_id and the part of speech's Terms collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_PartOfSpeech", Storage = "_PartOfSpeech", ThisKey = "Part_of_speech_id", OtherKey = "Id", IsForeignKey = true)]
		public PartOfSpeech PartOfSpeech
		{
			get
			{
				return this._PartOfSpeech.Entity;
			}
			set
			{
				PartOfSpeech previousValue = this._PartOfSpeech.Entity;
				if(((previousValue != value) 
							|| (this._PartOfSpeech.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._PartOfSpeech.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._PartOfSpeech.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Part_of_speech_id = value.Id;
					}
					else
					{
						this._Part_of_speech_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("PartOfSpeech");
				}
			}
		}

		/// <summary>
		/// Same pattern for Project_id and the project's Terms collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Project", Storage = "_Project", ThisKey = "Project_id", OtherKey = "Id", IsForeignKey = true)]
		public Project Project
		{
			get
			{
				return this._Project.Entity;
			}
			set
			{
				Project previousValue = this._Project.Entity;
				if(((previousValue != value) 
							|| (this._Project.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Project.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Project.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Project_id = value.Id;
					}
					else
					{
						this._Project_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Project");
				}
			}
		}

		/// <summary>
		/// The concept keeps these terms in its ReferringTerms collection, not in a Terms
		/// collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_ReferenceConcept", Storage = "_ReferenceConcept", ThisKey = "Reference_concept_id", OtherKey = "Id", IsForeignKey = true)]
		public Concept ReferenceConcept
		{
			get
			{
				return this._ReferenceConcept.Entity;
			}
			set
			{
				Concept previousValue = this._ReferenceConcept.Entity;
				if(((previousValue != value) 
							|| (this._ReferenceConcept.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._ReferenceConcept.Entity = null;
						previousValue.ReferringTerms.Remove(this);
					}
					this._ReferenceConcept.Entity = value;
					if((value != null))
					{
						value.ReferringTerms.Add(this);
						this._Reference_concept_id = value.Id;
					}
					else
					{
						this._Reference_concept_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("ReferenceConcept");
				}
			}
		}

		/// <summary>
		/// Self-reference pointing at another Term through Reference_id. That term lists this one
		/// in its ReferenceTerms set, so both ends of the link are Term objects.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_ReferenceTerm", Storage = "_ReferenceTerm", ThisKey = "Reference_id", OtherKey = "Id", IsForeignKey = true)]
		public Term ReferenceTerm
		{
			get
			{
				return this._ReferenceTerm.Entity;
			}
			set
			{
				Term previousValue = this._ReferenceTerm.Entity;
				if(((previousValue != value) 
							|| (this._ReferenceTerm.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._ReferenceTerm.Entity = null;
						previousValue.ReferenceTerms.Remove(this);
					}
					this._ReferenceTerm.Entity = value;
					if((value != null))
					{
						value.ReferenceTerms.Add(this);
						this._Reference_id = value.Id;
					}
					else
					{
						this._Reference_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("ReferenceTerm");
				}
			}
		}

		/// <summary>
		/// The other end of FK_Term_ReferenceTerm: the terms whose Reference_id equals this term's
		/// Id. Adding a term here runs attach_Term_ReferenceTerms, which sets that term's
		/// ReferenceTerm to this one.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_ReferenceTerm", Storage = "_ReferenceTerms", ThisKey = "Id", OtherKey = "Reference_id", DeleteRule = "NO ACTION")]
		[DataMemberAttribute(Order = 20, EmitDefaultValue = false)]
		public EntitySet<Term> ReferenceTerms
		{
			get
			{
				if(serializing && !this._ReferenceTerms.HasLoadedOrAssignedValues)
					return null;
				return this._ReferenceTerms;
			}
			set
			{
				this._ReferenceTerms.Assign(value);
			}
		}

		/// <summary>
		/// Backed by TermType_id, which maps to the type_id column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Type", Storage = "_TermType", ThisKey = "TermType_id", OtherKey = "Id", IsForeignKey = true)]
		public TermType TermType
		{
			get
			{
				return this._TermType.Entity;
			}
			set
			{
				TermType previousValue = this._TermType.Entity;
				if(((previousValue != value) 
							|| (this._TermType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._TermType.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._TermType.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._TermType_id = value.Id;
					}
					else
					{
						this._TermType_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("TermType");
				}
			}
		}

		/// <summary>
		/// Same pattern for Usage_id and the usage's Terms collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Term_Usage", Storage = "_Usage", ThisKey = "Usage_id", OtherKey = "Id", IsForeignKey = true)]
		public Usage Usage
		{
			get
			{
				return this._Usage.Entity;
			}
			set
			{
				Usage previousValue = this._Usage.Entity;
				if(((previousValue != value) 
							|| (this._Usage.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if((previousValue != null))
					{
						this._Usage.Entity = null;
						previousValue.Terms.Remove(this);
					}
					this._Usage.Entity = value;
					if((value != null))
					{
						value.Terms.Add(this);
						this._Usage_id = value.Id;
					}
					else
					{
						this._Usage_id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Usage");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanging with the shared empty-name arguments, but only when there is at
		/// least one subscriber.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// A new arguments object is built for each call because it carries the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Run by the Concepts set when a concept is added. It points the concept back at this
		/// term, so the link is recorded on the concept's side as well.
		/// </summary>
		private void attach_Concepts(Concept entity)
		{
			this.SendPropertyChanging();
			entity.ReferenceTerm = this;
		}

		/// <summary>
		/// Run when a concept is removed from the set. It clears the concept's reference to this
		/// term.
		/// </summary>
		private void detach_Concepts(Concept entity)
		{
			this.SendPropertyChanging();
			entity.ReferenceTerm = null;
		}

		/// <summary>
		/// Run when a ConceptTerm is added. Setting its Term ties that link row to this term.
		/// </summary>
		private void attach_ConceptTerms(ConceptTerm entity)
		{
			this.SendPropertyChanging();
			entity.Term = this;
		}

		/// <summary>
		/// Run when a ConceptTerm is removed. It clears the row's Term.
		/// </summary>
		private void detach_ConceptTerms(ConceptTerm entity)
		{
			this.SendPropertyChanging();
			entity.Term = null;
		}

		/// <summary>
		/// For the self-reference: a term added to this term's ReferenceTerms has its ReferenceTerm
		/// set here. Through that setter, its Reference_id becomes this term's Id.
		/// </summary>
		private void attach_Term_ReferenceTerms(Term entity)
		{
			this.SendPropertyChanging();
			entity.ReferenceTerm = this;
		}

		private void detach_Term_ReferenceTerms(Term entity)
		{
			this.SendPropertyChanging();
			entity.ReferenceTerm = null;
		}
		/// <summary>
		/// Only the three EntitySet fields need objects with handlers. The EntityRef fields are
		/// reset to empty structs with nothing loaded or assigned.
		/// </summary>
		private void Initialize()
		{
			this._Concepts = new EntitySet<Concept>(new Action<Concept>(this.attach_Concepts), new Action<Concept>(this.detach_Concepts));
			this._ConceptTerms = new EntitySet<ConceptTerm>(new Action<ConceptTerm>(this.attach_ConceptTerms), new Action<ConceptTerm>(this.detach_ConceptTerms));
			this._Creator = default(EntityRef<User>);
			this._Customer = default(EntityRef<Customer>);
			this._Editor = default(EntityRef<User>);
			this._ExternalReference = default(EntityRef<ExternalReference>);
			this._Gender = default(EntityRef<Gender>);
			this._Language = default(EntityRef<Language>);
			this._Location = default(EntityRef<Location>);
			this._PartOfSpeech = default(EntityRef<PartOfSpeech>);
			this._Project = default(EntityRef<Project>);
			this._ReferenceConcept = default(EntityRef<Concept>);
			this._ReferenceTerm = default(EntityRef<Term>);
			this._ReferenceTerms = new EntitySet<Term>(new Action<Term>(this.attach_Term_ReferenceTerms), new Action<Term>(this.detach_Term_ReferenceTerms));
			this._TermType = default(EntityRef<TermType>);
			this._Usage = default(EntityRef<Usage>);
		}

		/// <summary>
		/// DataContractSerializer creates objects without running the constructor. This callback
		/// therefore builds the collections before members are filled in; without it, the set
		/// getters and setters would hit null fields.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.Serialization.OnDeserializing()]
		public void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			this.Initialize();
		}

		/// <summary>
		/// Turns on the flag that makes unloaded collections read as null for the rest of this
		/// serialization pass.
		/// </summary>
		[global::System.Runtime.Serialization.OnSerializing()]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void OnSerializing(System.Runtime.Serialization.StreamingContext context)
		{
			serializing = true;
		}

		/// <summary>
		/// Turns the flag off, so normal access returns the live sets again.
		/// </summary>
		[global::System.Runtime.Serialization.OnSerialized()]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void OnSerialized(System.Runtime.Serialization.StreamingContext context)
		{
			serializing = false;
		}

		/// <summary>
		/// Treats two terms as the same entry when language, part of speech, gender, type and
		/// phrase all match, ignoring Id, context, source and the other fields. Nullable keys match
		/// when both are null or both hold the same number, so null against 3 differs. Phrase uses
		/// case-sensitive ordinal equality, so "Bank" and "bank" differ. t and its Phrase must not
		/// be null.
		/// </summary>
		internal bool ConstraintEqual(Term t)
		{
		    if (t.language_id != language_id)
		        return false;
		    if (t.Part_of_speech_id != Part_of_speech_id)
		        return false;
		    if (t.Gender_id != Gender_id)
		        return false;
		    if (t.TermType_id != TermType_id)
		        return false;
		    return t.Phrase.Equals(Phrase);
		}
	}
}
#pragma warning restore 1591
