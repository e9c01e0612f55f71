/*
 * Implements the IDWriteTextAnalysisSource callbacks by forwarding each one to the managed
 * ITextAnalysisSource returned by GetObject. Results are turned into native pointers, lengths and
 * HRESULTs. Text and locale strings are held in PinnedText fields, so the pointers handed out stay
 * valid after the call returns, until the same method runs again or the wrapper is disposed.
 * Managed exceptions are recorded with ExceptionTunnel and reported as their HResult.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.NativeHelpers;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.DirectX;

namespace PaintDotNet.DirectWrite
{
    [ComCallableWrapperImpl<IDWriteTextAnalysisSource, ITextAnalysisSource>]
    internal unsafe partial struct CDWriteTextAnalysisSourceCcw
        : IDWriteTextAnalysisSource.Interface,
    IUnknown.Interface
    {
        private GeneratedFields generatedFields;
        /// <summary>
        /// Each field holds only the buffer from the latest call to its matching method, so a
        /// pointer returned earlier becomes invalid on the next call of the same kind.
        /// </summary>
        private PinnedText textAtPosition;
        private PinnedText textBeforePosition;
        private PinnedText localeName;

        public HRESULT GetTextAtPosition(uint textPosition, char** ppTextString, uint* pTextLength)
        {
            if (ppTextString == null || pTextLength == null)
            {
                return E_INVALIDARG;
            }

            *ppTextString = null;
            *pTextLength = 0;

            // The outputs are cleared before this try, so an exception or empty text leaves
            // DirectWrite with a null pointer and a length of zero.
            try
            {
                // A position above int.MaxValue makes the checked cast throw OverflowException,
                // which the catch below turns into its HResult.
                ReadOnlyMemory<char> text = GetObject().GetTextAtPosition(checked((int)textPosition));
                // The previous buffer is released before anything new is pinned, even when the new
                // text turns out to be empty.
                textAtPosition.Dispose();

                // Empty text is reported as a null pointer with length 0, and nothing is pinned
                // for it.
                if (!text.IsEmpty)
                {
                    textAtPosition = new(text);
                    *ppTextString = textAtPosition.Get();
                    *pTextLength = (uint)text.Length;
                }

                return S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT GetTextBeforePosition(uint textPosition, char** ppTextString, uint* pTextLength)
        {
            if (ppTextString == null || pTextLength == null)
            {
                return E_INVALIDARG;
            }

            *ppTextString = null;
            *pTextLength = 0;

            try
            {
                ReadOnlyMemory<char> text = GetObject().GetTextBeforePosition(checked((int)textPosition));
                // As in GetTextAtPosition, the old buffer goes first, so at most one text-before
                // buffer is alive at a time.
                textBeforePosition.Dispose();

                if (!text.IsEmpty)
                {
                    textBeforePosition = new(text);
                    *ppTextString = textBeforePosition.Get();
                    *pTextLength = (uint)text.Length;
                }

                return S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public DWRITE_READING_DIRECTION GetParagraphReadingDirection()
        {
            try
            {
                // The managed value is cast straight to the native enum, so their numeric values
                // must match.
                return (DWRITE_READING_DIRECTION)GetObject().ParagraphReadingDirection;
            }
            catch (Exception ex)
            {
                // This method has no HRESULT to return, so a failure is reported only through the
                // tunnel, with the default direction (0) as the result.
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }

        public HRESULT GetLocaleName(uint textPosition, uint* pTextLength, char** ppLocaleName)
        {
            if (pTextLength == null || ppLocaleName == null)
            {
                return E_INVALIDARG;
            }

            *pTextLength = 0;
            *ppLocaleName = null;

            try
            {
                // substringLength is how many chars from textPosition share this locale; a
                // negative value makes the checked conversion below throw.
                string name = GetObject().GetLocaleName(checked((int)textPosition), out int substringLength);

                this.localeName.Dispose();
                // Unlike the text methods, the locale name is pinned with no empty check.
                this.localeName = new(name.AsMemory());
                *ppLocaleName = this.localeName.Get();
                *pTextLength = checked((uint)substringLength);

                return S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT GetNumberSubstitution(uint textPosition, uint* pTextLength, IDWriteNumberSubstitution** ppNumberSubstitution)
        {
            if (pTextLength == null || ppNumberSubstitution == null)
            {
                return E_INVALIDARG;
            }

            *pTextLength = 0;
            *ppNumberSubstitution = null;

            try
            {
                // The managed number substitution is disposed when the method returns, after
                // GetIUnknown has written its native interface pointer.
                using var numberSubstitution = GetObject().GetNumberSubstitution(checked((int)textPosition), out int substringLength);

                HRESULT hr = ComObject.GetIUnknown(numberSubstitution, ppNumberSubstitution);

                // On failure the length stays 0, and the HRESULT from GetIUnknown is passed back
                // unchanged.
                if (hr.FAILED)
                {
                    return hr;
                }

                *pTextLength = checked((uint)substringLength);

                return S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }
    }
}
