/*
 * Removes every object from a GraphicsList with undo support: the constructor clones all items,
 * Redo clears the list, and Undo adds the clones back.
 */
namespace PaintDotNet.Annotation.Command
{
    using System.Collections.Generic;

    internal class CommandDeleteAll : Command
    {
        private List<DrawObject> cloneList;

        public CommandDeleteAll(GraphicsList graphicsList)
        {
            this.cloneList = new List<DrawObject>();
            // Clones are gathered from the last index to the first, and Undo adds them in that
            // gathered order.
            int n = graphicsList.Count;
            for (int i = n - 1; i >= 0; --i)
            {
                cloneList.Add(graphicsList[i].Clone());
            }
        }

        public override void Undo(GraphicsList list)
        {
            foreach (DrawObject a in cloneList)
            {
                list.Add(a);
            }
        }

        public override void Redo(GraphicsList list)
        {
            list.Clear();
        }
    }
}
