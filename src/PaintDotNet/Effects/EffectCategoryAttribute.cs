/*
 * Marks an effect class with its EffectCategory, which is set once in the constructor; the
 * attribute applies only to classes, once, and is not inherited.
 */
using PaintDotNet.Effects;
using System;

namespace PaintDotNet.Effects
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class EffectCategoryAttribute
        : Attribute
    {
        public EffectCategory Category
        {
            get;
            private set;
        }

        public EffectCategoryAttribute(EffectCategory category)
        {
            this.Category = category;
        }
    }
}
