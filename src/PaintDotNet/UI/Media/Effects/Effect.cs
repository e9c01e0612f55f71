/*
 * Base class that builds a Direct2D device effect from a dependency-object effect description and
 * keeps it in sync. On creation it asks the IDeviceContext service for an effect with the stored
 * EffectID, then applies every registered effect property. On update it reuses the same device
 * effect and reapplies every property. Property application walks EffectProperty's registry for
 * the runtime type's chain through a struct closure and calls each apply callback with the current
 * value. ApplyInputs is a helper for derived classes that syncs device inputs from DeviceImage
 * objects through the resource cache.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using PaintDotNet.ObjectModel;
using EffectID = PaintDotNet.Direct2D1.DeviceEffectID;
using IEffect = PaintDotNet.Direct2D1.IDeviceEffect;

namespace PaintDotNet.UI.Media.Effects
{
    public abstract class Effect
        : DeviceImage,
          IResourceProvider<IEffect>
    {
        private readonly EffectID effectID;

        /// <summary>
        /// private protected limits derivation to classes in this assembly.
        /// </summary>
        private protected Effect(EffectID effectID)
        {
            this.effectID = effectID;
        }

        protected EffectID EffectID => this.effectID;

        /// <summary>
        /// Resizes the input count only when it differs, then resolves each DeviceImage through
        /// IResourceCache. SetInput runs only when the innermost reference differs from the current
        /// input. With two inputs where slot 0 is unchanged, only SetInput(1, ...) runs. Null
        /// inputs count as zero, so the loop and its null-forgiving access are skipped.
        /// </summary>
        protected static void ApplyInputs(
            IServiceProvider services,
            IEffect d2dEffect,
            IReadOnlyList<DeviceImage>? inputs,
            bool invalidate = true)
        {
            IResourceCache resourceCache = services.GetService<IResourceCache>();
            int newInputCount = inputs?.Count ?? 0;

            if (newInputCount != d2dEffect.InputCount)
            {
                d2dEffect.InputCount = newInputCount;
            }

            for (int i = 0; i < newInputCount; ++i)
            {
                DeviceImage? newInput = inputs![i];

                // GetInput hands back a reference that the using block disposes after the
                // comparison.
                using (IDeviceImage? oldInput = d2dEffect.GetInput(i))
                {
                    IDeviceImage? newInputD2D = resourceCache.GetCachedOrCreateResource<IDeviceImage>(newInput);

                    if (!oldInput.InnermostRefEquals(newInputD2D))
                    {
                        d2dEffect.SetInput(i, newInputD2D, invalidate);
                    }
                }
            }
        }

        protected virtual IEffect CreateDirect2DEffect(IServiceProvider services)
        {
            IDeviceContext? dc = services.GetService<IDeviceContext>();
            return dc.CreateEffect(this.EffectID);
        }

        protected sealed override IDeviceImage CreateDirect2DResource(IServiceProvider services)
        {
            IEffect? d2dEffect = CreateDirect2DEffect(services);
            ApplyEffectProperties(services, d2dEffect);
            return d2dEffect;
        }

        /// <summary>
        /// Returns true for every resource and old version; UpdateDirect2DResource then reapplies
        /// all properties to the existing object.
        /// </summary>
        protected sealed override bool CanUpdateDirect2DResource(IDeviceImage resource, long oldVersion)
        {
            return true;
        }

        protected void UpdateDirect2DEffect(IServiceProvider services, IEffect effect, long oldVersion)
        {
            ApplyEffectProperties(services, effect);
        }

        protected sealed override void UpdateDirect2DResource(IServiceProvider services, IDeviceImage resource, long oldVersion)
        {
            UpdateDirect2DEffect(services, (IEffect)resource, oldVersion);
        }

        /// <summary>
        /// Uses the runtime type, so properties registered by the concrete class and by each base
        /// are all applied. The readonly struct closure is passed by in to the generic enumerator,
        /// so no delegate is created.
        /// </summary>
        private void ApplyEffectProperties(IServiceProvider services, IEffect d2dEffect)
        {
            Type ownerType = this.GetType();

            var acc = new ApplyEffectPropertyClosure(this, services, d2dEffect);
            EffectProperty.EnumerateEffectProperties(ownerType, in acc);
        }

        private readonly struct ApplyEffectPropertyClosure
            : IAction<DependencyProperty>
        {
            private readonly Effect self;
            public readonly IServiceProvider services;
            public readonly IEffect d2dEffect;

            public ApplyEffectPropertyClosure(Effect self, IServiceProvider services, IEffect d2dEffect)
            {
                this.self = self;
                this.services = services;
                this.d2dEffect = d2dEffect;
            }

            public void Invoke(DependencyProperty property)
            {
                this.self.ApplyEffectProperty(this.services, this.d2dEffect, property);
            }
        }

        /// <summary>
        /// Skips a property whose metadata for this instance's type is not EffectPropertyMetadata
        /// or has no apply callback. Otherwise it reads the effective value with GetValue, so
        /// coercion has already run, and passes it with the property to the callback.
        /// </summary>
        private void ApplyEffectProperty(IServiceProvider services, IEffect d2dEffect, DependencyProperty property)
        {
            object? uncastMetadata = property.GetMetadata(this);

            if (uncastMetadata is not EffectPropertyMetadata metadata)
            {
                return;
            }

            if (metadata.ApplyEffectPropertyCallback is null)
            {
                return;
            }

            object value = GetValue(property);
            metadata.ApplyEffectPropertyCallback(this, services, d2dEffect, property, value);
        }
    }
}
