/*
 * Retypes the non-generic canvas's Tool property to the concrete tool type, whose constraints pair
 * that tool with its own changes type.
 */
namespace PaintDotNet.Tools.Controls
{
    internal abstract class ToolUICanvas<TTool, TChanges>
        : ToolUICanvas
        where TTool : PresentationBasedTool<TTool, TChanges>
        where TChanges : TransactedToolChanges<TChanges, TTool>
    {
        protected ToolUICanvas()
        {
        }

        public new TTool Tool
        {
            get => (TTool)base.Tool;
            set => base.Tool = value;
        }
    }
}
