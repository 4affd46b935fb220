/*
 * Maps the ConceptTerm link row, which joins one concept to one term and is keyed by the pair of
 * concept_id and term_id. Each of its two associations keeps its id column, its EntityRef and the
 * other side's ConceptTerms collection in step. DeleteOnNull makes clearing either side delete the
 * row when changes are submitted. Initialize runs from the constructor and again before
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;
using System.Security.Cryptography;
namespace TELTATRO.LingoTermbaseKit.DatabaseModel
{
    /// <summary>The class definition represents a record in the ConceptTerm table.</summary> 
    [Table]
    [DataContract]
    public class ConceptTerm : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Reused for every PropertyChanging call; it carries no property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Both ids together form the composite primary key, so a given concept and term pair can
        /// be stored only once.
        /// </summary>
        private int _Concept_id;
        private int _Term_id;
        private EntityRef<Concept> _Concept;
        private EntityRef<Term> _Term;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// string.Format writes a null Concept or Term as empty. For a concept whose terms format
        /// as "a" and "b", this gives "a, b", then a space, then the term's text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", this.Concept, this.Term);
        }

        public ConceptTerm()
        {
            this.Initialize();
        }

        [Column(Name = "concept_id", Storage = "_Concept_id", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        [DataMember(Order = 1)]
        public int Concept_id
        {
            get { return this._Concept_id; }
            set
            {
                if (this._Concept_id != value)
                {
                    this.SendPropertyChanging();
                    this._Concept_id = value;
                    this.SendPropertyChanged("Concept_id");
                }
            }
        }

        [Column(Name = "term_id", Storage = "_Term_id", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        [DataMember(Order = 2)]
        public int Term_id
        {
            get { return this._Term_id; }
            set
            {
                if (this._Term_id != value)
                {
                    this.SendPropertyChanging();
                    this._Term_id = value;
                    this.SendPropertyChanged("Term_id");
                }
            }
        }

        /// <summary>
        /// DeleteOnNull means that setting this to null and then submitting deletes the link row,
        /// instead of saving a row with no concept.
        /// </summary>
        [Association(Name = "FK_ConceptTerm_Concept", Storage = "_Concept", ThisKey = "Concept_id", OtherKey = "Id", IsForeignKey = true, DeleteOnNull = true)]
        public Concept Concept
        {
            get { return this._Concept.Entity; }
            set
            {
                Concept previousValue = this._Concept.Entity;
                // The second test lets the first assignment through even when the old and new
                // values are both null.
                if (previousValue != value || !this._Concept.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Clearing the entity before Remove means Concept's detach_ConceptTerms,
                        // which sets this Concept to null, finds nothing to change.
                        this._Concept.Entity = null;
                        previousValue.ConceptTerms.Remove(this);
                    }
                    this._Concept.Entity = value;
                    if (value != null)
                    {
                        value.ConceptTerms.Add(this);
                        this._Concept_id = value.Id;
                    }
                    else
                    {
                        // The key column is not nullable, so clearing the association resets the
                        // id to 0 rather than to null.
                        this._Concept_id = default(int);
                    }
                    this.SendPropertyChanged("Concept");
                }
            }
        }

        /// <summary>
        /// Mirrors Concept on the term side and updates the term's ConceptTerms collection.
        /// </summary>
        [Association(Name = "FK_ConceptTerm_Term", Storage = "_Term", ThisKey = "Term_id", OtherKey = "Id", IsForeignKey = true, DeleteOnNull = true)]
        public Term Term
        {
            get { return this._Term.Entity; }
            set
            {
                Term previousValue = this._Term.Entity;
                if (previousValue != value || !this._Term.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Term.Entity = null;
                        previousValue.ConceptTerms.Remove(this);
                    }
                    this._Term.Entity = value;
                    if (value != null)
                    {
                        value.ConceptTerms.Add(this);
                        this._Term_id = value.Id;
                    }
                    else
                    {
                        // As with Concept_id, a cleared term leaves 0 in this non-nullable key.
                        this._Term_id = default(int);
                    }
                    this.SendPropertyChanged("Term");
                }
            }
        }

        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only EntityRefs live here; there are no collections to wire.
        /// </summary>
        private void Initialize()
        {
            this._Concept = default(EntityRef<Concept>);
            this._Term = default(EntityRef<Term>);
        }

        /// <summary>
        /// Runs before members are read, because the serializer skips the constructor.
        /// </summary>
        [OnDeserializing]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
