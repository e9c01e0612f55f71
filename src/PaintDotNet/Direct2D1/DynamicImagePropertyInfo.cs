/*
 * Abstract base for property metadata, holding what every property info shares: owning type, name,
 * whether it is an object or value property, its CLR value type and its options, all fixed at
 * construction.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal abstract class DynamicImagePropertyInfo
        : IDynamicImagePropertyInfo
    {
        protected DynamicImagePropertyInfo(
            Type ownerType,
            string name,
            DynamicImagePropertyType propertyType,
            Type valueType,
            DynamicImagePropertyOptions options)
        {
            OwnerType = ownerType;
            Name = name;
            PropertyType = propertyType;
            ValueType = valueType;
            Options = options;
        }

        public Type OwnerType { get; }
        public string Name { get; }
        public DynamicImagePropertyType PropertyType { get; }
        public Type ValueType { get; }
        public DynamicImagePropertyOptions Options { get; }
    }
}
