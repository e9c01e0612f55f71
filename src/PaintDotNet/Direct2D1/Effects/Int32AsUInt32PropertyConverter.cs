/*
 * Lets an int-typed effect property be read and written while the effect declares it as UInt32. A
 * single shared instance is created through the private constructor.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Int32AsUInt32PropertyConverter
        : BlitValuePropertyConverter<int>
    {
        private static readonly Int32AsUInt32PropertyConverter instance = new Int32AsUInt32PropertyConverter();
        public static EffectPropertyConverter<int> Instance => instance;

        /// <summary>
        /// The UInt32 tag passed to the base is what sets this converter apart from
        /// Int32PropertyConverter.
        /// </summary>
        private Int32AsUInt32PropertyConverter()
            : base(DeviceEffectPropertyType.UInt32)
        {
        }
    }
}
