using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Enumerates the strings of a native IEnumString, one Next call at a time. It keeps its own
/// reference on the enumerator and releases it on Dispose or finalization.
/// </summary>
internal sealed unsafe class StringEnumerator
    : Disposable,
      IEnumerator<string>
{
    private IEnumString* m_pEnumString;
    private string m_current = null!;

    public StringEnumerator(ComPtr<IEnumString> spEnumString)
    {
        IEnumString* pEnumString;
        spEnumString.CopyTo(&pEnumString).ThrowOnError();
        m_pEnumString = pEnumString;
    }

    public string Current =>
        m_current;

    object IEnumerator.Current =>
        m_current;

    public bool MoveNext()
    {
        VerifyNotDisposed();

        char* psz = null;
        uint fetched = 0;
        HRESULT hr = m_pEnumString->Next(1, &psz, &fetched);
        hr.ThrowOnError();

        // S_FALSE with nothing fetched is the end of the list.
        if (hr != S.S_OK || fetched != 1)
        {
            return false;
        }

        try
        {
            m_current = new string(psz);
        }
        finally
        {
            // Each string handed out by Next is CoTaskMem the caller must free.
            Marshal.FreeCoTaskMem((nint)psz);
        }

        return true;
    }

    public void Reset()
    {
        VerifyNotDisposed();
        m_pEnumString->Reset().ThrowOnError();
        m_current = null!;
    }

    protected override void Dispose(bool disposing)
    {
        IEnumString* pEnumString = m_pEnumString;
        m_pEnumString = null;
        if (pEnumString != null)
        {
            pEnumString->Release();
        }

        base.Dispose(disposing);
    }
}
