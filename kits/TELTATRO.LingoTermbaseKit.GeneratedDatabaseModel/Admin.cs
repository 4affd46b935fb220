/*
 * Maps the Admin entity of TemplateModel. Its only column, Version, is also its entity key, so
 * each row is identified by its version number. CreateAdmin builds a detached instance, and the
 * Version setter reports each change to the Entity Framework change tracker.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Admin")]
    public class Admin : EntityObject
    {
        public static Admin CreateAdmin(int version)
        {
            return new Admin { Version = version };
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public int Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                // Equal values skip both notifications, so reassigning the current key does not
                // mark the entity changed.
                if (this._Version != value)
                {
                    this.ReportPropertyChanging("Version");
                    this._Version = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Version");
                }
            }
        }
        private int _Version;
    }
}
