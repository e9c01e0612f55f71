/*
 * Undo and redo commands for a GraphicsList. The add command keeps a copy of the added object:
 * undo removes the most recently added object, and redo clears the selection and adds the copy
 * back.
 */
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Command
{
    /// <summary>
    /// 撤销添加操作时调用DeleteLastAddedObject()方法
    /// </summary>
    public abstract class Command
    {
        public abstract void Undo(GraphicsList list);

        public abstract void Redo(GraphicsList list);
    }

    class CommandAdd : Command
    {
        private DrawObject drawObject;

        public CommandAdd(DrawObject drawObject)
        {
            // The copy is taken when the command is built, so later edits to the live object do
            // not change what Redo restores. Any object whose Clone throws cannot be wrapped in
            // this command.
            this.drawObject = drawObject.Clone();
        }

        public override void Undo(GraphicsList list)
        {
            list.DeleteLastAddedObject();
        }

        public override void Redo(GraphicsList list)
        {
            list.UnselectAll();
            list.Add(drawObject);
        }
    }
}
