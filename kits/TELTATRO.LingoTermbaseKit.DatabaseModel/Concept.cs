/*
 * Maps a row of the Concept table for LINQ to SQL and for DataContract serialization. Scalar
 * columns are plain properties that raise PropertyChanging before a real change and
 * PropertyChanged after it. Single-entity associations keep an id column and an EntityRef in step,
 * and add or remove this concept from the other side's collection. Collection associations are
 * EntitySets whose attach and detach callbacks set each child's back reference. Initialize must
 * run before any association is used, so both the constructor and the deserialization hook call
 * it. The serializing flag, set only between OnSerializing and OnSerialized, makes unloaded
 * collections read as null so they are left out of the output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
namespace TELTATRO.LingoTermbaseKit.DatabaseModel
{
    /// <summary>The class definition represents a record in the Concept table.</summary>
    [Table]
    [DataContract]
    public class Concept : INotifyPropertyChanging, INotifyPropertyChanged, IUserHolder
    {
        /// <summary>
        /// One shared args instance is passed with every PropertyChanging notification. Its
        /// property name is empty, so listeners learn that something is about to change but not
        /// which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Identity key generated by the database and synced back after insert.
        /// </summary>
        private int _Id;
        /// <summary>
        /// Nullable foreign key columns. Each association setter below writes the matching field
        /// directly from the entity's Id, so no separate notification is raised for the id itself.
        /// </summary>
        private int? _Subject_id;
        private int? _Reference_id;
        private int? _Creator_id;
        private int? _Editor_id;
        /// <summary>
        /// Nullable timestamps; nothing in this class assigns them.
        /// </summary>
        private DateTime? _CreationDate;
        private DateTime? _EditDate;
        private int? _Xref_id;
        private int? _Image_id;
        private int? _Reference_term_id;
        /// <summary>
        /// EntityRef fields start as default structs, reset by Initialize. Until an entity is
        /// loaded or assigned, HasLoadedOrAssignedValue is false, which the setters use to accept
        /// even an unchanged null.
        /// </summary>
        private EntityRef<User> _Creator;
        private EntityRef<User> _Editor;
        private EntityRef<ExternalReference> _Image;
        private EntityRef<Concept> _ReferenceConcept;
        /// <summary>
        /// Collections of rows whose foreign key points at this concept. Each is created in
        /// Initialize with callbacks that keep the child's back reference in step.
        /// </summary>
        private EntitySet<Concept> _ReferringConcepts;
        private EntityRef<Term> _ReferenceTerm;
        private EntityRef<Subject> _Subject;
        private EntityRef<ExternalReference> _Xref;
        private EntitySet<ConceptTerm> _ConceptTerms;
        private EntitySet<Definition> _Definitions;
        private EntitySet<Term> _ReferringTerms;
        /// <summary>
        /// True only between OnSerializing and OnSerialized; read by the EntitySet getters.
        /// </summary>
        private bool serializing;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Joins the ToString of each term from GetTerms with ", ". The counter adds the separator
        /// before every term except the first, so terms "a" and "b" give "a, b", and no terms give
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            int counter = 0;
            foreach (Term term in this.GetTerms()) 
            {
                if(counter > 0) sb.Append(", ");
                sb.Append(term.ToString());
                counter++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Wires the EntityRef and EntitySet fields before any property can be touched.
        /// </summary>
        public Concept()
        {
            this.Initialize();
        }

        /// <summary>
        /// AutoSync.OnInsert reads the generated identity back into this property once the insert
        /// is submitted, so Id then holds the database value.
        /// </summary>
        [DataMember(Order = 1)]
        [Column(Name = "id", Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get { return this._Id; }
            set
            {
                // Notifications fire only for an actual change; assigning the current value does
                // nothing.
                if (this._Id != value)
                {
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Setting the id here leaves the Subject EntityRef unchanged; only the Subject setter
        /// updates both together.
        /// </summary>
        [DataMember(Order = 2)]
        [Column(Name = "subject_id", Storage = "_Subject_id", DbType = "Int")]
        public int? Subject_id
        {
            get { return this._Subject_id; }
            set
            {
                if (this._Subject_id != value)
                {
                    this.SendPropertyChanging();
                    this._Subject_id = value;
                    this.SendPropertyChanged("Subject_id");
                }
            }
        }

        [DataMember(Order = 3)]
        [Column(Name = "reference_id", Storage = "_Reference_id", DbType = "Int")]
        public int? Reference_id
        {
            get { return this._Reference_id; }
            set
            {
                if (this._Reference_id != value)
                {
                    this.SendPropertyChanging();
                    this._Reference_id = value;
                    this.SendPropertyChanged("Reference_id");
                }
            }
        }

        [DataMember(Order = 4)]
        [Column(Name = "creator_id", Storage = "_Creator_id", DbType = "Int")]
        public int? Creator_id
        {
            get { return this._Creator_id; }
            set
            {
                if (this._Creator_id != value)
                {
                    this.SendPropertyChanging();
                    this._Creator_id = value;
                    this.SendPropertyChanged("Creator_id");
                }
            }
        }

        [DataMember(Order = 5)]
        [Column(Name = "editor_id", Storage = "_Editor_id", DbType = "Int")]
        public int? Editor_id
        {
            get { return this._Editor_id; }
            set
            {
                if (this._Editor_id != value)
                {
                    this.SendPropertyChanging();
                    this._Editor_id = value;
                    this.SendPropertyChanged("Editor_id");
                }
            }
        }

        /// <summary>
        /// No Name is given, so the column name is taken from the member name.
        /// </summary>
        [DataMember(Order = 6)]
        [Column(Storage = "_CreationDate", DbType = "DateTime")]
        public DateTime? CreationDate
        {
            get { return this._CreationDate; }
            set
            {
                if (this._CreationDate != value)
                {
                    this.SendPropertyChanging();
                    this._CreationDate = value;
                    this.SendPropertyChanged("CreationDate");
                }
            }
        }

        [DataMember(Order = 7)]
        [Column(Storage = "_EditDate", DbType = "DateTime")]
        public DateTime? EditDate
        {
            get { return this._EditDate; }
            set
            {
                if (this._EditDate != value)
                {
                    this.SendPropertyChanging();
                    this._EditDate = value;
                    this.SendPropertyChanged("EditDate");
                }
            }
        }

        [DataMember(Order = 8)]
        [Column(Name = "xref_id", Storage = "_Xref_id", DbType = "Int")]
        public int? Xref_id
        {
            get { return this._Xref_id; }
            set
            {
                if (this._Xref_id != value)
                {
                    this.SendPropertyChanging();
                    this._Xref_id = value;
                    this.SendPropertyChanged("Xref_id");
                }
            }
        }

        [Column(Name = "image_id", Storage = "_Image_id", DbType = "Int")]
        [DataMember(Order = 9)]
        public int? Image_id
        {
            get { return this._Image_id; }
            set
            {
                if (this._Image_id != value)
                {
                    this.SendPropertyChanging();
                    this._Image_id = value;
                    this.SendPropertyChanged("Image_id");
                }
            }
        }

        [DataMember(Order = 10)]
        [Column(Name = "reference_term_id", Storage = "_Reference_term_id", DbType = "Int")]
        public int? Reference_term_id
        {
            get { return this._Reference_term_id; }
            set
            {
                if (this._Reference_term_id != value)
                {
                    this.SendPropertyChanging();
                    this._Reference_term_id = value;
                    this.SendPropertyChanged("Reference_term_id");
                }
            }
        }

        /// <summary>
        /// The id column and the EntityRef are updated together, and this concept is moved between
        /// users' Concepts collections.
        /// </summary>
        [Association(Name = "FK_Concept_Creator", Storage = "_Creator", ThisKey = "Creator_id", OtherKey = "Id", IsForeignKey = true)]
        public User Creator
        {
            get { return this._Creator.Entity; }
            set
            {
                User previousValue = this._Creator.Entity;
                // The second test lets the first assignment through even when old and new are both
                // null, so that the reference becomes marked as assigned.
                if (previousValue != value || !this._Creator.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // The entity is cleared before removal, so if removing from the old user's
                        // collection calls back into this setter with null, the nested call finds
                        // no change and does nothing.
                        this._Creator.Entity = null;
                        previousValue.Concepts.Remove(this);
                    }
                    // The entity is assigned before Add for the same reason: a callback that sets
                    // this property to the same user again finds nothing to do.
                    this._Creator.Entity = value;
                    if (value != null)
                    {
                        value.Concepts.Add(this);
                        this._Creator_id = value.Id;
                    }
                    else
                    {
                        // Null clears the foreign key, so the row stores no creator.
                        this._Creator_id = null;
                    }
                    // Only the association name is reported; the id field changed without its own
                    // notification.
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// Same pattern as Creator, but against the user's Concept_Editors collection. One user can
        /// therefore hold this concept both as creator and as editor, in two separate collections.
        /// </summary>
        [Association(Name = "FK_Concept_Editor", Storage = "_Editor", ThisKey = "Editor_id", OtherKey = "Id", IsForeignKey = true)]
        public User Editor
        {
            get { return this._Editor.Entity; }
            set
            {
                User previousValue = this._Editor.Entity;
                if (previousValue != value || !this._Editor.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Editor.Entity = null;
                        previousValue.Concept_Editors.Remove(this);
                    }
                    this._Editor.Entity = value;
                    if (value != null)
                    {
                        value.Concept_Editors.Add(this);
                        this._Editor_id = value.Id;
                    }
                    else
                    {
                        this._Editor_id = null;
                    }
                    this.SendPropertyChanged("Editor");
                }
            }
        }

        /// <summary>
        /// Uses the ExternalReference's ConceptsWithImages collection. Xref below uses
        /// ConceptsWithXrefs on the same type, so the two links to ExternalReference stay apart.
        /// </summary>
        [Association(Name = "FK_Concept_Image", Storage = "_Image", ThisKey = "Image_id", OtherKey = "Id", IsForeignKey = true)]
        public ExternalReference Image
        {
            get { return this._Image.Entity; }
            set
            {
                ExternalReference previousValue = this._Image.Entity;
                if (previousValue != value || !this._Image.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Image.Entity = null;
                        previousValue.ConceptsWithImages.Remove(this);
                    }
                    this._Image.Entity = value;
                    if (value != null)
                    {
                        value.ConceptsWithImages.Add(this);
                        this._Image_id = value.Id;
                    }
                    else
                    {
                        this._Image_id = null;
                    }
                    this.SendPropertyChanged("Image");
                }
            }
        }

        /// <summary>
        /// Self-reference through Reference_id. Example: with B.ReferenceConcept = A,
        /// A.ReferenceConcepts.Add(B) runs A.attach_Concept_ReferenceConcepts(B), which sets
        /// B.ReferenceConcept = A again. Because B's entity is already A and assigned, that nested
        /// call does nothing.
        /// </summary>
        [Association(Name = "FK_Concept_ReferenceConcept", Storage = "_ReferenceConcept", ThisKey = "Reference_id", OtherKey = "Id", IsForeignKey = true)]
        public Concept ReferenceConcept
        {
            get { return this._ReferenceConcept.Entity; }
            set
            {
                Concept previousValue = this._ReferenceConcept.Entity;
                if (previousValue != value || !this._ReferenceConcept.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Remove on the old concept's set runs its detach callback, which sets
                        // this ReferenceConcept to null. The entity was cleared here first, so the
                        // nested call sees null to null on an assigned reference and returns
                        // without effect.
                        this._ReferenceConcept.Entity = null;
                        previousValue.ReferenceConcepts.Remove(this);
                    }
                    this._ReferenceConcept.Entity = value;
                    if (value != null)
                    {
                        value.ReferenceConcepts.Add(this);
                        this._Reference_id = value.Id;
                    }
                    else
                    {
                        this._Reference_id = null;
                    }
                    this.SendPropertyChanged("ReferenceConcept");
                }
            }
        }

        /// <summary>
        /// Inverse of ReferenceConcept: the concepts whose Reference_id equals this Id. The
        /// property name differs from its storage field _ReferringConcepts.
        /// </summary>
        [Association(Name = "FK_Concept_ReferenceConcept", Storage = "_ReferringConcepts", ThisKey = "Id", OtherKey = "Reference_id", DeleteRule = "NO ACTION")]
        [DataMember(Order = 11, EmitDefaultValue = false)]
        public EntitySet<Concept> ReferenceConcepts
        {
            get
            {
                // While serializing, an unloaded set returns null, which EmitDefaultValue = false
                // drops from the output. Otherwise the set would be enumerated and so loaded from
                // the database.
                if (this.serializing && !this._ReferringConcepts.HasLoadedOrAssignedValues)
                {
                    return null;
                }
                return this._ReferringConcepts;
            }
            // Assign replaces the set's contents with the given entities.
            set { this._ReferringConcepts.Assign(value); }
        }

        /// <summary>
        /// Links to a Term through Reference_term_id and registers this concept in that term's
        /// Concepts collection. ReferringTerms below is the separate relation in the other
        /// direction, from terms to this concept.
        /// </summary>
        [Association(Name = "FK_Concept_ReferenceTerm", Storage = "_ReferenceTerm", ThisKey = "Reference_term_id", OtherKey = "Id", IsForeignKey = true)]
        public Term ReferenceTerm
        {
            get { return this._ReferenceTerm.Entity; }
            set
            {
                Term previousValue = this._ReferenceTerm.Entity;
                if (previousValue != value || !this._ReferenceTerm.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._ReferenceTerm.Entity = null;
                        previousValue.Concepts.Remove(this);
                    }
                    this._ReferenceTerm.Entity = value;
                    if (value != null)
                    {
                        value.Concepts.Add(this);
                        this._Reference_term_id = value.Id;
                    }
                    else
                    {
                        this._Reference_term_id = null;
                    }
                    this.SendPropertyChanged("ReferenceTerm");
                }
            }
        }

        [Association(Name = "FK_Concept_Subject", Storage = "_Subject", ThisKey = "Subject_id", OtherKey = "Id", IsForeignKey = true)]
        public Subject Subject
        {
            get { return this._Subject.Entity; }
            set
            {
                Subject previousValue = this._Subject.Entity;
                if (previousValue != value || !this._Subject.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Subject.Entity = null;
                        previousValue.Concepts.Remove(this);
                    }
                    this._Subject.Entity = value;
                    if (value != null)
                    {
                        value.Concepts.Add(this);
                        this._Subject_id = value.Id;
                    }
                    else
                    {
                        this._Subject_id = null;
                    }
                    this.SendPropertyChanged("Subject");
                }
            }
        }

        [Association(Name = "FK_Concept_Xref", Storage = "_Xref", ThisKey = "Xref_id", OtherKey = "Id", IsForeignKey = true)]
        public ExternalReference Xref
        {
            get { return this._Xref.Entity; }
            set
            {
                ExternalReference previousValue = this._Xref.Entity;
                if (previousValue != value || !this._Xref.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Xref.Entity = null;
                        previousValue.ConceptsWithXrefs.Remove(this);
                    }
                    this._Xref.Entity = value;
                    if (value != null)
                    {
                        value.ConceptsWithXrefs.Add(this);
                        this._Xref_id = value.Id;
                    }
                    else
                    {
                        this._Xref_id = null;
                    }
                    this.SendPropertyChanged("Xref");
                }
            }
        }

        /// <summary>
        /// Link rows joining this concept to its terms. The mapping declares CASCADE for this
        /// foreign key, where the other collections declare NO ACTION.
        /// </summary>
        [Association(Name = "FK_ConceptTerm_Concept", Storage = "_ConceptTerms", ThisKey = "Id", OtherKey = "Concept_id", DeleteRule = "CASCADE")]
        [DataMember(Order = 12, EmitDefaultValue = false)]
        public EntitySet<ConceptTerm> ConceptTerms
        {
            get
            {
                if (this.serializing && !this._ConceptTerms.HasLoadedOrAssignedValues)
                {
                    return null;
                }
                return this._ConceptTerms;
            }
            set { this._ConceptTerms.Assign(value); }
        }

        [Association(Name = "FK_Definition_Concept", Storage = "_Definitions", ThisKey = "Id", OtherKey = "Concept_id", DeleteRule = "NO ACTION")]
        [DataMember(Order = 13, EmitDefaultValue = false)]
        public EntitySet<Definition> Definitions
        {
            get
            {
                if (this.serializing && !this._Definitions.HasLoadedOrAssignedValues)
                {
                    return null;
                }
                return this._Definitions;
            }
            set { this._Definitions.Assign(value); }
        }

        /// <summary>
        /// Terms whose Reference_concept_id points at this concept. Adding one runs attach_Terms,
        /// which sets its ReferenceConcept to this concept.
        /// </summary>
        [DataMember(Order = 14, EmitDefaultValue = false)]
        [Association(Name = "FK_Term_ReferenceConcept", Storage = "_ReferringTerms", ThisKey = "Id", OtherKey = "Reference_concept_id", DeleteRule = "NO ACTION")]
        public EntitySet<Term> ReferringTerms
        {
            get
            {
                if (this.serializing && !this._ReferringTerms.HasLoadedOrAssignedValues)
                {
                    return null;
                }
                return this._ReferringTerms;
            }
            set { this._ReferringTerms.Assign(value); }
        }

        /// <summary>
        /// Raised before a value changes; the null check skips the call when nobody is subscribed.
        /// LINQ to SQL's change tracker listens here to learn that an entity is about to be
        /// modified.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Creates fresh args on each call, because each one carries the property name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when a concept is added to this concept's ReferenceConcepts. It announces a change
        /// on this concept first, then sets the child's ReferenceConcept, which also writes the
        /// child's Reference_id.
        /// </summary>
        private void attach_Concept_ReferenceConcepts(Concept entity)
        {
            this.SendPropertyChanging();
            entity.ReferenceConcept = this;
        }

        /// <summary>
        /// Runs on removal; setting the child's reference to null also sets its Reference_id to
        /// null.
        /// </summary>
        private void detach_Concept_ReferenceConcepts(Concept entity)
        {
            this.SendPropertyChanging();
            entity.ReferenceConcept = null;
        }

        /// <summary>
        /// Runs when a ConceptTerm is added to ConceptTerms; setting its Concept writes this Id
        /// into its Concept_id.
        /// </summary>
        private void attach_ConceptTerms(ConceptTerm entity)
        {
            this.SendPropertyChanging();
            entity.Concept = this;
        }

        /// <summary>
        /// On removal the ConceptTerm's Concept becomes null. That resets its Concept_id to 0, and
        /// DeleteOnNull on that association marks the link row for deletion at the next submit.
        /// </summary>
        private void detach_ConceptTerms(ConceptTerm entity)
        {
            this.SendPropertyChanging();
            entity.Concept = null;
        }

        /// <summary>
        /// Back reference for Definitions, set when a definition is added and cleared when it is
        /// removed.
        /// </summary>
        private void attach_Definitions(Definition entity)
        {
            this.SendPropertyChanging();
            entity.Concept = this;
        }

        private void detach_Definitions(Definition entity)
        {
            this.SendPropertyChanging();
            entity.Concept = null;
        }

        /// <summary>
        /// Adding a term to ReferringTerms sets that term's ReferenceConcept to this concept;
        /// removal sets it to null.
        /// </summary>
        private void attach_Terms(Term entity)
        {
            this.SendPropertyChanging();
            entity.ReferenceConcept = this;
        }

        private void detach_Terms(Term entity)
        {
            this.SendPropertyChanging();
            entity.ReferenceConcept = null;
        }

        /// <summary>
        /// Default EntityRefs hold no entity and report nothing loaded, and each EntitySet gets its
        /// attach and detach callbacks. Running this again replaces every set with a new empty one,
        /// so it is called only from the constructor and before deserialization.
        /// </summary>
        private void Initialize()
        {
            this._Creator = default(EntityRef<User>);
            this._Editor = default(EntityRef<User>);
            this._Image = default(EntityRef<ExternalReference>);
            this._ReferenceConcept = default(EntityRef<Concept>);
            this._ReferringConcepts = new EntitySet<Concept>(new Action<Concept>(this.attach_Concept_ReferenceConcepts), new Action<Concept>(this.detach_Concept_ReferenceConcepts));
            this._ReferenceTerm = default(EntityRef<Term>);
            this._Subject = default(EntityRef<Subject>);
            this._Xref = default(EntityRef<ExternalReference>);
            this._ConceptTerms = new EntitySet<ConceptTerm>(new Action<ConceptTerm>(this.attach_ConceptTerms), new Action<ConceptTerm>(this.detach_ConceptTerms));
            this._Definitions = new EntitySet<Definition>(new Action<Definition>(this.attach_Definitions), new Action<Definition>(this.detach_Definitions));
            this._ReferringTerms = new EntitySet<Term>(new Action<Term>(this.attach_Terms), new Action<Term>(this.detach_Terms));
        }

        /// <summary>
        /// DataContractSerializer creates the object without running its constructor, so the
        /// association fields are set up here before any member is read.
        /// </summary>
        [OnDeserializing]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [OnSerializing]
        public void OnSerializing(StreamingContext context)
        {
            // From here until OnSerialized, the collection getters return null for sets that were
            // never loaded.
            this.serializing = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [OnSerialized]
        public void OnSerialized(StreamingContext context)
        {
            // Resets the flag so that ordinary code sees the EntitySets again once serialization
            // ends.
            this.serializing = false;
        }
    }
}
