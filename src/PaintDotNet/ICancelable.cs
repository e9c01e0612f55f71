/*
 * Declares a single-method contract for objects that can be asked to stop.
 */
namespace PaintDotNet
{
    public interface ICancelable
    {
        void RequestCancel();
    }
}
