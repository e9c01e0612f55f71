/*
 * Exposes a managed ISvgAttribute to native Direct2D code as an ID2D1SvgAttribute COM object.
 * GetElement and Clone forward to generic static helpers constrained to
 * IComGetObject<ISvgAttribute>, so any wrapper struct of that shape can call them with ref this.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1SvgAttribute, ISvgAttribute>]
internal unsafe partial struct CD2D1SvgAttributeCcw
    : ID2D1SvgAttribute.Interface,
      IComCallableWrapper<ISvgAttribute>,
      IComGetObject<ISvgAttribute>
{
    private GeneratedFields generatedFields;

    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
    }

    public void GetElement(ID2D1SvgElement** element) =>
        GetElementImpl(ref this, element);

    public HRESULT Clone(ID2D1SvgAttribute** attribute) => CloneImpl(ref this, attribute);

    /// <summary>
    /// GetElement has no HRESULT, so a failure leaves only the tunneled exception; ReturnElement
    /// writes the attribute's element into the out pointer.
    /// </summary>
    internal static void GetElementImpl<TSelf>(ref TSelf self, ID2D1SvgElement** element)
        where TSelf : unmanaged, IComGetObject<ISvgAttribute>
    {
        try
        {
            CD2D1SvgCcwUtil.ReturnElement(self.GetObject().GetElement(), element);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    internal static HRESULT CloneImpl<TSelf>(ref TSelf self, ID2D1SvgAttribute** attribute)
        where TSelf : unmanaged, IComGetObject<ISvgAttribute>
    {
        try
        {
            // After validation the out pointer is cleared, so a later failure leaves null rather
            // than stale memory.
            Validate.IsNotNull(attribute);
            *attribute = null;
            using ISvgAttribute clonedAttribute = self.GetObject().Clone();
            // The managed clone is disposed at scope end either way; ThrowOnError turns a failed
            // HRESULT into an exception whose HResult the catch returns.
            ComObject.GetIUnknown<ID2D1SvgAttribute>(clonedAttribute, attribute).ThrowOnError();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // Only ID2D1Resource is listed as an extra factoryable interface.
        ReadOnlySpan<Guid> factoryableInterfaces = stackalloc Guid[]
        {
            typeof(ID2D1Resource).GUID
        };

        ComObject.RegisterCcwFactory<CD2D1SvgAttributeCcw, ISvgAttribute>(typeof(ID2D1SvgAttribute).GUID, factoryableInterfaces);
    }
}
