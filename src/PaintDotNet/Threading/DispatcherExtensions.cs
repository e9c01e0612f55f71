/*
 * Adds a check that throws DispatcherException whenever CheckAccess reports the calling thread is
 * not the dispatcher's.
 */
using PaintDotNet.Threading;

namespace PaintDotNet.Threading
{
    public static class DispatcherExtensions 
    {
        public static void VerifyAccess(this IDispatcher dispatcher) 
        {
            if (!dispatcher.CheckAccess()) 
            {
                throw new DispatcherException("This method may only be accessed from the thread that the dispatcher is affinitized to");
            }
        }
    }
}
