/*
 * A bindable row that pairs an XLIFF source segment with its target segment and a segment number.
 * The property setters raise PropertyChanged so bound views refresh. CommentImage is computed from
 * the two segments' comments, and assigning any value to it only raises a change notification, so
 * the image is read again.
 */
using System.ComponentModel;
using TELTATRO.XliffKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoEditorKit
{
    public class SourceTargetPair : System.ComponentModel.INotifyPropertyChanged
    {
        private TELTATRO.XliffKit.Segment mSource;
        private TELTATRO.XliffKit.Segment mTarget;
        private int mSegNumber;
                
        public string CommentImage
        {
            get
            {
                // A non-empty comment on either segment gives the active icon, while both empty or
                // null gives the disabled one; both segments must be set.
                if(!string.IsNullOrEmpty(SourceSegment.Comment) || !string.IsNullOrEmpty(TargetSegment.Comment))
                    return new Url("resources:Images/Buttons/Comment.png").ToFileSystemPath();                
            
                return new Url("resources:Images/Buttons/CommentDisabled.png").ToFileSystemPath();
            }

            set
            {
                RaisePropertyChanged("CommentImage");
            }

        }
    
        public int SegNumber
        {
            get { return mSegNumber; }
            set
            {
                // An equal value raises no notification, whereas the source and target setters
                // notify on every assignment, even of the same segment.
                if(mSegNumber == value) return;
                mSegNumber = value;
                RaisePropertyChanged("SegNumber");
            }
        }
        public Segment SourceSegment
        {
            get { return mSource; }
            set 
            { 
                mSource = value;
                RaisePropertyChanged("SourceSegment");
            }
        }

        public Segment TargetSegment
        {
            get { return mTarget; }
            set
            {
                mTarget = value;
                RaisePropertyChanged("TargetSegment");
            }
        }

        /// <summary>
        /// This is a plain property, so changing it raises no notification.
        /// </summary>
        public TranslationUnit XliffTranslationUnit
        {
            get;
            set;
        }
        /// <summary>
        /// The constructor writes the fields directly, so no notifications fire during
        /// construction.
        /// </summary>
        public SourceTargetPair(int segNum, Segment source, Segment target)
        {
            mSource = source;
            mTarget = target;
            mSegNumber = segNum;
        }

#region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string p)
        {
            // The event is null while it has no subscribers, so it is checked before being raised.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }
#endregion
    }
}
