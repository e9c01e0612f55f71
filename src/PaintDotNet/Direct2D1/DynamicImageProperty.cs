/*
 * Lightweight handles that identify a dynamic image property by the type that registered it and by
 * its name. The generic form also carries the default value captured when it was created.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.Direct2D1
{
    internal class DynamicImageProperty
    {
        public DynamicImageProperty(
            Type ownerType,
            string name)
        {
            OwnerType = ownerType;
            Name = name;
        }
        
        public Type OwnerType { get; }
        public string Name { get; }
    }

    internal class DynamicImageProperty<T>
        : DynamicImageProperty
    {
        public DynamicImageProperty(
            Type ownerType,
            string name,
            in T defaultValue)
            : base(ownerType, name)
        {
            DefaultValue = defaultValue;
        }

        public T DefaultValue { get; }
    }
}
