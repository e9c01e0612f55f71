/*
 * Declares four built-in effect catalog choices, numbered 0 through 3.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum BuiltInEffectCatalog
    {
        Default = 0,

        Native = 1,

        NativeWithFixes = 2,

        Alternate = 3,
    }
}
