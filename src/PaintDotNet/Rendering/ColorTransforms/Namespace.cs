namespace PaintDotNet.Rendering.ColorTransforms
{
    // Named in a using directive of CicpHelpers, which uses none of its types.
}
