/*
 * Whether the image source is written progressively or all at once.
 */
namespace PaintDotNet.FileTypes;

internal enum WriteSourceMode
{
    Progressively,
    AllAtOnce
}
