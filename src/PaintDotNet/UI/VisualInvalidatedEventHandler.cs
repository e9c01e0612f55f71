namespace PaintDotNet.UI
{
    internal delegate void VisualInvalidatedEventHandler(object sender, VisualInvalidatedEventArgs e);
}
