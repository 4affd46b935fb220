/*
 * Maps a Usage lookup entity: a long key, a required Code, an optional Name, and the entities
 * linked through FK_Term_0. The factory takes only the key and code, the two values the model
 * marks non-nullable.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Usage")]
    public class Usage : EntityObject
    {
        public override string ToString()
        {
            // Prints the code, a colon and the name; when Name is null the output ends after the
            // colon and space.
            return string.Format("{0}: {1}", Code, Name);
        }

        public static Usage CreateUsage(long id, string code)
        {
            // id is set before Code, so a null code throws after the key has already been assigned
            // on an object that is then lost.
            return new Usage { id = id, Code = code };
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false), DataMember]
        public long id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Unchanged key values raise no notifications.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _id;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this.ReportPropertyChanging("Code");
                // False makes a null code throw, matching the non-nullable column.
                this._Code = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Code");
            }
        }
        private string _Code;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Name may be null, and every assignment is reported.
                this.ReportPropertyChanging("Name");
                this._Name = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        /// <summary>
        /// XmlIgnore and SoapIgnore leave the collection out of XML output, while DataMember keeps
        /// it for data-contract serialization.
        /// </summary>
        [XmlIgnore, SoapIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_0", "Term"), DataMember]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_0", "Term");
            }
            set
            {
                // A null value is ignored instead of clearing the collection.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_0", "Term", value);
                }
            }
        }
    }
}
