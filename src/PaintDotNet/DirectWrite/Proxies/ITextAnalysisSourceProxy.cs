/*
 * Wraps an ITextAnalysisSource so that each member first calls the proxy's own VerifyNotDisposed
 * and then forwards the same call, unchanged, to InnerRef, the wrapped source held by the
 * ObjectRefProxy base. No state is kept here beyond what the base holds. Results, including the
 * out textLength values, come straight from the wrapped object.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class ITextAnalysisSourceProxy : ObjectRefProxy<ITextAnalysisSource>, ITextAnalysisSource, IObjectRef, IDisposable, IIsDisposed, IInternalImpl
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextAnalysisSourceProxy(ITextAnalysisSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor has stored the reference, and it checks the wrapped
        // source itself, while every member below checks the proxy.
        objectRef.VerifyNotDisposed();
    }

    public ReadingDirection ParagraphReadingDirection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ParagraphReadingDirection;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string GetLocaleName(
        int textPosition,
        out int textLength)
    {
        VerifyNotDisposed();
        // textLength is whatever the wrapped source writes; the proxy neither checks nor adjusts
        // it against textPosition.
        return InnerRef.GetLocaleName(textPosition, out textLength);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public INumberSubstitution GetNumberSubstitution(
        int textPosition,
        out int textLength)
    {
        VerifyNotDisposed();
        return InnerRef.GetNumberSubstitution(textPosition, out textLength);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ReadOnlyMemory<char> GetTextAtPosition(int textPosition)
    {
        VerifyNotDisposed();
        return InnerRef.GetTextAtPosition(textPosition);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ReadOnlyMemory<char> GetTextBeforePosition(int textPosition)
    {
        VerifyNotDisposed();
        return InnerRef.GetTextBeforePosition(textPosition);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The internal-only member is reached by casting InnerRef to IInternalImpl, so the wrapped
        // source must implement that interface too, or the cast throws InvalidCastException.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
