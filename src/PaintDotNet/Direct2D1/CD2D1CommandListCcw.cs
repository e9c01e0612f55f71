using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1CommandList, ICommandList>]
    internal unsafe partial struct CD2D1CommandListCcw : ID2D1CommandList.Interface
    {
        public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1CommandListCcw>(ref this, factory);

        /// <summary>
        /// This method retrieves the contents of the command list.
        /// </summary>
        /// <param name="sink">The user-provided object to which to resend commands.</param>
        /// <returns>The HRESULT exception code of the operation.</returns>
        /// <remarks>
        /// This method works by resending the stored commands to the supplied
        /// <see cref="ID2D1CommandSink"/> object.
        /// </remarks>
        public HRESULT Stream(
            ID2D1CommandSink* sink)
        {
            try
            {
                // Checked before wrapping, so a null sink fails with the validation error rather
                // than inside the wrapper.
                Validate.IsNotNull(sink, nameof(sink));
                using ICommandSink tmp = ComObjectRef.CreateRef<ICommandSink>(sink).NotNull();

                // Commands are replayed into the sink synchronously; any exception from the sink
                // or the list comes back as its HResult.
                this.GetObject().Stream(tmp);

                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        /// <summary>
        /// This method closes a command list.
        /// </summary>
        /// <returns>The HRESULT exception code of the operation.</returns>
        /// <remarks>
        /// This method informs the command list that no more updates will occur.
        /// </remarks>
        public HRESULT Close()
        {
            try
            {
                // Errors from the managed list, such as a close that it rejects, become the
                // returned HRESULT instead of crossing into native code.
                this.GetObject().Close();
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            // A command list is also handed out as an ID2D1Image and ID2D1Resource, so those
            // interfaces are registered for the same wrapper.
            Span<Guid> iids = [__uuidof<ID2D1Image>(), __uuidof<ID2D1Resource>()];
            ComObject.RegisterCcwFactory<CD2D1CommandListCcw, ICommandList>(__uuidof<ID2D1CommandList>(), iids);
        }

        // This instance represents the IID for the native COM interface rather than an actual managed type
        static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1CommandListCcw>();
    }
}
