namespace PaintDotNet.Annotation.Command
{
    using System.Collections.Generic;

    /// <summary>
    /// Undoable change (move, resize) of the selected objects: copies of them are taken before the
    /// change (constructor) and after it (NewState); undo and redo put the copies back in place of
    /// the objects with the same ID.
    /// </summary>
    internal class CommandChangeState : Command
    {
        private List<DrawObject> listBefore;
        private List<DrawObject> listAfter;

        public CommandChangeState(GraphicsList graphicsList)
        {
            FillList(graphicsList, ref listBefore);
        }

        /// <summary>Takes the state after the change.</summary>
        public void NewState(GraphicsList graphicsList)
        {
            FillList(graphicsList, ref listAfter);
        }

        public override void Undo(GraphicsList list)
        {
            ReplaceObjects(list, listBefore);
        }

        public override void Redo(GraphicsList list)
        {
            ReplaceObjects(list, listAfter);
        }

        private static void ReplaceObjects(GraphicsList graphicsList, List<DrawObject> list)
        {
            if (list == null)
                return;

            for (int i = 0; i < graphicsList.Count; i++)
            {
                DrawObject replacement = null;
                foreach (DrawObject o in list)
                {
                    if (o.ID == graphicsList[i].ID)
                    {
                        replacement = o;
                        break;
                    }
                }

                if (replacement != null)
                {
                    // A copy goes in, so the stored state stays usable for the next undo or redo.
                    graphicsList.Replace(i, replacement.Clone());
                }
            }
        }

        private static void FillList(GraphicsList graphicsList, ref List<DrawObject> listToFill)
        {
            listToFill = new List<DrawObject>();
            foreach (DrawObject o in graphicsList.Selection)
            {
                listToFill.Add(o.Clone());
            }
        }
    }
}
