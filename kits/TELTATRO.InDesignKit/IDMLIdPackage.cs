/*
 * Holds a package reference as a pair of strings: a type tag such as idPkg:Fonts and a source path
 * inside the package such as Resources/Fonts.xml. Both stay settable after construction.
 */
using System;

namespace TELTATRO.InDesignKit
{
    public class IDMLIdPackage
    {
        //------------ field
        private string mType;
        private string mSource;

        //------------ this
        public string Type
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }
        public string Source
        {
            get
            {
                return mSource;
            }
            set
            {
                mSource = value;
            }
        }

        //------------ ctor
        public IDMLIdPackage(string type, string source)
        {
            Type = type;
            Source = source;
        }
    }
}
