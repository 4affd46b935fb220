/*
 * A TextBox that also carries a Term. It starts with a new empty Term, so the property is non-null
 * until a caller assigns another.
 */
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.Windows.Controls;

namespace TELTATRO.LingoTermbaseKit
{
    class TextBoxWithTermInfo : TextBox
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
        public TextBoxWithTermInfo() : base()
        {
            mTerm = new Term();
        }
    }
}
