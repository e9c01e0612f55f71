/*
 * Declares the native interface pointer fields of four partial wrapper classes over Windows
 * Animation Manager COM objects: an interpolator, a transition, a transition factory and a
 * transition library. Each class derives from UIAObject.
 */
using PaintDotNet.Animation;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    internal partial class UIAInterpolator
        : UIAObject,
          IAnimationInterpolator
    {
        /// <summary>
        /// Raw COM pointer; the garbage collector neither tracks nor releases it.
        /// </summary>
        private unsafe IUIAnimationInterpolator* m_pInterpolator;
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    internal partial class UIATransition
        : UIAObject, IAnimationTransition
    {
        private unsafe IUIAnimationTransition* m_pTransition;
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    internal partial class UIATransitionFactory
        : UIAObject, IAnimationTransitionFactory
    {
        private unsafe IUIAnimationTransitionFactory* m_pTransitionFactory;
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    internal partial class UIATransitionLibrary
        : UIAObject, IAnimationTransitionLibrary
    {
        private unsafe IUIAnimationTransitionLibrary* m_pTransitionLibrary;
    }
}
