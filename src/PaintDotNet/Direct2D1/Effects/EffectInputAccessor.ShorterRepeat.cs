/*
 * Addresses one input slot of an effect by index. Get and Set view Storage as an IEffect through
 * TryCastOrCreateRef and release that reference when the call returns. Storage must implement
 * IObjectRef, or the cast throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal readonly struct EffectInputAccessor
    {
        public int Index { get; }
        public IProperties Storage { get; }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal EffectInputAccessor(int index, IProperties storage)
        {
            // Input indices must be zero or more; storage is not checked here and may still be
            // null for an unbound properties object.
            this.Index = index.IsNotNegative(nameof(index));
            this.Storage = storage;
        }

        public IDeviceImage? Get()
        {
            using var storageEffectRef = ((IObjectRef)this.Storage).TryCastOrCreateRef<IEffect>();
            var storageEffect = storageEffectRef.Ref;
            return storageEffect.GetInput(this.Index);
        }

        public void Set(IDeviceImage? input, bool invalidate = true)
        {
            using var storageEffectRef = ((IObjectRef)this.Storage).TryCastOrCreateRef<IEffect>();
            var storageEffect = storageEffectRef.Ref;
            // invalidate defaults to true and is passed to SetInput unchanged.
            storageEffect.SetInput(this.Index, input, invalidate);
        }
    }
}
