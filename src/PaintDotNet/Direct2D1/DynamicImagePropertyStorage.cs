/*
 * Holds the current property values of one dynamic image, laid out by a DynamicImagePropertyMap:
 * object properties go in an object array and value properties go as raw bytes in one buffer. Each
 * setter first compares the new value with the stored one. Only when they differ does it store the
 * value, run the property's change callback with the old and new values, and invalidate the
 * image's output unless the property opts out. Initial defaults go through the same setter with
 * callbacks and invalidation suppressed.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DynamicImagePropertyStorage
    {
        private readonly DynamicImagePropertyMap propertyCollection;
        private readonly DynamicImage.Impl imageImpl;
        private readonly object?[] objects;
        private readonly byte[] values;

        public DynamicImagePropertyStorage(
            DynamicImagePropertyMap propertyCollection,
            DynamicImage.Impl imageImpl)
        {
            this.propertyCollection = propertyCollection;
            this.imageImpl = imageImpl;
            // Uses the shared empty array when there are no object properties. The byte buffer
            // starts zeroed and is sized to the padded total from the map.
            objects = this.propertyCollection.ObjectsCount == 0 ? Array.Empty<object?>() : new object?[this.propertyCollection.ObjectsCount];
            values = new byte[this.propertyCollection.ValuesSize];

            foreach (var propertyInfo in propertyCollection.PropertyInfos)
            {
                if (propertyInfo is IDynamicImageObjectPropertyInfo)
                {
                    // leave as default (null)
                }
                else if (propertyInfo is IDynamicImageValuePropertyInfo valuePropertyInfo)
                {
                    // Construction triggers no callbacks and no invalidation. A default made of
                    // all zero bytes matches the zeroed buffer and is skipped.
                    SetValue(propertyInfo.Name, valuePropertyInfo.DefaultValue, isSettingDefaultValue: true);
                }
                else
                {
                    throw new InternalErrorException();
                }
            }
        }

        public object? GetValueObject(string propertyName)
        {
            // Throws KeyNotFoundException if the name is not an object property of this map.
            int storageIndex = propertyCollection.GetObjectValueIndex(propertyName);
            return objects[storageIndex];
        }

        public void SetValueObject(string propertyName, object? newValue, bool isSettingDefaultValue = false)
        {
            var propertyInfo = (IDynamicImageObjectPropertyInfo)propertyCollection.GetPropertyInfo(propertyName);
            int storageIndex = propertyCollection.GetObjectValueIndex(propertyName);
            var oldValue = objects[storageIndex];

            // This is reference comparison, so an equal but distinct object still counts as a
            // change.
            if (oldValue != newValue)
            {
                objects[storageIndex] = newValue;

                if (!isSettingDefaultValue)
                {
                    if (propertyInfo.PropertyChangedCallback is not null)
                    {
                        // The callback runs after the new value is stored and before invalidation,
                        // so it sees the updated state.
                        propertyInfo.PropertyChangedCallback(imageImpl, oldValue, newValue);
                    }

                    if (!propertyInfo.Options.HasFlag(DynamicImagePropertyOptions.DoNotAutoInvalidateOutput))
                    {
                        imageImpl.InvalidateOutput();
                    }
                }
            }
        }

        public int GetValueSize(string propertyName)
        {
            var propertyInfo = (IDynamicImageValuePropertyInfo)propertyCollection.GetPropertyInfo(propertyName);
            return propertyInfo.ValueSize;
        }

        public void GetValue(string propertyName, Span<byte> value)
        {
            var propertyInfo = (IDynamicImageValuePropertyInfo)propertyCollection.GetPropertyInfo(propertyName);

            int expectedSize = propertyInfo.ValueSize;

            // The caller's span must be exactly the value's size; for a 4-byte property, spans of
            // 3 or 8 bytes are rejected.
            if (value.Length != expectedSize)
            {
                throw new ArgumentException($"{nameof(value)}.{nameof(value.Length)} is {value.Length}, but needs to be {expectedSize}");
            }

            int storageOffset = propertyCollection.GetUnmanagedValueOffset(propertyName);
            var storageSpan = new Span<byte>(values, storageOffset, propertyInfo.ValueSize);

            storageSpan.CopyTo(value);
        }

        public void SetValue(string propertyName, ReadOnlySpan<byte> newValue, bool isSettingDefaultValue = false)
        {
            var propertyInfo = (IDynamicImageValuePropertyInfo)propertyCollection.GetPropertyInfo(propertyName);

            int expectedSize = propertyInfo.ValueSize;

            if (newValue.Length != expectedSize)
            {
                throw new ArgumentException($"{nameof(newValue)}.{nameof(newValue.Length)} is {newValue.Length}, but needs to be {expectedSize}");
            }

            int storageOffset = propertyCollection.GetUnmanagedValueOffset(propertyName);
            var storageSpan = new Span<byte>(values, storageOffset, propertyInfo.ValueSize);

            // Byte-wise comparison, so writing identical bytes is a no-op.
            if (!storageSpan.SequenceEqual(newValue))
            {
                // The old bytes are copied to the stack before being overwritten, so the callback
                // can receive both the old and the new value.
                Span<byte> oldValue = stackalloc byte[storageSpan.Length];
                storageSpan.CopyTo(oldValue);
                newValue.CopyTo(storageSpan);

                if (!isSettingDefaultValue)
                {
                    if (propertyInfo.PropertyChangedCallback is not null)
                    {
                        propertyInfo.PropertyChangedCallback(imageImpl, oldValue, newValue);
                    }

                    if (!propertyInfo.Options.HasFlag(DynamicImagePropertyOptions.DoNotAutoInvalidateOutput))
                    {
                        imageImpl.InvalidateOutput();
                    }
                }
            }
        }
    }
}
