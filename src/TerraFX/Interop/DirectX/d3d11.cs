/*
 * Declares one readonly ref struct per Direct3D 11 interface, each holding a single interface
 * pointer and nothing else. A raw pointer converts implicitly into its wrapper by reinterpreting
 * the pointer's own bytes. The wrapper converts back implicitly to its own pointer type, to the
 * interface pointer types it lists, to IUnknown* and to void*. No conversion validates, AddRefs or
 * Releases, so reference counting stays with whoever supplied the pointer. Because these are ref
 * structs, the values cannot be boxed or stored in class fields.
 */
namespace TerraFX.Interop.DirectX;

/// <summary>
/// Blend-state wrapper. Apart from its own pointer type, its only listed intermediate target is
/// ID3D11DeviceChild*, so code expecting a device child can take this value directly.
/// </summary>
public readonly ref struct PID3D11BlendState
{
    /// <summary>
    /// This is the sole field. The from-pointer operator below relies on the struct being exactly
    /// one pointer wide, so adding any field would make its reinterpreting read run past the
    /// parameter it copies from.
    /// </summary>
    private readonly unsafe ID3D11BlendState* p;

    /// <summary>
    /// Takes the address of the parameter and reads it back as the wrapper type. With a single
    /// pointer field the bytes are identical, so the wrapper holds the same address, null included.
    /// </summary>
    public static unsafe implicit operator PID3D11BlendState(ID3D11BlendState* p) => *(PID3D11BlendState*)&p;

    public static unsafe implicit operator ID3D11BlendState*(PID3D11BlendState p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11BlendState p) => (ID3D11DeviceChild*)p.p;

    /// <summary>
    /// This is a pointer cast, not a QueryInterface call: the address passes through unchanged and
    /// no reference is added.
    /// </summary>
    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11BlendState p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11BlendState p) => p.p;
}

/// <summary>
/// Buffer wrapper listing two intermediate targets, ID3D11Resource* and ID3D11DeviceChild*. C#
/// applies at most one user-defined conversion per expression, so each reachable pointer type needs
/// its own operator.
/// </summary>
public readonly ref struct PID3D11Buffer
{
    private readonly unsafe ID3D11Buffer* p;

    public static unsafe implicit operator PID3D11Buffer(ID3D11Buffer* p) => *(PID3D11Buffer*)&p;

    public static unsafe implicit operator ID3D11Buffer*(PID3D11Buffer p) => p.p;

    /// <summary>
    /// Reuses the same address as the resource pointer. For example, a buffer pointer wrapped and
    /// then passed where an ID3D11Resource* is wanted arrives as the identical address.
    /// </summary>
    public static unsafe implicit operator ID3D11Resource*(PID3D11Buffer p) => (ID3D11Resource*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11Buffer p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Buffer p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Buffer p) => p.p;
}

/// <summary>
/// Compute-shader wrapper with the blend-state shape: its own pointer, ID3D11DeviceChild*,
/// IUnknown* and void*.
/// </summary>
public readonly ref struct PID3D11ComputeShader
{
    private readonly unsafe ID3D11ComputeShader* p;

    public static unsafe implicit operator PID3D11ComputeShader(ID3D11ComputeShader* p) => *(PID3D11ComputeShader*)&p;

    public static unsafe implicit operator ID3D11ComputeShader*(PID3D11ComputeShader p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11ComputeShader p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11ComputeShader p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11ComputeShader p) => p.p;
}

/// <summary>
/// Debug-interface wrapper with no intermediate interface listed. Besides its own pointer it yields
/// only IUnknown* or void*, and an implicit conversion to ID3D11DeviceChild* will not compile.
/// </summary>
public readonly ref struct PID3D11Debug
{
    private readonly unsafe ID3D11Debug* p;

    public static unsafe implicit operator PID3D11Debug(ID3D11Debug* p) => *(PID3D11Debug*)&p;

    public static unsafe implicit operator ID3D11Debug*(PID3D11Debug p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Debug p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Debug p) => p.p;
}

/// <summary>
/// Depth-stencil state wrapper. Its conversions mirror the other state objects, ending at
/// ID3D11DeviceChild*, IUnknown* and void*.
/// </summary>
public readonly ref struct PID3D11DepthStencilState
{
    private readonly unsafe ID3D11DepthStencilState* p;

    public static unsafe implicit operator PID3D11DepthStencilState(ID3D11DepthStencilState* p) => *(PID3D11DepthStencilState*)&p;

    public static unsafe implicit operator ID3D11DepthStencilState*(PID3D11DepthStencilState p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DepthStencilState p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DepthStencilState p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DepthStencilState p) => p.p;
}

