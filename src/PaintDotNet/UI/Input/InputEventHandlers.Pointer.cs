namespace PaintDotNet.UI.Input
{
    // The handler types that PointerEvents and KeyboardEvents register their routed events with.

    internal delegate void PointerEventHandler(object sender, PointerEventArgs e);

    internal delegate void PointerButtonEventHandler(object sender, PointerButtonEventArgs e);

    internal delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
