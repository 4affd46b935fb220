/*
 * Reads the Anchor attribute of one PathPointType node into an IDMLXyPointType by splitting it on
 * spaces.
 */
using System;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using System.Xml;

namespace TELTATRO.InDesignKit
{
    public class IDMLPathPointType
    {
        //------------- fields
        private XmlNode mPathPointTypeXmlNode;
        private IDMLXyPointType mAnchor;

        // this
        public IDMLXyPointType Anchor
        {
            get { return mAnchor; }
        }

        //------------- ctor
        public IDMLPathPointType(XmlNode thisPathPointType)
        {
            mPathPointTypeXmlNode = thisPathPointType;
            StringList tempList = mPathPointTypeXmlNode.GetAttributeStringList("Anchor", ' ');
            mAnchor = new IDMLXyPointType(0, 0);
            // Parsing uses the invariant culture, so a dot is the decimal separator on any
            // machine: Anchor="12.5 -3" gives X = 12.5 and Y = -3. Double.Parse throws
            // FormatException for a token that is not a number.
            Anchor.X = Double.Parse(tempList[0], System.Globalization.CultureInfo.InvariantCulture);
            Anchor.Y = Double.Parse(tempList[1], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
