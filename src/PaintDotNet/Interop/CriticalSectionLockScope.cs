/*
 * Enters a Win32 critical section on construction and leaves it on Dispose; clearing pLock makes a
 * second Dispose do nothing.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

using Windows = TerraFX.Interop.Windows.Windows;

internal unsafe ref struct CriticalSectionLockScope
    : IDisposable
{
    private CRITICAL_SECTION* pLock;

    public CriticalSectionLockScope(CRITICAL_SECTION* pLock)
    {
        this.pLock = pLock;
        Windows.EnterCriticalSection(this.pLock);
    }
    
    public void Dispose()
    {
        if (pLock != null)
        {
            Windows.LeaveCriticalSection(this.pLock);
            this.pLock = null;
        }
    }
}
