/*
 * An undoable removal of the segment table's selected translation units from a translation memory
 * database editor. Do adds each selected unit to the editor's removal list and to its own undo
 * list, takes it out of the table, then renumbers all rows. Undo takes the units back off the
 * removal list, reinserts them at positions derived from their stored Index, and renumbers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoEditorKit
{
    public class RemoveLingoDatabaseEditorChange : Change
    {
        private List<TranslationUnit> mUndoNodes;

        public RemoveLingoDatabaseEditorChange()
        {
            mUndoNodes = new List<TranslationUnit>();
        }

        public override void Do()
        {
            LingoDatabaseEditor dbEditor = Operation.Originator as LingoDatabaseEditor;

            int count = dbEditor.SegmentTable.SelectedRows.Count;

            // The selection is walked backwards, so mUndoNodes holds units in reverse selection
            // order; Undo walks that list backwards again and reinserts in selection order.
            for(int i = count - 1 ; i >=0; i--)
            {
                ((LingoTranslationMemoryDatabaseEditor)Operation.Originator).UnitsToRemove.Add(dbEditor.SegmentTable.SelectedRows[i] as TranslationUnit);
                mUndoNodes.Add(dbEditor.SegmentTable.SelectedRows[i] as TranslationUnit);
                dbEditor.SegmentTable.TranslationUnits.Remove(dbEditor.SegmentTable.SelectedRows[i] as TranslationUnit);
            } //for

            for(int i = 0; i < dbEditor.SegmentTable.TranslationUnits.Count; i++)
            {
                // Index is one-based and continues after Offset; for example, Offset 100 gives the
                // first row Index 101.
                dbEditor.SegmentTable.TranslationUnits[i].Index = i + 1 + dbEditor.Offset;
            }
        }

        public override void Undo()
        {
            LingoDatabaseEditor dbEditor = Operation.Originator as LingoDatabaseEditor;

            for(int i = mUndoNodes.Count - 1; i >= 0; i--)
            {
                ((LingoTranslationMemoryDatabaseEditor)Operation.Originator).UnitsToRemove.Remove(mUndoNodes[i]);
                // A removed unit keeps its pre-removal Index because Do renumbered only the
                // remaining rows. With Offset 0 and units at Index 2 and 5 selected in ascending
                // order, Index 2 goes back at position 1 first, then Index 5 at position 4; a
                // position past the current end appends instead.
                if((mUndoNodes[i].Index - 1 - dbEditor.Offset) >= dbEditor.SegmentTable.TranslationUnits.Count)
                    dbEditor.SegmentTable.TranslationUnits.Add(mUndoNodes[i]);
                else
                    dbEditor.SegmentTable.TranslationUnits.Insert(mUndoNodes[i].Index - 1 - dbEditor.Offset, mUndoNodes[i]);
            }
            
            for (int i = 0; i < dbEditor.SegmentTable.TranslationUnits.Count; i++)
            {
                //Update Serial number of all Units
                dbEditor.SegmentTable.TranslationUnits[i].Index = i + 1 + dbEditor.Offset;
            }
            
            // The list is cleared so that a later Do starts with an empty undo list.
            mUndoNodes.Clear();
        }
    }
}
