/*
 * Wraps four Windows Animation Manager COM interfaces (transition library, transition factory,
 * transition and interpolator) in classes that implement the matching PaintDotNet.Animation
 * interfaces.
 */
using PaintDotNet.Animation;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x64.Animation
{
    /// <summary>
    /// Each wrapper keeps exactly one native interface pointer in an unsafe field.
    /// </summary>
    internal class UIATransitionLibrary
        : UIAObject,
        IAnimationTransitionLibrary
    {
        /// <summary>
        /// Raw unmanaged COM pointer, so the garbage collector does not track what it points to.
        /// </summary>
        private unsafe IUIAnimationTransitionLibrary* m_pTransitionLibrary;
    }

    internal class UIATransitionFactory
        : UIAObject,
        IAnimationTransitionFactory
    {
        private unsafe IUIAnimationTransitionFactory* m_pTransitionFactory;
    }

    internal class UIATransition
        : UIAObject,
        IAnimationTransition
    {
        private unsafe IUIAnimationTransition* m_pTransition;
    }

    internal class UIAInterpolator
        : UIAObject,
        IAnimationInterpolator
    {
        private unsafe IUIAnimationInterpolator* m_pInterpolator;
    }
}
