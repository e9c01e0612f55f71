/*
 * Bit depths an image can be saved at, from 32-bit BGRA down to 1-bit indexed.
 */
namespace PaintDotNet.FileTypes;

internal enum SavableBitDepths
{
    Bgra32,
    Bgr24,
    Indexed8,
    Indexed8Alpha1,
    Indexed4,
    Indexed2,
    Indexed1
}
