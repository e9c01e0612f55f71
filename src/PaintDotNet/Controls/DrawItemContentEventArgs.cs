/*
 * Carries what a handler needs to draw one list item's content: a drawing context, the Windows
 * Forms DrawItemEventArgs it came from, the bounds for the content and a brush for embedded text.
 * Because it derives from HandledEventArgs, a handler can set Handled to mark the item as handled.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.ComponentModel;
using System.Windows.Forms;
namespace PaintDotNet.Controls
{
    internal sealed class DrawItemContentEventArgs
        : HandledEventArgs
    {
        private readonly IDrawingContext drawingContext;
        public IDrawingContext DrawingContext => this.drawingContext;
        private readonly DrawItemEventArgs drawItemEventArgs;
        public DrawItemEventArgs DrawItemEventArgs => this.drawItemEventArgs;

        private readonly RectInt32 contentBounds;
        public RectInt32 ContentBounds => this.contentBounds;

        private readonly PaintDotNet.UI.Media.Brush embeddedTextBrush;
        public PaintDotNet.UI.Media.Brush EmbeddedTextBrush => this.embeddedTextBrush;

        public DrawItemContentEventArgs(
            IDrawingContext drawingContext,
            DrawItemEventArgs drawItemEventArgs,
            RectInt32 contentBounds,
            PaintDotNet.UI.Media.Brush embeddedTextBrush)
        {
            // All three reference arguments are validated together before any field is set;
            // contentBounds is a value type, so it is stored as given, even when empty.
            Validate.Begin()
                .IsNotNull(drawingContext, nameof(drawingContext))
                .IsNotNull(drawItemEventArgs, nameof(drawItemEventArgs))
                .IsNotNull(embeddedTextBrush, nameof(embeddedTextBrush))
                .Check();

            this.drawingContext = drawingContext;
            this.drawItemEventArgs = drawItemEventArgs;
            this.contentBounds = contentBounds;
            this.embeddedTextBrush = embeddedTextBrush;
        }
    }
}
