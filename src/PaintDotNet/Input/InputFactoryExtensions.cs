/*
 * Wraps the factory's fill-a-list call so callers get a list of raw pointer devices back in one
 * call.
 */
using PaintDotNet.Collections;

namespace PaintDotNet.Input
{
    internal static class InputFactoryExtensions
    {
        public static IPooledList<RawPointerDeviceInfo> GetRawPointerDevices(this IInputFactory inputFactory)
        {
            PooledArrayList<RawPointerDeviceInfo> result = PooledArrayList<RawPointerDeviceInfo>.Get();
            // The factory fills the list it is handed, and that same list is what gets returned.
            inputFactory.GetRawPointerDevices(result);
            return result;
        }
    }
}
