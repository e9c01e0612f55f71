/*
 * Holds an effect ID, a list of input image providers and property values, so that a device effect
 * can be built from them or brought up to date. Every setter that changes state increments
 * resourceVersion, which is reported through IResourceProvider so a cache can tell that its effect
 * is stale. CreateResource asks the IDeviceContext for a new effect and then runs UpdateEffect.
 * UpdateResource runs the same UpdateEffect on an existing effect, and because CanUpdateResource
 * returns true, an effect is refreshed in place rather than recreated.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DeviceEffectProvider
        : IResourceProvider<IDeviceEffect>
    {
        /// <summary>
        /// Incremented on each change to inputs or values and exposed as ResourceVersion; a single
        /// SetValue on an index that already holds a value raises it twice.
        /// </summary>
        private long resourceVersion;
        private readonly ResourceID resourceID = ResourceID.Generate();
        private readonly DeviceEffectID effectID;
        private int inputCount = 0;
        /// <summary>
        /// Its Count is kept equal to inputCount by the InputCount setter, so the indexes used by
        /// GetInput, SetInput and UpdateEffect line up with the effect's inputs.
        /// </summary>
        private readonly PooledArrayList<IResourceProvider<IDeviceImage>> inputs = PooledArrayList<IResourceProvider<IDeviceImage>>.Get();
        /// <summary>
        /// A property index sits in at most one of these two dictionaries, because SetValue and
        /// SetValueRef both call RemoveValue before adding.
        /// </summary>
        private readonly Dictionary<int, (DeviceEffectPropertyType, byte[])> propertyValues = [];
        private readonly Dictionary<int, (DeviceEffectPropertyType, IObjectRef?)> propertyValueRefs = [];

        public DeviceEffectProvider(in DeviceEffectID effectID)
        {
            this.effectID = effectID;
        }

        public DeviceEffectID EffectID => this.effectID;

        public int InputCount
        {
            get => this.inputCount;

            set
            {
                if (value != this.inputCount)
                {
                    ++this.resourceVersion;
                    this.inputCount = value;
                    // The list is resized along with the count, so SetInput can then address each
                    // slot up to InputCount - 1.
                    this.inputs!.Count = value;
                }
            }
        }

        public IResourceProvider<IDeviceImage> GetInput(int index)
        {
            return this.inputs![index];
        }

        public void SetInput(int index, IResourceProvider<IDeviceImage> input)
        {
            this.inputs![index] = input;
            ++this.resourceVersion;
        }

        /// <summary>
        /// Clears a property index from both dictionaries and releases any reference held for it;
        /// an index that was never set leaves the version unchanged.
        /// </summary>
        private void RemoveValue(int index)
        {
            if (this.propertyValues.Remove(index))
            {
                ++this.resourceVersion;
            }

            if (this.propertyValueRefs.TryGetValue(index, out var propertyValueRefTuple))
            {
                this.propertyValueRefs.Remove(index);
                // The reference was created by SetValueRef, so this provider owns it and must
                // release it when the value is replaced or removed.
                propertyValueRefTuple.Item2?.Dispose();
                ++this.resourceVersion;
            }
        }

        public void SetValue(int index, DeviceEffectPropertyType propertyType, ReadOnlySpan<byte> data)
        {
            this.RemoveValue(index);
            // ToArray copies the bytes, so the caller's span need not outlive this call.
            this.propertyValues.Add(index, (propertyType, data.ToArray()));
            ++this.resourceVersion;
        }

        public void SetValueRef(int index, DeviceEffectPropertyType propertyType, IObjectRef? valueRef)
        {
            this.RemoveValue(index);
            // CreateRef takes this provider's own reference, which RemoveValue later disposes; a
            // null valueRef is stored as null and passed on to the effect as is.
            this.propertyValueRefs.Add(index, (propertyType, valueRef is null ? null : valueRef.CreateRef()));
            ++this.resourceVersion;
        }

        ResourceID IResourceProvider.ResourceID => this.resourceID;

        long IResourceProvider.ResourceVersion => this.resourceVersion;

        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            // UpdateEffect reapplies the complete state, so any existing effect can be brought up
            // to date whatever version it was built from.
            return true;
        }

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            var deviceContext = services.GetRequiredService<IDeviceContext>();
            var resourceCache = services.GetRequiredService<IResourceCache>();
            var effect = deviceContext.CreateEffect(in this.effectID);
            UpdateEffect(resourceCache, effect);
            return effect;
        }

        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            var resourceCache = services.GetRequiredService<IResourceCache>();
            var effect = (IDeviceEffect)resource;
            UpdateEffect(resourceCache, effect);
        }

        private void UpdateEffect(IResourceCache resourceCache, IDeviceEffect effect)
        {
            // InputCount is assigned only when it differs from the stored count.
            if (effect.InputCount != this.inputCount)
            {
                effect.InputCount = this.inputCount;
            }

            for (int i = 0; i < this.inputs!.Count; ++i)
            {
                // Each input provider is resolved through the cache, which returns its cached
                // image or creates one.
                var inputRef = resourceCache.SafeGetCachedOrCreateResource(this.inputs[i]);
                effect.SetInput(i, inputRef, true);
            }

            // All stored values are pushed on every update, not only the ones changed since
            // oldVersion.
            foreach (var kvp in this.propertyValues!)
            {
                effect.SetValue(kvp.Key, kvp.Value.Item1, kvp.Value.Item2);
            }

            foreach (var kvp in this.propertyValueRefs!)
            {
                effect.SetValueRef(kvp.Key, kvp.Value.Item1, kvp.Value.Item2);
            }
        }
    }
}
