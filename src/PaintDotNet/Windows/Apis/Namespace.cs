namespace PaintDotNet.Windows.Apis
{
    // The Windows API wrappers' namespace, named in a using directive of the imaging factory, which
    // uses none of its types.
}
