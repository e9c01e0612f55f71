namespace PaintDotNet.Rendering
{
    internal sealed partial class TileMathHelper
    {
        public readonly partial struct TileOffsetsEnumerable
        {
            /// <summary>
            /// The struct enumerator, which foreach binds to without boxing: each tile rect of the
            /// rect enumerable, as its tile offset.
            /// </summary>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(this.tileMathHelper, this.tileRectEnumerable.GetEnumerator());
            }
        }
    }
}
