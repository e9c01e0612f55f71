using System;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Provides information about the Property the target control is bound to in
    /// the IndirectUI system.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal sealed class PropertyControlPropertyAttribute
        : Attribute
    {
        private object? defaultValue;
        /// <summary>
        /// Stays null unless given as a named argument where the attribute is applied.
        /// </summary>
        public object? DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                defaultValue = value;
            }
        }
    }
}
