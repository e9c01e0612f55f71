/*
 * Paints a Windows Forms push-button face through GDI+ within the Freezable drawing system, taking
 * its pressed, flat or normal look from a dependency property.
 */
using PaintDotNet.Rendering;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using GdiDrawing = System.Drawing.Graphics;

namespace PaintDotNet.Tools.Media
{
    internal sealed class ControlPaintButtonDrawing : GdiPlusDrawing
    {
        /// <summary>
        /// Defaults to ButtonState.Normal.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(
                nameof(State),
                typeof(ButtonState),
                typeof(ControlPaintButtonDrawing),
                new PropertyMetadata(EnumUtil.GetBoxed(ButtonState.Normal)));

        public ControlPaintButtonDrawing()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning needs a fresh instance of this exact type.
            return new ControlPaintButtonDrawing();
        }

        protected override void OnDraw(GdiDrawing g)
        {
            SizeInt32 size = Size;
            // The button fills the whole drawing from its top-left origin, so a 20x12 Size gives a
            // 20x12 button face.
            ControlPaint.DrawButton(g, new Rectangle(0, 0, size.Width, size.Height), State);
        }

        public ButtonState State
        {
            get
            {
                return (ButtonState)GetValue(StateProperty).NotNull();
            }

            set
            {
                SetValue(StateProperty, EnumUtil.GetBoxed(value));
            }
        }
    }
}
