/*
 * Reference counting: TryAddRef reports the new count, and ReleaseRef takes a disposing flag and
 * returns an int.
 */
namespace PaintDotNet.ComponentModel
{
    internal interface IRefCountedObject
    {
        bool TryAddRef(out int newRefCount);
        int ReleaseRef(bool disposing);
    }
}
