/*
 * Reads and writes int effect properties declared as Int32 through the blit-value base. A single
 * shared instance comes from the private constructor.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Int32PropertyConverter
        : BlitValuePropertyConverter<int>
    {
        private static readonly Int32PropertyConverter instance = new Int32PropertyConverter();
        public static EffectPropertyConverter<int> Instance => instance;

        /// <summary>
        /// The Int32 tag given here is the only thing this class adds to its base.
        /// </summary>
        private Int32PropertyConverter()
            : base(DeviceEffectPropertyType.Int32)
        {
        }
    }
}
