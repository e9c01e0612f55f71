/*
 * Describes one effect property by its index, property type, value type, value spec and converter.
 * A typed variant adds a getter and a setter for the value.
 */
#pragma warning disable CA1822

using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IEffectPropertyAccessor
    {
        int Index { get; }

        DeviceEffectPropertyType PropertyType { get; }

        Type ValueType { get; }

        EffectPropertyValueSpec ValueSpec { get; }

        EffectPropertyConverter Converter { get; }
    }

    internal interface IEffectPropertyAccessor<T>
        : IEffectPropertyAccessor
    {
        T GetValue();

        /// <summary>
        /// The value is passed as a read-only reference, so a large struct is not copied for the
        /// call.
        /// </summary>
        void SetValue(in T value);
    }
}
