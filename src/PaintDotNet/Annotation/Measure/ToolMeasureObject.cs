/*
 * Abstract base grouping measure tools under ToolObject; adds no members.
 */
using PaintDotNet.Annotation.Enum;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public abstract class ToolMeasureObject : ToolObject
    {
    }
}
