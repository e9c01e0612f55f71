/*
 * Holds the lock object used by the timer's event members, and the native IUIAnimationTimer
 * pointer.
 */
using PaintDotNet.Animation;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIATimer
        : UIAObject,
          IAnimationTimer
    {
        private readonly object m_sync;
        private unsafe IUIAnimationTimer* m_pTimer;
    }
}
