using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The brushes the brush tools offer: those of the brush factories (the built-in ones).
    /// </summary>
    internal static class BrushManager
    {
        private static readonly BrushFactory[] factories = [new BuiltInBrushFactory()];

        public static IEnumerable<BrushInfo> GetBrushInfos()
        {
            foreach (BrushFactory factory in factories)
            {
                foreach (string id in factory.GetBrushIDs())
                {
                    yield return new BrushInfo(id);
                }
            }
        }
    }
}
