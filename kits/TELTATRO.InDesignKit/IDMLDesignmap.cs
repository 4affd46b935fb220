/*
 * Loads an IDML package's designmap XML, follows its idPkg:Spread and idPkg:Story references to
 * build spread and story objects, and flattens the stories' text into one ordered list. The
 * constructor drives the whole path in a fixed order: load the XML, build the spreads, build the
 * stories, then gather the strings. The last step reads the story list built by the step before
 * it, so this order must hold. Spread and story urls come from each reference's src attribute
 * combined with the designmap's folder. OrderedTranslatableStrings hands out the internal list
 * itself, not a copy.
 */
using System.Collections.Generic;
using System.Linq;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.AppKit;
using System.Xml;

namespace TELTATRO.InDesignKit
{
    public class IDMLDesignmap
    {
        //------------ fields
        private IUrl mDesignmapUrl;          // there is only one designmap per idml, so there is no need for a list.
        
        /// <summary>
        /// Null until GatherAllTheTranslatableStrings runs, and it stays null when the designmap
        /// file was not found.
        /// </summary>
        private List<string> mOrderedTranslatableStrings;

        // Xml-objects
        private XmlDocument mDesignmapXmlDocument = new XmlDocument { XmlResolver = null };

        // idPkg:packages (for designmap.xml)
        private IDMLIdPackage mIdPkgGraphic = new IDMLIdPackage("idPkg:Graphic", "Resources/Graphic.xml");
        private IDMLIdPackage mIdPkgFonts = new IDMLIdPackage("idPkg:Fonts", "Resources/Fonts.xml");
        private IDMLIdPackage mIdPkgStyles = new IDMLIdPackage("idPkg:Styles", "Resources/Styles.xml");
        private IDMLIdPackage mIdPkgPreferences = new IDMLIdPackage("idPkg:Preferences", "Resources/Preferences.xml");
        private IDMLIdPackage mIdPkgTags = new IDMLIdPackage("idPkg:Tags", "XML/Tags.xml");
        private List<IDMLIdPackage> mIdPkgMasterSpreads = new List<IDMLIdPackage>();
        private IDMLIdPackage mIdPkgBackingStory = new IDMLIdPackage("idPkg:BackingStory", "XML/BackingStory.xml");
        private IDMLIdPackage mIdPkgMapping = new IDMLIdPackage("idPkg:Mapping", "XML/Mapping.xml");
        private List<IDMLIdPackage> mIdPkgSpreads;
        private List<IDMLSpread> mSpreadsObjects;
        private List<IDMLIdPackage> mIdPkgStory;
        private List<IDMLStory> mStoryObjects;
        private List<string> mStoryList;

        // info
        private string mDOMVersion;
        private string mSelf;
        private string mActiveProcess;
        private string mTransparencyAttributeDefaultProperty;
        private string mFullName;
        private string mName;
        private bool mVisible;
        private string mFilePath;
        private bool mModified;
        private bool mSaved;
        private string mZeroPoint;
        private List<string> mUnusedSwatches;
        private string mActiveLayer;
        private bool mConverted;
        private bool mRecovered;
        private bool mReadOnly;
        private int mId;

        // colorSettings
        private List<string> mCMYKProfileList;
        private List<string> mRGBProfileList;
        private string mCMYKProfile;
        private string mRGBProfile;
        private string mSolidColorIntent;
        private string mAfterBlendingIntent;
        private string mDefaultImageIntent;
        private string mRGBPolicy;
        private string mCMYKPolicy;
        private bool mAccurateLABSpots;

        // this
        public IUrl DesignmapUrl
        {
            get
            {
                return mDesignmapUrl;
            }
            set
            {
                mDesignmapUrl = value;
            }
        }
        public List<string> OrderedTranslatableStrings
        {
            get
            {
                return mOrderedTranslatableStrings;
            }
        }

        //------------- ctor
        public IDMLDesignmap(IUrl designmapUrl)
        {
            // When the file is missing, only a message is shown. The object is still created, with
            // a null url and null lists, so callers get null from OrderedTranslatableStrings.
            if (designmapUrl.DoesFileExist())
            {
                // designmap is located in there and can be loaded.
                DesignmapUrl = designmapUrl;
                LoadDesignmapXml(DesignmapUrl);
                GetSpreadObjects();
                GetStoryObjects();
                GatherAllTheTranslatableStrings();
            }
            else
            {
                UserAssistent tempUserAssistent = new UserAssistent();
                tempUserAssistent.ConfirmOK("designmap.xml was not found in the location [" + designmapUrl.ToString() + "]");
            }
        }

        // meat and potatoes
        public void LoadDesignmapXml(IUrl designmapUrl)
        {
            mDesignmapXmlDocument.Load(designmapUrl);
        }

        public void GetSpreadObjects()
        {
            XmlNodeList spreadList = mDesignmapXmlDocument.DocumentElement.LookupDecendants("idPkg:Spread");
            // A fresh list is built on each call, so calling again replaces the spreads rather
            // than appending to them.
            mSpreadsObjects = new List<IDMLSpread>();
            foreach (XmlNode idPkgSpread in spreadList)
            {
                // Each IDMLSpread loads and parses its own file inside its constructor, so this
                // loop reads every spread file from disk.
                mSpreadsObjects.Add(new IDMLSpread(idPkgSpread.GetAttributeUrl("src", mDesignmapUrl.ToFolder())));
            }
        }
        public void GetStoryObjects()
        {
            XmlNodeList storyList = mDesignmapXmlDocument.DocumentElement.LookupDecendants("idPkg:Story");
            // Rebuilt on every call. GatherAllTheTranslatableStrings iterates this list, so it
            // must be filled first, or the foreach there throws on a null list.
            mStoryObjects = new List<IDMLStory>();
            foreach (XmlNode idPkgStory in storyList)
            {
                // A story whose file is missing is still added, with an empty ContentObjects list,
                // so it contributes nothing to the gathered strings.
                mStoryObjects.Add(new IDMLStory(idPkgStory.GetAttributeUrl("src", mDesignmapUrl.ToFolder())));
            }
        }
        // build a list from every content in the stories
        public void GatherAllTheTranslatableStrings()
        {
            // Example: S1 with contents ["Title", "Body"] and S2 with ["Caption"] give ["Title",
            // "Body", "Caption"]. Story order follows the designmap, and content order follows
            // each story file. AddRange copies the strings into a new list, so the result is not
            // one of the stories' own lists.
            mOrderedTranslatableStrings = new List<string>();
            foreach (IDMLStory tempStory in mStoryObjects)
            {
                mOrderedTranslatableStrings.AddRange(tempStory.ContentObjects);
            }
        }
    }
}
