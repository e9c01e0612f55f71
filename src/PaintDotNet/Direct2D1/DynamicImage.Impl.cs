/*
 * Gives typed access to one unmanaged-valued property of a dynamic image by pairing an Impl with
 * the property definition and forwarding each get or set to that Impl.
 */
using System.Collections.Immutable;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TerraFX.Runtime;

namespace PaintDotNet.Direct2D1;

#pragma warning disable IDE1006 // Naming Styles

public abstract unsafe partial class DynamicImage
{
    public readonly partial struct ValuePropertyAccessor<T>
        where T : unmanaged
    {
        internal ValuePropertyAccessor(Impl impl, DynamicImageValueProperty<T> property)
        {
            this.impl = impl;
            this.property = property;
        }

        public T GetValue()
        {
            var value = impl.GetValue<T>(property.Name);
            return value;
        }

        public void SetValue(in T value)
        {
            // Only the property's name is handed on as the key; its default and any limits are not
            // consulted here.
            impl.SetValue<T>(property.Name, in value);
        }
    }
}
