/*
 * Wraps one text-frame XML node: the constructor reads its ParentStory attribute and turns each
 * descendant GeometryPathType node into an IDMLGeometryPathType. The top-left anchor of the first
 * of those paths gives the frame's position. Compare uses that position to order frames top to
 * bottom, then left to right.
 */
using System.Collections.Generic;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using System.Xml;

namespace TELTATRO.InDesignKit
{
    /// <summary>
    /// Compare reads only its two arguments, not this instance, so any instance can serve as the
    /// comparer when sorting frames.
    /// </summary>
    public class IDMLTextFrame : IComparer<IDMLTextFrame>
    {
        //------------- fields
        private XmlNode mTextFrameXmlNode;

        // xml-simple properties
        private string mSelf;
        private string mParentStory;
        private string mPreviousTextFrame;
        private string mNextTextFrame;
        private bool mAllowOverrides;
        private string mFillColor;
        private double mFillTint;
        private bool mOverprintFill;
        private double mCornerRadius;
        private double mStrokeWeight;
        private double mMiterLimit;
        private string mStrokeType;
        private List<double> mStrokeDashAndGap;
        private string mStrokeColor;
        private double mStrokeTint;
        private double mGradientFillLength;
        private double mGradientFillAngle;
        private double mGradientStrokeLength;
        private double mGradientStrokeAngle;
        private bool mOverprintStroke;
        private string mGapColor;
        private double mGapTint;
        private bool mOverprintGap;
        private bool mNonprinting;
        private string mItemLayer;
        private bool mLocked;
        private double mGradientFillHiliteLength;
        private double mGradientFillHiliteAngle;
        private double mGradientStrokeHiliteLength;
        private double mGradientStrokeHiliteAngle;
        private string mAppliedObjectStyle;
        private bool mVisible;
        private string mName;
        private double mTopLeftCornerRadius;

        /// <summary>
        /// Holds the paths in the order they appear in the document; element 0 alone decides
        /// TopLeftAnchor.
        /// </summary>
        private List<IDMLGeometryPathType> mGeometryPathTypeObjects;


        // this
        public string ParentStory
        {
            get
            {
                return mParentStory;
            }
        }

        public IDMLXyPointType TopLeftAnchor
        {
            get
            {
                // A frame with no GeometryPathType descendants gets the fallback point below.
                if (mGeometryPathTypeObjects != null && mGeometryPathTypeObjects.Count > 0)
                {
                    return mGeometryPathTypeObjects[0].TopLeftAnchor;
                }
                else
                {
                    // returns a nonesense coordinates.
                    return new IDMLXyPointType(-1, -1);
                }
            }
        }

        // ------------ ctor
        public IDMLTextFrame(XmlNode thisTextFrame)
        {
            mTextFrameXmlNode = thisTextFrame;
            mParentStory = mTextFrameXmlNode.GetAttributeString("ParentStory");
            GetGeometryPathTypeObjects();
        }

        //----------- meat and potatoes

        // building child-objects
        public void GetGeometryPathTypeObjects()
        {
            // The descendant axis matches GeometryPathType nodes at any depth below the frame, in
            // document order.
            XmlNodeList tempList = mTextFrameXmlNode.SelectNodes("descendant::GeometryPathType");
            // A fresh list on each call, so calling again rebuilds the paths rather than adding
            // duplicates.
            mGeometryPathTypeObjects = new List<IDMLGeometryPathType>();
            foreach (XmlNode thisXmlNode in tempList)
            {
                mGeometryPathTypeObjects.Add(new IDMLGeometryPathType(thisXmlNode));
            }
        }

        /// <summary>
        /// implementation of IComparer<T>
        /// </summary>
        /// <param name="a">IDMLTextFrame</param>
        /// <param name="b">IDMLTextFrame</param>
        /// <returns>int, -1,1,0</returns>
        public int Compare(IDMLTextFrame a, IDMLTextFrame b)
        {
            // 1 if a lies below b, 
            // -1 if a lies above b, 
            // otherwise the horizontal position decides
            if (a.TopLeftAnchor.Y > b.TopLeftAnchor.Y)
            { return 1; }
            else if (a.TopLeftAnchor.Y < b.TopLeftAnchor.Y)
            { return -1; }
            else
            {
                // if the frames are aligned vertically they are placed in the same row.
                if (a.TopLeftAnchor.X > b.TopLeftAnchor.X)
                { return 1; }
                else if (a.TopLeftAnchor.X < b.TopLeftAnchor.X)
                { return -1; }
                else
                { return 0; } // frames share the same position
             } 
        }


    }
}
