/*
 * Event arguments for pointer routed events that read position and button state live from the
 * raising PointerDevice rather than storing copies. A handler reading them later gets the device's
 * state at that moment. GetPoint and GetIntermediatePoints throw when the device has no current
 * position.
 */
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal class PointerEventArgs
        : InputEventArgs
    {
        /// <summary>
        /// Hides the base property with a cast; the constructor accepts only a PointerDevice, so
        /// the cast matches.
        /// </summary>
        public new PointerDevice InputDevice => (PointerDevice)base.InputDevice;

        internal PointerEventArgs(PointerDevice pointerDevice, RoutedEvent routedEvent, DependencyObject source)
            : base(pointerDevice, routedEvent, source)
        {
        }

        public PointerPoint GetPoint(UIElement relativeTo)
        {
            return this.InputDevice.GetPoint(relativeTo);
        }

        public IReadOnlyList<PointerPoint> GetIntermediatePoints(UIElement relativeTo)
        {
            return this.InputDevice.GetIntermediatePoints(relativeTo);
        }

        /// <summary>
        /// True when any one of the five buttons is currently Pressed on the device.
        /// </summary>
        public bool AnyPressed
            => this.LeftButton == PointerButtonState.Pressed ||
               this.RightButton == PointerButtonState.Pressed ||
               this.MiddleButton == PointerButtonState.Pressed ||
               this.XButton1 == PointerButtonState.Pressed ||
               this.XButton2 == PointerButtonState.Pressed;

        public PointerButtonState LeftButton => this.InputDevice.LeftButton;

        public PointerButtonState RightButton => this.InputDevice.RightButton;

        public PointerButtonState MiddleButton => this.InputDevice.MiddleButton;

        public PointerButtonState XButton1 => this.InputDevice.XButton1;

        public PointerButtonState XButton2 => this.InputDevice.XButton2;
    }
}
