namespace PaintDotNet.Direct2D1;

/// <summary>
/// The errors Direct2D reports (the D2DERR_* codes of winerror.h), as HRESULT values; each typed
/// Direct2D1Exception carries one of them as its HResult.
/// </summary>
public enum Direct2D1Error
{
    WrongState = unchecked((int)0x88990001),
    NotInitialized = unchecked((int)0x88990002),
    UnsupportedOperation = unchecked((int)0x88990003),
    ScannerFailed = unchecked((int)0x88990004),
    ScreenAccessDenied = unchecked((int)0x88990005),
    DisplayStateInvalid = unchecked((int)0x88990006),
    ZeroVector = unchecked((int)0x88990007),
    InternalError = unchecked((int)0x88990008),
    DisplayFormatNotSupported = unchecked((int)0x88990009),
    InvalidCall = unchecked((int)0x8899000A),
    NoHardwareDevice = unchecked((int)0x8899000B),
    RecreateTarget = unchecked((int)0x8899000C),
    TooManyShaderElements = unchecked((int)0x8899000D),
    ShaderCompileFailed = unchecked((int)0x8899000E),
    MaxTextureSizeExceeded = unchecked((int)0x8899000F),
    UnsupportedVersion = unchecked((int)0x88990010),
    BadNumber = unchecked((int)0x88990011),
    WrongFactory = unchecked((int)0x88990012),
    LayerAlreadyInUse = unchecked((int)0x88990013),
    PopCallDidNotMatchPush = unchecked((int)0x88990014),
    WrongResourceDomain = unchecked((int)0x88990015),
    PushPopUnbalanced = unchecked((int)0x88990016),
    RenderTargetHasLayerOrClipRect = unchecked((int)0x88990017),
    IncompatibleBrushTypes = unchecked((int)0x88990018),
    Win32Error = unchecked((int)0x88990019),
    TargetNotGdiCompatible = unchecked((int)0x8899001A),
    TextEffectIsWrongType = unchecked((int)0x8899001B),
    TextRendererNotReleased = unchecked((int)0x8899001C),
    ExceedsMaxBitmapSize = unchecked((int)0x8899001D),
    InvalidGraphConfiguration = unchecked((int)0x8899001E),
    InvalidInternalGraphConfiguration = unchecked((int)0x8899001F),
    CyclicGraph = unchecked((int)0x88990020),
    BitmapCannotDraw = unchecked((int)0x88990021),
    OutstandingBitmapReferences = unchecked((int)0x88990022),
    OriginalTargetNotBound = unchecked((int)0x88990023),
    InvalidTarget = unchecked((int)0x88990024),
    BitmapBoundAsTarget = unchecked((int)0x88990025),
    InsufficientDeviceCapabilities = unchecked((int)0x88990026),
    IntermediateTooLarge = unchecked((int)0x88990027),
    EffectIsNotRegistered = unchecked((int)0x88990028),
    InvalidProperty = unchecked((int)0x88990029),
    NoSubProperties = unchecked((int)0x8899002A),
    PrintJobClosed = unchecked((int)0x8899002B),
    PrintFormatNotSupported = unchecked((int)0x8899002C),
    TooManyTransformInputs = unchecked((int)0x8899002D),
    InvalidGlyphImage = unchecked((int)0x8899002E),

    // The names these codes took once the render target became a device context.
    RecreateDeviceContext = RecreateTarget,
    DeviceContextHasLayerOrClipRect = RenderTargetHasLayerOrClipRect,
}
