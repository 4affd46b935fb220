/*
 * A TextBox that also carries a Language. The constructor supplies a new empty Language, so the
 * property is non-null until a caller replaces it.
 */
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.Windows.Controls;

namespace TELTATRO.LingoTermbaseKit
{
    class TextBoxWithLanguageInfo : TextBox
    {
        private Language mLanguage;
        public Language Language
        {
            set
            {
                mLanguage = value;
            }
            get
            {
                return mLanguage;
            }
        }

        public TextBoxWithLanguageInfo() : base()
        {
            mLanguage = new Language();
        }
    }
}
