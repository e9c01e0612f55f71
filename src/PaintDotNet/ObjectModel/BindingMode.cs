/*
 * Names three binding directions: two-way, one-way and one-time.
 */
namespace PaintDotNet.ObjectModel
{
    internal enum BindingMode
    {
        TwoWay = 0,
        OneWay = 1,
        OneTime = 2,
    }
}
