using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Base of the built-in property-based GPU image effects, the GPU counterpart of
    /// InternalPropertyBasedBitmapEffect.
    /// </summary>
    internal abstract class InternalPropertyBasedGpuImageEffect
        : PropertyBasedGpuImageEffect
    {
        protected InternalPropertyBasedGpuImageEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected InternalPropertyBasedGpuImageEffect(
            string name,
            Image image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected InternalPropertyBasedGpuImageEffect(
            string name,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// For the built-in effects whose classes give no info of their own (the program makes them
        /// from their types, see AssemblyServices.GetEffectTypes): the name and image come from the
        /// class's name as DesaturateGpuEffect gives them by hand, XyzGpuEffect taking the string
        /// "XyzEffect.Name" and the image "Icons.XyzEffect"; the category comes from its
        /// EffectCategoryAttribute. The classes name no submenu, so none is set.
        /// </summary>
        protected InternalPropertyBasedGpuImageEffect()
            : this(GetConstructedType(typeof(InternalPropertyBasedGpuImageEffect)))
        {
        }

        private InternalPropertyBasedGpuImageEffect(Type effectType)
            : base(
                PdnResources.GetString(GetResourceStem(effectType) + ".Name"),
                UIImageResource.Get("Icons." + GetResourceStem(effectType)).ImageResource.Reference,
                null!,
                GpuImageEffectOptionsFactory.Create() with { IsConfigurable = IsConfigurable(effectType) })
        {
        }

        /// <summary>
        /// An effect made from its type opens the dialog of its properties from the menus, unless
        /// its property collection is empty (Auto Level, Invert Alpha, Invert Colors): those run at
        /// once.
        /// </summary>
        internal static bool IsConfigurable(Type effectType)
        {
            return effectType != typeof(AutoLevelGpuEffect)
                && effectType != typeof(InvertAlphaGpuEffect)
                && effectType != typeof(InvertColorsGpuEffect);
        }

        /// <summary>
        /// XyzGpuEffect -> XyzEffect.
        /// </summary>
        internal static string GetResourceStem(Type effectType)
        {
            string name = effectType.Name;
            return name.EndsWith("GpuEffect", StringComparison.Ordinal)
                ? name.Substring(0, name.Length - "GpuEffect".Length) + "Effect"
                : name;
        }

        /// <summary>
        /// A constructor's initializer cannot read GetType(), so the type being made is the
        /// outermost constructor on the stack of a class derived from <paramref name="baseType"/>
        /// (this class, or GpuImageEffect&lt;TToken&gt; for the built-in effects with a token of
        /// their own). The program makes these effects only through reflection (Activator), so the
        /// derived constructor keeps its own frame even where the JIT inlines the constructors it
        /// calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetConstructedType(Type baseType)
        {
            Type? result = null;
            foreach (StackFrame frame in new StackTrace(1, false).GetFrames())
            {
                if (frame.GetMethod() is ConstructorInfo ctor
                    && ctor.DeclaringType is Type declaringType
                    && baseType.IsAssignableFrom(declaringType))
                {
                    result = declaringType;
                }
                else if (result is not null)
                {
                    break;
                }
            }

            return result ?? baseType;
        }

        /// <summary>
        /// Marks every subclass as a built-in effect.
        /// </summary>
        private protected override bool IsBuiltInEffect => true;
    }
}
