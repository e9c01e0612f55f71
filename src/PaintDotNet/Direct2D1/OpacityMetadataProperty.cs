/*
 * Single property key, InputOpaqueRect, with the implicit value 0.
 */
namespace PaintDotNet.Direct2D1;

public enum OpacityMetadataProperty
{
    InputOpaqueRect,
}
