/*
 * Deletes the selected objects from a GraphicsList with undo support. The constructor snapshots
 * clones of the current selection. Redo removes every list item whose ID matches a snapshot, and
 * Undo adds the snapshots back.
 */
namespace PaintDotNet.Annotation.Command
{
    using System.Collections.Generic;

    internal class CommandDelete : Command
    {
        private List<DrawObject> cloneList;

        /// <summary>
        /// Must run while the objects are still selected in the list, because the snapshot is taken
        /// from Selection at this moment.
        /// </summary>
        public CommandDelete(GraphicsList graphicsList)
        {
            this.cloneList = new List<DrawObject>();
            foreach (DrawObject d in graphicsList.Selection)
            {
                cloneList.Add(d.Clone());
            }
        }

        public override void Undo(GraphicsList list)
        {
            // Clears the selection before re-adding the snapshots.
            list.UnselectAll();
            foreach (DrawObject a in cloneList)
            {
                list.Add(a);
            }
        }

        public override void Redo(GraphicsList list)
        {
            int nCount = list.Count;
            // Walks from the last index down, so RemoveAt only shifts items that have already been
            // checked.
            for (int i = nCount - 1; i >= 0; --i)
            {
                bool bFind = false;
                DrawObject p1 = list[i];
                foreach (DrawObject p2 in cloneList)
                {
                    // Matching is by ID, not by reference, because the list holds different
                    // instances from the clones. Every item with a matching ID is removed.
                    if (p1.ID == p2.ID)
                    {
                        bFind = true;
                        break;
                    }
                }
                if (bFind)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }
}
