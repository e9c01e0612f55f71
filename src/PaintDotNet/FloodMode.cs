/*
 * Flood scope, with Local first as the default zero value.
 */
namespace PaintDotNet;

internal enum FloodMode
{
    Local,
    Global
}
