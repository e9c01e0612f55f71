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

        /// <summary>
        /// The brush the info names, made by the factory that lists its ID.
        /// </summary>
        public static PdnBrush CreateBrush(BrushInfo brushInfo)
        {
            System.ArgumentNullException.ThrowIfNull(brushInfo);

            foreach (BrushFactory factory in factories)
            {
                if (System.Linq.Enumerable.Contains(factory.GetBrushIDs(), brushInfo.ID))
                {
                    return factory.CreateBrush(brushInfo.ID);
                }
            }

            throw new KeyNotFoundException($"no brush has the ID '{brushInfo.ID}'");
        }
    }
}
