/*
 * Exposes a composite effect's inputs as a list that hides effect input slot 0, so list index i
 * maps to effect input i + 1. Each read or write of the count goes to the effect's InputCount
 * through a reference taken from the backing storage. Each element is a new accessor built from
 * the shared factory and storage.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    public readonly struct CompositeEffectSourceInputListAccessor
        : IReadOnlyList<EffectInputAccessor>
    {
        internal CompositeEffectSourceInputListAccessor(
            IDeviceEffectFactory factory,
            IDeviceEffectProperties storage)
        {
            this.Factory = factory;
            this.Storage = storage;
        }

        internal IDeviceEffectFactory Factory { get; }

        /// <summary>
        /// Gets the state backing storage.
        /// </summary>
        public IDeviceEffectProperties Storage { get; }

        public int Count
        {
            get
            {
                using var unsafeRef = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
                var count = unsafeRef.Ref.InputCount;
                // Clamps to zero so an effect with no inputs still gives an empty list; for
                // example, 3 effect inputs give 2 list entries.
                return Math.Max(0, count - 1);
            }
            set
            {
                // int.MaxValue is rejected because adding one for the hidden slot would overflow.
                if (value < 0 || value == int.MaxValue)
                {
                    ExceptionUtil.ThrowArgumentOutOfRangeException();
                }

                using var unsafeRef = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
                unsafeRef.Ref.InputCount = value + 1;
            }
        }

        public EffectInputAccessor this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    ExceptionUtil.ThrowArgumentOutOfRangeException();
                }

                var propertyIndex = index + 1;

                return new(propertyIndex, this.Factory, this.Storage);
            }
        }

        public void Add(IDeviceImage input, bool invalidate = true)
        {
            var oldCount = Count;

            // If the last slot is unset, Add fills it instead of growing the list; otherwise
            // Count++ adds one slot and the input goes into that new last slot.
            if (oldCount > 0 && !this[oldCount - 1].IsSet)
            {
                this[oldCount - 1].Set(input, invalidate);
            }
            else
            {
                this[Count++].Set(input, invalidate);
            }
        }

        public void Set(
            ReadOnlySpan<IDeviceImage> inputs,
            bool invalidate = true)
        {
            // Resizing first makes every index below inputs.Length valid for the indexer.
            Count = inputs.Length;
            for (var i = 0; i < inputs.Length; ++i)
            {
                this[i].Set(inputs[i], invalidate);
            }
        }

        public IEnumerator<EffectInputAccessor> GetEnumerator()
        {
            var count = Count;
            // Runs from 1 through count to match the indexer's index + 1 mapping, and reads Count
            // only once.
            for (var i = 1; i <= count; ++i)
            {
                yield return new(i, this.Factory, this.Storage);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
