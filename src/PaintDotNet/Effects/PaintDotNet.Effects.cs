/*
 * Declares two obsolete class attributes with empty bodies that keep no state, so applying either
 * one changes nothing at run time beyond the compiler's obsolete diagnostic.
 */
using System;

namespace PaintDotNet.Effects
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    [Obsolete("This attribute was removed because it defeats localization. Use the appropriate Effect constructor instead.", false)]
    public class EffectSubMenuAttribute : Attribute
    {
        /// <summary>
        /// The menu name argument is accepted and discarded.
        /// </summary>
        public EffectSubMenuAttribute(string subMenuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    [Obsolete("This attribute has been removed. Please use the appropriate Effect constructor instead.", true)]
    public class SingleThreadedEffectAttribute : System.Attribute
    {
        public SingleThreadedEffectAttribute() { }
    }
}