/// <summary>
/// View wrappers list two steps, ID3D11View* then ID3D11DeviceChild*, so a depth-stencil view can
/// go to code taking either type without an explicit cast.
/// </summary>
public readonly ref struct PID3D11DepthStencilView
{
    private readonly unsafe ID3D11DepthStencilView* p;

    public static unsafe implicit operator PID3D11DepthStencilView(ID3D11DepthStencilView* p) => *(PID3D11DepthStencilView*)&p;

    public static unsafe implicit operator ID3D11DepthStencilView*(PID3D11DepthStencilView p) => p.p;

    public static unsafe implicit operator ID3D11View*(PID3D11DepthStencilView p) => (ID3D11View*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DepthStencilView p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DepthStencilView p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DepthStencilView p) => p.p;
}

/// <summary>
/// Base device wrapper. It offers only its own pointer, IUnknown* and void*, with no
/// ID3D11DeviceChild* conversion, unlike the device-context wrappers.
/// </summary>
public readonly ref struct PID3D11Device
{
    private readonly unsafe ID3D11Device* p;

    public static unsafe implicit operator PID3D11Device(ID3D11Device* p) => *(PID3D11Device*)&p;

    public static unsafe implicit operator ID3D11Device*(PID3D11Device p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device p) => p.p;
}

/// <summary>
/// Device1 adds a single step down to ID3D11Device*. The later device wrappers each list every
/// earlier device pointer type in turn.
/// </summary>
public readonly ref struct PID3D11Device1
{
    private readonly unsafe ID3D11Device1* p;

    public static unsafe implicit operator PID3D11Device1(ID3D11Device1* p) => *(PID3D11Device1*)&p;

    public static unsafe implicit operator ID3D11Device1*(PID3D11Device1 p) => p.p;

    /// <summary>
    /// Same stored address cast to the older device type. Nothing is queried, so the result is
    /// valid only as far as the pointed-to object really is that interface.
    /// </summary>
    public static unsafe implicit operator ID3D11Device*(PID3D11Device1 p) => (ID3D11Device*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device1 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device1 p) => p.p;
}

/// <summary>
/// Device2 lists Device1 and Device, so a Device2 value can be passed wherever either older pointer
/// type is expected.
/// </summary>
public readonly ref struct PID3D11Device2
{
    private readonly unsafe ID3D11Device2* p;

    public static unsafe implicit operator PID3D11Device2(ID3D11Device2* p) => *(PID3D11Device2*)&p;

    public static unsafe implicit operator ID3D11Device2*(PID3D11Device2 p) => p.p;

    public static unsafe implicit operator ID3D11Device1*(PID3D11Device2 p) => (ID3D11Device1*)p.p;

    public static unsafe implicit operator ID3D11Device*(PID3D11Device2 p) => (ID3D11Device*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device2 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device2 p) => p.p;
}

/// <summary>
/// Device3 lists three older device pointer types before IUnknown*, and each is a reinterpretation
/// of the same stored address.
/// </summary>
public readonly ref struct PID3D11Device3
{
    private readonly unsafe ID3D11Device3* p;

    public static unsafe implicit operator PID3D11Device3(ID3D11Device3* p) => *(PID3D11Device3*)&p;

    public static unsafe implicit operator ID3D11Device3*(PID3D11Device3 p) => p.p;

    public static unsafe implicit operator ID3D11Device2*(PID3D11Device3 p) => (ID3D11Device2*)p.p;

    public static unsafe implicit operator ID3D11Device1*(PID3D11Device3 p) => (ID3D11Device1*)p.p;

    public static unsafe implicit operator ID3D11Device*(PID3D11Device3 p) => (ID3D11Device*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device3 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device3 p) => p.p;
}

/// <summary>
/// Device4 extends the chain with four older device types. For example, converting it to
/// ID3D11Device1* gives back exactly the address that was stored.
/// </summary>
public readonly ref struct PID3D11Device4
{
    private readonly unsafe ID3D11Device4* p;

    public static unsafe implicit operator PID3D11Device4(ID3D11Device4* p) => *(PID3D11Device4*)&p;

    public static unsafe implicit operator ID3D11Device4*(PID3D11Device4 p) => p.p;

    public static unsafe implicit operator ID3D11Device3*(PID3D11Device4 p) => (ID3D11Device3*)p.p;

    public static unsafe implicit operator ID3D11Device2*(PID3D11Device4 p) => (ID3D11Device2*)p.p;

    public static unsafe implicit operator ID3D11Device1*(PID3D11Device4 p) => (ID3D11Device1*)p.p;

    public static unsafe implicit operator ID3D11Device*(PID3D11Device4 p) => (ID3D11Device*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device4 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device4 p) => p.p;
}

