using System;

namespace PaintDotNet.Input
{
    /// <summary>
    /// The receiver of the pointer input of a window: the pointer input processor hands it the
    /// pointer events it makes from raw pointer messages and from mouse events, and reads through
    /// it the mapping from screen to the receiver's own coordinates. This is the form the
    /// receiving control (Direct2DPointerControl) implements; the pointer event multiplexer and adapters
    /// still call the older names (OnPointerEnter/Down/Move/Click/Up/Wheel/Leave).
    /// </summary>
    internal interface IPointerEventSink
        : IPointerPointTransform
    {
        void OnPointerDeviceChanged(object sender, IInputEventArgs e);

        void OnPointerEntered(object sender, IPointerPointEventArgs e);

        void OnPointerPressed(object sender, IPointerInputEventArgs e);

        void OnPointerMoved(object sender, IPointerInputEventArgs e);

        void OnPointerClicked(object sender, IPointerPointEventArgs e);

        void OnClick(object sender, EventArgs e);

        void OnPointerDoubleClicked(object sender, IPointerPointEventArgs e);

        void OnDoubleClick(object sender, EventArgs e);

        void OnPointerReleased(object sender, IPointerInputEventArgs e);

        void OnPointerWheelChanged(object sender, IPointerWheelEventArgs e);

        void OnPointerExited(object sender, IPointerPointEventArgs e);
    }
}
