using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// Makes the brushes of one source (the built-in ones, say) from their IDs.
    /// </summary>
    internal abstract class BrushFactory
    {
        public abstract IEnumerable<string> GetBrushIDs();

        public abstract PdnBrush CreateBrush(string id);
    }
}
