/*
 * A value type with no data that stands for "no meaningful value". Every instance is equal to
 * every other, and all instances hash to 0.
 */
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Functional
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Size = 0, Pack = 1)]
    public struct Unit
        : IEquatable<Unit>
    {
        /// <summary>
        /// Boxes default(Unit) once, so callers that need Unit as an object can share this box
        /// instead of creating new ones.
        /// </summary>
        private static readonly object boxedInstance = default(Unit);
        public static object BoxedInstance => boxedInstance;
        /// <summary>
        /// True for any boxed Unit and false for null or other types. The typed overload below is
        /// always true.
        /// </summary>
        public override bool Equals(object? obj) => (obj is not null && obj is Unit);
        public bool Equals(Unit other) => true;
        public static bool operator ==(Unit a, Unit b) => a.Equals(b);
        public static bool operator !=(Unit a, Unit b) => !(a == b);

        public override int GetHashCode() => 0;
    }
}
