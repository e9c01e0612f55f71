/*
 * Builds the fixed storage layout for one owner type from its list of property infos. Object
 * properties get consecutive slots in an object array, and value properties get byte offsets in
 * one unmanaged buffer. Name lookups ignore case. DynamicImagePropertyStorage uses ObjectsCount,
 * ValuesSize and the lookup methods to size and address its arrays.
 */
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DynamicImagePropertyMap
    {
        private readonly Dictionary<string, int> objectPropertyNameToStorageIndexMap = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> valuePropertyNameToStorageOffsetMap = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, IDynamicImagePropertyInfo> propertyNameToInfoMap = new(StringComparer.OrdinalIgnoreCase);

        public DynamicImagePropertyMap(
            Type ownerType,
            IEnumerable<IDynamicImagePropertyInfo> propertyInfos)
        {
            OwnerType = ownerType;
            PropertyInfos = propertyInfos.ToList();
            int objectIndex = 0;
            int unmanagedOffset = 0;

            foreach (var propertyInfo in PropertyInfos)
            {
                // Dictionary.Add throws on a duplicate name, including names that differ only in
                // case.
                propertyNameToInfoMap.Add(propertyInfo.Name, propertyInfo);

                if (propertyInfo is IDynamicImageObjectPropertyInfo)
                {
                    objectPropertyNameToStorageIndexMap.Add(propertyInfo.Name, objectIndex);
                    ++objectIndex;
                }
                else if (propertyInfo is IDynamicImageValuePropertyInfo valuePropertyInfo)
                {
                    valuePropertyNameToStorageOffsetMap.Add(propertyInfo.Name, unmanagedOffset);

                    // Each value is padded so the next one starts on a 4-byte boundary: sizes 1, 8
                    // and 2 get offsets 0, 4 and 12, and ValuesSize ends at 16.
                    unmanagedOffset += valuePropertyInfo.ValueSize;

                    // Make sure it's a multiple of 4
                    unmanagedOffset = (unmanagedOffset + 3) / 4 * 4;
                }
                else
                {
                    // Only the two known kinds of property info can be laid out.
                    throw new InternalErrorException();
                }
            }
            ObjectsCount = objectIndex;
            ValuesSize = unmanagedOffset;
        }

        public Type OwnerType { get; }
        public IReadOnlyList<IDynamicImagePropertyInfo> PropertyInfos { get; }
        public int ObjectsCount { get; }
        public int ValuesSize { get; }
        public DynamicImagePropertyStorage CreateStorage(DynamicImage.Impl image) => new(this, image);

        /// <summary>
        /// These indexers throw KeyNotFoundException for a name that is not registered in the
        /// matching category.
        /// </summary>
        public IDynamicImagePropertyInfo GetPropertyInfo(string propertyName) => propertyNameToInfoMap[propertyName];
        public int GetObjectValueIndex(string propertyName) => objectPropertyNameToStorageIndexMap[propertyName];
        public int GetUnmanagedValueOffset(string propertyName) => valuePropertyNameToStorageOffsetMap[propertyName];
    }
}
