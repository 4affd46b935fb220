/*
 * Wraps one GeometryPathType XML node and builds an IDMLPathPointType for every PathPointType
 * beneath it, in document order. The first point's anchor serves as the path's TopLeftAnchor,
 * which IDMLTextFrame uses to position and sort frames.
 */
using System.Collections.Generic;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

using System.Xml;

namespace TELTATRO.InDesignKit
{
    public class IDMLGeometryPathType
    {
        //------------- fields
        private XmlNode mGeometryPathTypeXmlNode;
        private bool PathOpen;

        // b3-objects
        private List<IDMLPathPointType> mPathPointTypeObjects;

        // this
        public IDMLXyPointType TopLeftAnchor
        {
            get
            {
                // TopLeftAnchor is whichever point comes first in the XML, not a computed minimum.
                // With no points it returns a new (-1, -1) point.
                if (mPathPointTypeObjects != null && mPathPointTypeObjects.Count > 0)
                {
                    return mPathPointTypeObjects[0].Anchor;
                }
                else
                {
                    return new IDMLXyPointType(-1,-1);
                }
            }
        }


        //------------- ctor
        public IDMLGeometryPathType(XmlNode thisGeometryPathType)
        {
            mGeometryPathTypeXmlNode = thisGeometryPathType;
            GetPathPointTypeObjects();
        }

        // building child-objects
        public void GetPathPointTypeObjects()
        {
            // The descendant axis also picks up PathPointType nodes nested at any depth, not only
            // direct children.
            XmlNodeList tempList = mGeometryPathTypeXmlNode.SelectNodes("descendant::PathPointType");
            mPathPointTypeObjects = new List<IDMLPathPointType>();
            foreach (XmlNode thisXmlNode in tempList)
            {
                mPathPointTypeObjects.Add(new IDMLPathPointType(thisXmlNode));
            }
        }


    }
}
