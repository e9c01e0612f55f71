using PaintDotNet.Diagnostics;
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class PropertyPathUtil
    {
        public static PropertyPath Combine(string nameA, string nameB)
        {
            // Names are joined with dots, so Combine("Brush", "Opacity") yields the path
            // "Brush.Opacity".
            return new PropertyPath($"{nameA}.{nameB}");
        }

        public static PropertyPath Combine(string nameA, string nameB, string nameC)
        {
            return new PropertyPath($"{nameA}.{nameB}.{nameC}");
        }

        public static PropertyPath Combine(string nameA, string nameB, string nameC, string nameD)
        {
            return new PropertyPath($"{nameA}.{nameB}.{nameC}.{nameD}");
        }

        public static PropertyPath Combine(DependencyProperty a, DependencyProperty b)
        {
            VerifyPropertyTypes(a, b);
            // Only the names reach the path, so it is resolved by name when used.
            return Combine(a.Name, b.Name);
        }

        public static PropertyPath Combine(DependencyProperty a, DependencyProperty b, DependencyProperty c)
        {
            VerifyPropertyTypes(a, b);
            VerifyPropertyTypes(b, c);
            return Combine(a.Name, b.Name, c.Name);
        }

        public static PropertyPath Combine(
            DependencyProperty a,
            DependencyProperty b,
            DependencyProperty c,
            DependencyProperty d)
        {
            VerifyPropertyTypes(a, b);
            VerifyPropertyTypes(b, c);
            VerifyPropertyTypes(c, d);
            return Combine(a.Name, b.Name, c.Name, d.Name);
        }

        private static void VerifyPropertyTypes(DependencyProperty a, DependencyProperty b)
        {
            Validate.Begin()
                .IsNotNull(a, nameof(a))
                .IsNotNull(b, nameof(b))
                .Check();

            // Each property's declared type and the next property's owner type must be the same or
            // one derived from the other. For example, a property typed Brush can be followed by one
            // owned by Brush, a base class or a subclass. Otherwise this throws
            // InvalidOperationException.
            if (!b.OwnerType.IsAssignableFrom(a.PropertyType)
                && !a.PropertyType.IsAssignableFrom(b.OwnerType))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
