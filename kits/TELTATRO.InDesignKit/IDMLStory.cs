/*
 * Loads one story XML file and collects the inner text of each Content element, in document order,
 * into ContentObjects. The constructor loads and collects only when the file exists; otherwise it
 * shows a message and ContentObjects remains an empty list. IDMLDesignmap concatenates these lists
 * across all its stories to form the translatable strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// b3 objects
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.AppKit;
using System.Xml;


namespace TELTATRO.InDesignKit
{
    class IDMLStory
    {
        // --------------- fields
        private IUrl mStoryUrl;

        // Xml-objects
        private XmlDocument mStoryXmlDocument = new XmlDocument { XmlResolver = null };

        private string mSelf;
        private string mAppliedTOCStle;
        private string mFontStyle;
        private double mPointSize;
        private string mKerningMethod;
        private double mTracking;
        private bool mUnderline;
        private bool mLigatures;
        private bool mNoBreak;
        private double mHorizontalScale;
        private double mVerticalScale;
        private double mBaselineShift;
        private double mSkew;
        private double mFillTint;
        private double mStrokeTint;
        private double mStrokeWeight;
        private bool mOverprintStroke;
        private bool mOverprintFill;
        private bool mOTFOrdinal;
        private bool mOTFFraction;
        private bool mOTFDiscretionaryLigature;
        private bool mOTFTitling;
        private bool mOTFContextualAlternate;
        private bool mOTFSwash;
        private double mUnderlineTint;
        private double mUnderlineGapTint;
        private bool mUnderlineOverprint;
        private bool mUnderlineGapOverprint;
        private double mUnderlineOffset;
        private double mUnderlineWeight;
        private double mStrikeThroughTint;
        private double mStrikeThroughGapTint;
        private bool mStrikeThroughOverprint;
        private bool mStrikeThroughGapOverprint;
        private double mStrikeThroughOffset;
        private double mStrikeThroughWeight;
        private string mFillColor;
        private string mStrokeColor;
        private string mAppliedLanguage;
        private double mFirstLineIndent;
        private double mLeftIndent;
        private double mRightIndent;
        private double mSpaceBefore;
        private double mSpaceAfter;
        private double mAutoLeading;
        private short mDropCapLines;
        private short mDropCapCharacters;
        private bool mKeepLinesTogether;
        private bool mKeepAllLinesTogether;
        private short mKeepWithNext;
        private short mKeepFirstLines;
        private short mKeepLastLines;
        private string mComposer;
        private double mMinimumWordSpacing;
        private double mMaximumWordSpacing;
        private double mDesiredWordSpacing;
        private double mMinimumLetterSpacing;
        private double mMaximumLetterSpacing;
        private double mDesiredLetterSpacing;
        private double mMinimumGlyphScaling;
        private double mMaximumGlyphScaling;
        private double mDesiredGlyphScaling;
        private bool mRuleAbove;
        private bool mRuleAboveOverprint;
        private double mRuleAboveLineWeight;
        private double mRuleAboveTint;
        private double mRuleAboveOffset;
        private double mRuleAboveLeftIndent;
        private double mRuleAboveRightIndent;
        private double mRuleAboveGapTint;
        private bool mRuleAboveGapOverprint;
        private bool mRuleBelow;
        private double mRuleBelowLineWeight;
        private double mRuleBelowTint;
        private double mRuleBelowOffset;
        private double mRuleBelowLeftIndent;
        private double mRuleBelowRightIndent;
        private double mRuleBelowGapTint;
        private bool mHyphenateCapitalizedWords;
        private bool mHyphenation;
        private short mHyphenateBeforeLast;
        private short mHyphenateAfterFirst;
        private short mHyphenateWordsLongerThan;
        private short mHyphenateLadderLimit;
        private double mHyphenationZone;
        private short mHyphenWeight;
        private string mAppliedParagraphStyle;
        private string mAppliedCharacterStyle;
        private double mLastLineIndent;
        private bool mHyphenateLastWord;
        private bool mOTFSlashedZero;
        private bool mOTFHistorical;
        private int mOTFStylisticSets;
        private double mGradientFillLength;
        private double mGradientFillAngle;
        private double mGradientStrokeLength;
        private double mGradientStrokeAngle;
        private bool mKeepWithPrevious;
        private double mSplitColumnInsideGutter;
        private double mSplitColumnOutsideGutter;
        private double mSpanColumnMinSpaceBefore;
        private double mSpanColumnMinSpaceAfter;
        private bool mRuleBelowOverprint;
        private bool mRuleBelowGapOverprint;
        private int mDropcapDetail;
        private bool mHyphenateAcrossColumns;
        private bool mKeepRuleAboveInFrame;
        private bool mIgnoreEdgeAlignment;
        private bool mOTFMark;
        private bool mOTFLocale;
        private bool mOTFOverlapSwash;
        private bool mOTFStylisticAlternate;
        private bool mOTFJustificationAlternate;
        private bool mOTFStretchedAlternate;
        private double mXOffsetDiacritic;
        private double mYOffsetDiacritic;
        private bool mTrackChanges;
        private string mStoryTitle;
        private string mAppliedNamedGrid;
        private bool mGridAlignFirstLineOnly;
        private short mGridGyoudori;
        private short mAutoTcy;
        private bool mAutoTcyIncludeRoman;
        private bool mBunriKinshi;
        private bool mRensuuji;
        private bool mRotateSingleByteCharacters;
        private double mTsume;
        private double mLeadingAki;
        private double mTrailingAki;
        private double mCharacterRotation;
        private short mJidori;
        private double mShataiMagnification;
        private double mShataiDegreeAngle;
        private bool mShataiAdjustRotation;
        private bool mShataiAdjustTsume;
        private bool mTatechuyoko;
        private double mTatechuyokoXOffset;
        private double mTatechuyokoYOffset;
        private double mKentenTint;
        private double mKentenStrokeTint;
        private double mKentenWeight;
        private double mKentenPlacement;
        private double mKentenFontSize;
        private double mKentenXScale;
        private double mKentenYScale;
        private string mKentenCustomCharacter;
        private double mRubyTint;
        private double mRubyWeight;
        private double mRubyStrokeTint;
        private double mRubyFontSize;
        private bool mRubyOpenTypePro;
        private double mRubyXScale;
        private double mRubyYScale;
        private double mRubyXOffset;
        private double mRubyYOffset;
        private bool mRubyAutoAlign;
        private bool mRubyOverhang;
        private bool mRubyAutoScaling;
        private double mRubyParentScalingPercent;
        private bool mWarichu;
        private double mWarichuSize;
        private short mWarichuLines;
        private double mWarichuLineSpacing;
        private short mWarichuCharsAfterBreak;
        private short mWarichuCharsBeforeBreak;
        private bool mOTFProportionalMetrics;
        private bool mOTFHVKana;
        private bool mOTFRomanItalics;
        private bool mScaleAffectsLineHeight;
        private bool mCjkGridTracking;
        private int mRubyFlag;
        private string mRubyString;
        private bool mParagraphGyoudori;
        private short mRubyAutoTcyDigits;
        private bool mRubyAutoTcyIncludeRoman;
        private bool mRubyAutoTcyAutoScale;
        private bool mTreatIdeographicSpaceAsSpace;
        private bool mAllowArbitraryHyphenation;
        private string mNumberingExpression;
        private string mBulletsTextAfter;
        private int mNumberingLevel;
        private bool mNumberingContinue;
        private int mNumberingStartAt;
        private bool mNumberingApplyRestartPolicy;
        /// <summary>
        /// Created together with the object, so ContentObjects is never null, even for a story
        /// whose file is missing.
        /// </summary>
        private List<string> mContentObjectst = new List<string>();

        // ------------ this
        public IUrl StoryUrl
        { get { return mStoryUrl; } set { mStoryUrl = value; } }
        public List<string> ContentObjects
        {
            get
            {
                return mContentObjectst;
            }
        }

        //------------ ctor

        public IDMLStory(IUrl storyUrl)
        {
            // StoryUrl is set only on this branch; for a missing file it stays null.
            if (storyUrl.DoesFileExist())
            {
                StoryUrl = storyUrl;
                LoadStoryXml(StoryUrl);
                GetContents();
            }
            else
            {
                UserAssistent tempUserAssistent = new UserAssistent();
                tempUserAssistent.ConfirmOK("story file was not found in the location [" + storyUrl.ToString() + "]");
            }
        }

        //---------- meat and potatoes
        public void LoadStoryXml(IUrl storyUrl)
        {
            // XmlDocument.Load replaces any earlier content, so loading twice keeps only the later
            // file.
            mStoryXmlDocument.Load(storyUrl);
        }
        public void GetContents()
        {
            // Content nodes at any depth are taken in document order, so text inside nested
            // elements keeps the order it has in the XML.
            XmlNodeList tempList = mStoryXmlDocument.DocumentElement.SelectNodes("descendant::Content");
            foreach (XmlNode tempXmlNode in tempList)
            {
                // InnerText joins the text of all child nodes and drops markup. Each call appends,
                // so calling GetContents twice lists every string twice.
                mContentObjectst.Add(tempXmlNode.InnerText);
            }
        }
        /// <summary>
        /// This is a plain substring test on the url text, ordinal and case-sensitive: storyName
        /// "u1a3" matches both Story_u1a3.xml and Story_u1a3b.xml. It throws NullReferenceException
        /// when StoryUrl is null, which happens when the story file was missing.
        /// </summary>
        public bool IsContainingInUrl(string storyName)
        {
            string tempUrlString = mStoryUrl.ToString();
            if (tempUrlString.Contains(storyName)) return true; else return false;
        }
    }
}
