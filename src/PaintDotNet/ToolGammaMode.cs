/*
 * Gamma handling for tools: linear or companded.
 */
namespace PaintDotNet;

internal enum ToolGammaMode
{
    Linear,
    Companded
}
