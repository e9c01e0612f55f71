/*
 * Pairs a double-precision bounding rectangle with a payload of any type. Both are set once in the
 * constructor and exposed only through read-only properties.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet
{
    internal struct Sprite<T>
    {
        private RectDouble bounds;
        private T data;

        public RectDouble Bounds => this.bounds;

        public T Data => this.data;

        public Sprite(RectDouble bounds, T data)
        {
            this.bounds = bounds;
            this.data = data;
        }
    }
}
