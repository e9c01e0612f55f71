/*
 * Builds dotted property paths from names or dependency properties. The dependency-property
 * overloads check each adjacent pair for a compatible owner type before joining the names.
 */
using PaintDotNet.Diagnostics;

using w = System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class PropertyPathUtil
    {
        /// <summary>
        /// Joins the names with dots, so "Fill" and "Color" become "Fill.Color"; the names
        /// themselves are not checked.
        /// </summary>
        public static PropertyPath Combine(string nameA, string nameB)
        {
            return new PropertyPath(nameA + "." + nameB);
        }

        public static PropertyPath Combine(string nameA, string nameB, string nameC)
        {
            return new PropertyPath(nameA + "." + nameB + "." + nameC);
        }

        public static PropertyPath Combine(string nameA, string nameB, string nameC, string nameD)
        {
            return new PropertyPath(nameA + "." + nameB + "." + nameC + "." + nameD);
        }

        public static PropertyPath Combine(w::DependencyProperty a, w::DependencyProperty b)
        {
            VerifyPropertyTypes(a, b);

            return Combine(a.Name, b.Name);
        }

        /// <summary>
        /// Only neighbouring pairs are compared, a with b and b with c, because each step resolves
        /// against the type of the step before it.
        /// </summary>
        public static PropertyPath Combine(w::DependencyProperty a, w::DependencyProperty b, w::DependencyProperty c)
        {
            VerifyPropertyTypes(a, b);
            VerifyPropertyTypes(b, c);

            return Combine(a.Name, b.Name, c.Name);
        }

        public static PropertyPath Combine(w::DependencyProperty a, w::DependencyProperty b, w::DependencyProperty c, w::DependencyProperty d)
        {
            VerifyPropertyTypes(a, b);
            VerifyPropertyTypes(b, c);
            VerifyPropertyTypes(c, d);

            return Combine(a.Name, b.Name, c.Name, d.Name);
        }

        private static void VerifyPropertyTypes(w::DependencyProperty a, w::DependencyProperty b)
        {
            // Null properties are rejected before any type check reads their members.
            Validate.Begin()
                    .IsNotNull(a, nameof(a))
                    .IsNotNull(b, nameof(b))
                    .Check();

            // The next property's owner type must be the previous property's value type, derived
            // from it or a base of it. Otherwise an exception is thrown. For example, a Brush-typed
            // property cannot be followed by a property owned by Window.
            if (!a.PropertyType.IsAssignableFrom(b.OwnerType)
                && !b.OwnerType.IsAssignableFrom(a.PropertyType))
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }
        }
    }
}
