using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    internal sealed unsafe partial class DynamicCcwHolder
    {
        /// <summary>
        /// Gives out the object's one dynamic CCW, AddRef'd, creating it when there is none yet.
        /// The holder keeps no reference of its own: the CCW clears it through
        /// <see cref="OnCcwFinalRelease"/> when its count reaches zero, and a later call makes a
        /// new one.
        /// </summary>
        public HRESULT GetOrCreateCcw(IUnknown** ppCcw)
        {
            if (ppCcw == null)
            {
                return E.E_POINTER;
            }

            *ppCcw = null;

            Lock();
            try
            {
                if (this.pCcw != null)
                {
                    // The CCW's AddRef takes this same (reentrant) lock.
                    this.pCcw->AddRef();
                    *ppCcw = this.pCcw;
                    return S.S_OK;
                }

                IUnknown* pNewCcw = null;
                HRESULT hr = CDynamicCcw.CreateInstance(this, this.@object, __uuidof<IUnknown>(), (void**)&pNewCcw);
                if (hr.FAILED)
                {
                    return hr;
                }

                this.pCcw = pNewCcw;
                *ppCcw = pNewCcw;
                return S.S_OK;
            }
            finally
            {
                Unlock();
            }
        }
    }
}
