/*
 * Undoable changes that split or join editable segments, holding Before and After sets of the
 * items involved. SplitEditorChange splits one ISplittable at an index when Do runs, keeping the
 * original and the new piece as After, and Undo joins the pieces back onto the first.
 * JoinEditorChange stores the segments passed to it as Before.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.LingoEditorKit
{
    public abstract class ShiftEditorChange : Change
    {
        protected IEnumerable<IMalleable> Before { get; set; }
        protected IEnumerable<IMalleable> After { get; set; }
        protected ShiftEditorChange() { }
        protected abstract void DoShift(int shiftDistance, bool reselect);
    }
	
    public class SplitEditorChange : ShiftEditorChange
    {
        protected int SplitIndex { get; set; }
        /// <summary>
        /// idx is passed unchanged to Split when Do runs.
        /// </summary>
        public SplitEditorChange(IMalleable splitMe, int idx)
        {
            Before = new IMalleable[] { splitMe };
            SplitIndex = idx;
        }
        public override void Do()
        {
            IMalleable beforeMalleable = Before.First();

            // The original item stays first and the piece returned by Split comes second, the
            // order Undo depends on when it joins everything after the first back onto it.
            After = new ISplittable[]
            {  
                (ISplittable) beforeMalleable,
                ((ISplittable) beforeMalleable).Split(SplitIndex)
            };
        }

        public override void Undo()
        {
            // After is set only by Do, so Undo requires Do to have run.
            IMalleable afterMalleable = After.First();

            ((IJoinable)afterMalleable).Join(After.Skip(1).Cast<IJoinable>());
        }

        protected override void DoShift(int shiftDistance, bool reselect)
        {
        }
    }

    public class JoinEditorChange : ShiftEditorChange
    {
        public JoinEditorChange(IEnumerable<IMalleable> segments)
        {
            Before = segments;
        }

        public override void Do()
        {
        }

        public override void Undo()
        {
        }

        protected override void DoShift(int shiftDistance, bool reselect)
        {
        }
    }
}