/// <summary>
/// Device5 has the longest chain here, from Device4 down to Device. Removing one of these operators
/// would leave that pointer type unreachable implicitly, because user-defined conversions do not
/// chain.
/// </summary>
public readonly ref struct PID3D11Device5
{
    private readonly unsafe ID3D11Device5* p;

    public static unsafe implicit operator PID3D11Device5(ID3D11Device5* p) => *(PID3D11Device5*)&p;

    public static unsafe implicit operator ID3D11Device5*(PID3D11Device5 p) => p.p;

    public static unsafe implicit operator ID3D11Device4*(PID3D11Device5 p) => (ID3D11Device4*)p.p;

    public static unsafe implicit operator ID3D11Device3*(PID3D11Device5 p) => (ID3D11Device3*)p.p;

    public static unsafe implicit operator ID3D11Device2*(PID3D11Device5 p) => (ID3D11Device2*)p.p;

    public static unsafe implicit operator ID3D11Device1*(PID3D11Device5 p) => (ID3D11Device1*)p.p;

    public static unsafe implicit operator ID3D11Device*(PID3D11Device5 p) => (ID3D11Device*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Device5 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Device5 p) => p.p;
}

/// <summary>
/// Device-child wrapper, the common target many other wrappers here convert to. From it, only
/// IUnknown* and void* are available.
/// </summary>
public readonly ref struct PID3D11DeviceChild
{
    private readonly unsafe ID3D11DeviceChild* p;

    public static unsafe implicit operator PID3D11DeviceChild(ID3D11DeviceChild* p) => *(PID3D11DeviceChild*)&p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceChild p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceChild p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DeviceChild p) => p.p;
}

/// <summary>
/// Device-context wrapper. Unlike the device wrappers, it also converts to ID3D11DeviceChild*.
/// </summary>
public readonly ref struct PID3D11DeviceContext
{
    private readonly unsafe ID3D11DeviceContext* p;

    public static unsafe implicit operator PID3D11DeviceContext(ID3D11DeviceContext* p) => *(PID3D11DeviceContext*)&p;

    public static unsafe implicit operator ID3D11DeviceContext*(PID3D11DeviceContext p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceContext p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceContext p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DeviceContext p) => p.p;
}

/// <summary>
/// Context1 lists ID3D11DeviceContext* and ID3D11DeviceChild* as steps, and the later context
/// wrappers extend this list one version at a time.
/// </summary>
public readonly ref struct PID3D11DeviceContext1
{
    private readonly unsafe ID3D11DeviceContext1* p;

    public static unsafe implicit operator PID3D11DeviceContext1(ID3D11DeviceContext1* p) => *(PID3D11DeviceContext1*)&p;

    public static unsafe implicit operator ID3D11DeviceContext1*(PID3D11DeviceContext1 p) => p.p;

    public static unsafe implicit operator ID3D11DeviceContext*(PID3D11DeviceContext1 p) => (ID3D11DeviceContext*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceContext1 p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceContext1 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DeviceContext1 p) => p.p;
}

