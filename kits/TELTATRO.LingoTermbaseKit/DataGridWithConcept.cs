/*
 * A DataTable whose rows are DataRowWithConcept, so each row can hold a Concept object next to its
 * column values. GetNewRow returns such a row already cast, with Concept unset until a caller
 * assigns it.
 */
using System;
using System.Data;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;

namespace TELTATRO.LingoTermbaseKit
{
    public class DataRowWithConcept : DataRow
    {
        public Concept Concept { get; set; }

        public DataRowWithConcept(DataRowBuilder builder)
            : base(builder)
        {
        }
    }

    public class DataTableWithConcept : DataTable
    {
        protected override Type GetRowType()
        {
            return typeof(DataRowWithConcept);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new DataRowWithConcept(builder);
        }

        public DataRowWithConcept GetNewRow()
        {
            return (DataRowWithConcept)this.NewRow();
        }
    }

}
