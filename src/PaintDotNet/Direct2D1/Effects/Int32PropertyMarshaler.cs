/*
 * A single shared marshaler for int values, tagged as PropertyType.Int32.
 * Int32AsUInt32PropertyMarshaler tags the same values as UInt32 instead.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Int32PropertyMarshaler
        : BlitValuePropertyMarshaler<int>
    {
        private static readonly Int32PropertyMarshaler instance = new Int32PropertyMarshaler();

        public static Int32PropertyMarshaler Instance => instance;

        private Int32PropertyMarshaler()
            : base(PropertyType.Int32)
        {
        }
    }
}
