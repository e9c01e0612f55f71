/*
 * Abstract base for the WIC wrappers. It passes the pointer straight to ComObjectRef and offers a
 * helper that replaces an object reference with a wrapper of a requested type.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal abstract unsafe class WICObject
        : ComObjectRef
    {
        /// <summary>
        /// Returns false and leaves value alone if it is null, not an IObjectRef, or TryCreateRef
        /// yields null. Returns true unchanged if value already is TRef.
        /// </summary>
        protected static bool TryUpcastValueRefInPlace<TRef>(
            ref object? value)
            where TRef : class, IObjectRef
        {
            object? valueCopy = value;
            if (valueCopy is not null)
            {
                Type valueType = valueCopy.GetType();
                if (typeof(IObjectRef).IsAssignableFrom(valueType))
                {
                    if (typeof(TRef).IsAssignableFrom(valueType))
                    {
                        return true;
                    }

                    IObjectRef valueAsRef = (IObjectRef)value!;
                    TRef? upcastValue = valueAsRef.TryCreateRef<TRef>();
                    if (upcastValue is not null)
                    {
                        // On success the original reference is disposed and replaced, so the
                        // caller owns only the new TRef.
                        valueAsRef?.Dispose();
                        value = upcastValue;
                        return true;
                    }
                }
            }

            return false;
        }

        internal WICObject(
            IUnknown* pWICObject)
            : base(
                pWICObject)
        {
        }
    }
}