/// <summary>
/// Context2 covers Context1, Context and DeviceChild, ordered from the nearest interface to the
/// most general.
/// </summary>
public readonly ref struct PID3D11DeviceContext2
{
    private readonly unsafe ID3D11DeviceContext2* p;

    public static unsafe implicit operator PID3D11DeviceContext2(ID3D11DeviceContext2* p) => *(PID3D11DeviceContext2*)&p;

    public static unsafe implicit operator ID3D11DeviceContext2*(PID3D11DeviceContext2 p) => p.p;

    public static unsafe implicit operator ID3D11DeviceContext1*(PID3D11DeviceContext2 p) => (ID3D11DeviceContext1*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext*(PID3D11DeviceContext2 p) => (ID3D11DeviceContext*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceContext2 p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceContext2 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DeviceContext2 p) => p.p;
}

/// <summary>
/// Context3 adds Context2 to the list, giving five targets besides its own pointer and void*.
/// </summary>
public readonly ref struct PID3D11DeviceContext3
{
    private readonly unsafe ID3D11DeviceContext3* p;

    public static unsafe implicit operator PID3D11DeviceContext3(ID3D11DeviceContext3* p) => *(PID3D11DeviceContext3*)&p;

    public static unsafe implicit operator ID3D11DeviceContext3*(PID3D11DeviceContext3 p) => p.p;

    public static unsafe implicit operator ID3D11DeviceContext2*(PID3D11DeviceContext3 p) => (ID3D11DeviceContext2*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext1*(PID3D11DeviceContext3 p) => (ID3D11DeviceContext1*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext*(PID3D11DeviceContext3 p) => (ID3D11DeviceContext*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceContext3 p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceContext3 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11DeviceContext3 p) => p.p;
}

/// <summary>
/// Context4 is the deepest context wrapper: it converts to each older context pointer type, then to
/// ID3D11DeviceChild*, IUnknown* and void*.
/// </summary>
public readonly ref struct PID3D11DeviceContext4
{
    private readonly unsafe ID3D11DeviceContext4* p;

    public static unsafe implicit operator PID3D11DeviceContext4(ID3D11DeviceContext4* p) => *(PID3D11DeviceContext4*)&p;

    public static unsafe implicit operator ID3D11DeviceContext4*(PID3D11DeviceContext4 p) => p.p;

    public static unsafe implicit operator ID3D11DeviceContext3*(PID3D11DeviceContext4 p) => (ID3D11DeviceContext3*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext2*(PID3D11DeviceContext4 p) => (ID3D11DeviceContext2*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext1*(PID3D11DeviceContext4 p) => (ID3D11DeviceContext1*)p.p;

    public static unsafe implicit operator ID3D11DeviceContext*(PID3D11DeviceContext4 p) => (ID3D11DeviceContext*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11DeviceContext4 p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11DeviceContext4 p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    /// <summary>
    /// The untyped form carries the same address and loses the interface type, so getting it back
    /// requires an explicit cast by the caller.
    /// </summary>
    public static unsafe implicit operator void*(PID3D11DeviceContext4 p) => p.p;
}

/// <summary>
/// Input-layout wrapper following the plain device-child pattern: own pointer, ID3D11DeviceChild*,
/// IUnknown*, void*.
/// </summary>
public readonly ref struct PID3D11InputLayout
{
    private readonly unsafe ID3D11InputLayout* p;

    public static unsafe implicit operator PID3D11InputLayout(ID3D11InputLayout* p) => *(PID3D11InputLayout*)&p;

    public static unsafe implicit operator ID3D11InputLayout*(PID3D11InputLayout p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11InputLayout p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11InputLayout p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11InputLayout p) => p.p;
}

/// <summary>
/// Multithread wrapper. Like the debug wrapper, it lists no intermediate interface, only IUnknown*
/// and void* besides its own pointer.
/// </summary>
public readonly ref struct PID3D11Multithread
{
    private readonly unsafe ID3D11Multithread* p;

    public static unsafe implicit operator PID3D11Multithread(ID3D11Multithread* p) => *(PID3D11Multithread*)&p;

    public static unsafe implicit operator ID3D11Multithread*(PID3D11Multithread p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Multithread p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Multithread p) => p.p;
}

/// <summary>
/// Pixel-shader wrapper with the same conversions as the compute-shader wrapper.
/// </summary>
public readonly ref struct PID3D11PixelShader
{
    private readonly unsafe ID3D11PixelShader* p;

    public static unsafe implicit operator PID3D11PixelShader(ID3D11PixelShader* p) => *(PID3D11PixelShader*)&p;

    public static unsafe implicit operator ID3D11PixelShader*(PID3D11PixelShader p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11PixelShader p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11PixelShader p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11PixelShader p) => p.p;
}

/// <summary>
/// Rasterizer-state wrapper following the state-object pattern, with ID3D11DeviceChild* as its only
/// intermediate target.
/// </summary>
public readonly ref struct PID3D11RasterizerState
{
    private readonly unsafe ID3D11RasterizerState* p;

    public static unsafe implicit operator PID3D11RasterizerState(ID3D11RasterizerState* p) => *(PID3D11RasterizerState*)&p;

    public static unsafe implicit operator ID3D11RasterizerState*(PID3D11RasterizerState p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11RasterizerState p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11RasterizerState p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11RasterizerState p) => p.p;
}

/// <summary>
/// Render-target view wrapper, another two-step view: ID3D11View* and then ID3D11DeviceChild*.
/// </summary>
public readonly ref struct PID3D11RenderTargetView
{
    private readonly unsafe ID3D11RenderTargetView* p;

    public static unsafe implicit operator PID3D11RenderTargetView(ID3D11RenderTargetView* p) => *(PID3D11RenderTargetView*)&p;

    public static unsafe implicit operator ID3D11RenderTargetView*(PID3D11RenderTargetView p) => p.p;

    public static unsafe implicit operator ID3D11View*(PID3D11RenderTargetView p) => (ID3D11View*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11RenderTargetView p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11RenderTargetView p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11RenderTargetView p) => p.p;
}

/// <summary>
/// Resource wrapper, itself a conversion target of the buffer and texture wrappers. From here the
/// value can go on only to ID3D11DeviceChild*, IUnknown* or void*.
/// </summary>
public readonly ref struct PID3D11Resource
{
    private readonly unsafe ID3D11Resource* p;

    public static unsafe implicit operator PID3D11Resource(ID3D11Resource* p) => *(PID3D11Resource*)&p;

    public static unsafe implicit operator ID3D11Resource*(PID3D11Resource p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11Resource p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Resource p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Resource p) => p.p;
}

/// <summary>
/// Sampler-state wrapper with the same device-child conversions as the other state objects.
/// </summary>
public readonly ref struct PID3D11SamplerState
{
    private readonly unsafe ID3D11SamplerState* p;

    public static unsafe implicit operator PID3D11SamplerState(ID3D11SamplerState* p) => *(PID3D11SamplerState*)&p;

    public static unsafe implicit operator ID3D11SamplerState*(PID3D11SamplerState p) => p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11SamplerState p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11SamplerState p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11SamplerState p) => p.p;
}

/// <summary>
/// Shader-resource view wrapper, converting like the other views through ID3D11View* and
/// ID3D11DeviceChild*.
/// </summary>
public readonly ref struct PID3D11ShaderResourceView
{
    private readonly unsafe ID3D11ShaderResourceView* p;

    public static unsafe implicit operator PID3D11ShaderResourceView(ID3D11ShaderResourceView* p) => *(PID3D11ShaderResourceView*)&p;

    public static unsafe implicit operator ID3D11ShaderResourceView*(PID3D11ShaderResourceView p) => p.p;

    public static unsafe implicit operator ID3D11View*(PID3D11ShaderResourceView p) => (ID3D11View*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11ShaderResourceView p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11ShaderResourceView p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11ShaderResourceView p) => p.p;
}

/// <summary>
/// Texture wrappers share the buffer's pattern: ID3D11Resource*, then ID3D11DeviceChild*, IUnknown*
/// and void*.
/// </summary>
public readonly ref struct PID3D11Texture1D
{
    private readonly unsafe ID3D11Texture1D* p;

    public static unsafe implicit operator PID3D11Texture1D(ID3D11Texture1D* p) => *(PID3D11Texture1D*)&p;

    public static unsafe implicit operator ID3D11Texture1D*(PID3D11Texture1D p) => p.p;

    public static unsafe implicit operator ID3D11Resource*(PID3D11Texture1D p) => (ID3D11Resource*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11Texture1D p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Texture1D p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Texture1D p) => p.p;
}

/// <summary>
/// Two-dimensional texture wrapper, identical in shape to the one-dimensional one.
/// </summary>
public readonly ref struct PID3D11Texture2D
{
    private readonly unsafe ID3D11Texture2D* p;

    public static unsafe implicit operator PID3D11Texture2D(ID3D11Texture2D* p) => *(PID3D11Texture2D*)&p;

    public static unsafe implicit operator ID3D11Texture2D*(PID3D11Texture2D p) => p.p;

    public static unsafe implicit operator ID3D11Resource*(PID3D11Texture2D p) => (ID3D11Resource*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11Texture2D p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Texture2D p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Texture2D p) => p.p;
}

/// <summary>
/// Three-dimensional texture wrapper. As with every wrapper here, a null pointer passes through
/// each conversion as null.
/// </summary>
public readonly ref struct PID3D11Texture3D
{
    private readonly unsafe ID3D11Texture3D* p;

    public static unsafe implicit operator PID3D11Texture3D(ID3D11Texture3D* p) => *(PID3D11Texture3D*)&p;

    public static unsafe implicit operator ID3D11Texture3D*(PID3D11Texture3D p) => p.p;

    public static unsafe implicit operator ID3D11Resource*(PID3D11Texture3D p) => (ID3D11Resource*)p.p;

    public static unsafe implicit operator ID3D11DeviceChild*(PID3D11Texture3D p) => (ID3D11DeviceChild*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID3D11Texture3D p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID3D11Texture3D p) => p.p;
}
