/*
 * A ComboBox that also carries a Term. It starts with a new empty Term, so reading Term gives a
 * non-null value until a caller assigns another.
 */
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.Windows.Controls;

namespace TELTATRO.LingoTermbaseKit
{
    class ComboBoxWithTermInfo : ComboBox
    {
        private Term mTerm;
        public Term Term
        {
            set
            {
                mTerm = value;
            }
            get
            {
                return mTerm;
            }
        }

        public ComboBoxWithTermInfo()
            : base()
        {
            mTerm = new Term();
        }
    }
}
