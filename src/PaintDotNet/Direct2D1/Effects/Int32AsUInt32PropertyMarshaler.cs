using System;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Many properties use non-CLS-compliant integer types. This marshaler marshals
    /// them to .NET <see langword="int"/>s by using their unsigned counterparts as the interop types.
    /// </summary>
    internal sealed class Int32AsUInt32PropertyMarshaler
        : BlitValuePropertyMarshaler<int>
    {
        /// <summary>
        /// Values are copied bit for bit, so the property is declared UInt32 while .NET sees int. A
        /// negative int would read as a large unsigned value.
        /// </summary>
        private static readonly Int32AsUInt32PropertyMarshaler instance = new Int32AsUInt32PropertyMarshaler();

        public static Int32AsUInt32PropertyMarshaler Instance => instance;

        private Int32AsUInt32PropertyMarshaler()
            : base(PropertyType.UInt32)
        {
        }
    }
}
