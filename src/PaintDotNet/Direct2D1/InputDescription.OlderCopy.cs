/*
 * Pairs a Filter value with a level-of-detail count in a mutable struct. It declares no equality
 * members, so Equals falls back to ValueType's field comparison, and == is not defined for it.
 */
namespace PaintDotNet.Direct2D1
{
    public struct InputDescription
    {
        private Filter filter;
        public Filter Filter
        {
            get => filter;
            set => filter = value;
        }

        private int levelOfDetailCount;
        public int LevelOfDetailCount
        {
            get => levelOfDetailCount;
            set => levelOfDetailCount = value;
        }

        public InputDescription(Filter filter, int levelOfDetailCount)
        {
            this.filter = filter;
            this.levelOfDetailCount = levelOfDetailCount;
        }
    }
}
