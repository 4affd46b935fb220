/*
 * Loads one spread XML file, wraps every TextFrame element in it as an IDMLTextFrame, and sorts
 * those frames by position. The constructor runs load, collect and sort in that order; sorting
 * needs the list that collecting creates. When the file does not exist, a message is shown and
 * TextFrameObjects stays null.
 */
using System;
using System.Collections.Generic;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.AppKit;
using System.Xml;

namespace TELTATRO.InDesignKit
{
    public class IDMLSpread
    {
        //------------- fields
        private IUrl mSpreadUrl;
        
        // Xml-objects
        private XmlDocument mSpreadXmlDocument = new XmlDocument { XmlResolver = null };

        // b3-objects
        private List<IDMLTextFrame> mTextFrameObjects;

        // this
        public IUrl SpreadUrl
        {
            get
            {
                return mSpreadUrl;
            }
            set
            {
                mSpreadUrl = value;
            }
        }
        private string mSelf;
        private bool mAllowPageShuffle;
        private bool mShowMasterItems;
        private int mPageCount;
        private int mBindingLocation;
        public List<IDMLTextFrame> TextFrameObjects
        {
            get
            {
                return mTextFrameObjects;
            }
        }

        //------------ ctor
        public IDMLSpread(IUrl spreadUrl)
        {

            if (spreadUrl.DoesFileExist())
            {
                SpreadUrl = spreadUrl;
                LoadSpreadXml(SpreadUrl);
                GetTextFrameObjects();
                SortTextFrameObjects();
            }
            else
            {
                UserAssistent tempUserAssistent = new UserAssistent();
                tempUserAssistent.ConfirmOK("spread file was not found in the location [" + spreadUrl.ToString() + "]");
            }
        }

        // meat and potatoes
        public void LoadSpreadXml(IUrl spreadUrl)
        {
            mSpreadXmlDocument.Load(spreadUrl);
        }

        public void GetTextFrameObjects()
        {
            // The descendant axis finds frames at any depth, not only direct children; they arrive
            // in document order before sorting.
            XmlNodeList tempNodeList = mSpreadXmlDocument.DocumentElement.SelectNodes("descendant::TextFrame");
            mTextFrameObjects = new List<IDMLTextFrame>();
            foreach (XmlNode tempChildTextFrame in tempNodeList)
            {
                mTextFrameObjects.Add(new IDMLTextFrame(tempChildTextFrame));
            }
        }
        public void SortTextFrameObjects()
        {
            // List.Sort is not stable, so frames at exactly the same position may come out in any
            // order. Compare uses only its two arguments, so calling it on x gives the same result
            // as calling it on any other frame.
            mTextFrameObjects.Sort((x, y) => x.Compare(x, y)); // idmltextframe implements IComparer
        }
    }
}
