/*
 * Lists DXGI result codes as int HRESULTs and attaches an exception type to each one through
 * ExceptionMapping, with Ok paired with null. Every failure code starts with 0x887A, which sets
 * the HRESULT severity bit, so each one exceeds int.MaxValue and needs an unchecked cast that
 * turns it into a negative int. Members are not in numeric order, so nothing should rely on their
 * declaration order.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Provides errors defined in <c>dxgi.h</c>. 
/// </summary>
/// <remarks>
/// For an explanation of the error codes, see <a href="https://learn.microsoft.com/en-us/windows/win32/direct3ddxgi/dxgi-error">DXGI_ERROR</a>.
/// </remarks>
internal enum DxgiError
{
    // SUCCESS CASES
    [ExceptionMapping(null)] Ok = 0,

    /// <summary>
    /// A status, not an error: its severity bit is clear, so it is positive and needs no unchecked.
    /// It differs from DeviceReset (0x887A0007) only in bit 31, so comparing only the low 16 bits
    /// would confuse the two.
    /// </summary>
    [ExceptionMapping(typeof(ModeChangedException))] ModeChanged = 0x087A0007, // DXGI_STATUS_MODE_CHANGED

    /// <summary>
    /// Worked value: 0x887A0001 is 2289696769 unsigned, and the unchecked cast subtracts 2^32 to
    /// give -2005270527, the int a native call returns.
    /// </summary>
    [ExceptionMapping(typeof(DxgiInvalidCallException))] InvalidCall = unchecked((int)0x887A0001),

    [ExceptionMapping(typeof(DxgiNotFoundException))] NotFound = unchecked((int)0x887A0002),

    [ExceptionMapping(typeof(DxgiMoreDataException))] MoreData = unchecked((int)0x887A0003),

    [ExceptionMapping(typeof(DxgiUnsupportedException))] Unsupported = unchecked((int)0x887A0004),

    /// <summary>
    /// DeviceRemoved, DeviceHung and DeviceReset all mean the device is lost, and its resources
    /// have to be created again on a new device.
    /// </summary>
    [ExceptionMapping(typeof(DxgiDeviceRemovedException))] DeviceRemoved = unchecked((int)0x887A0005),

    [ExceptionMapping(typeof(DxgiDeviceHungException))] DeviceHung = unchecked((int)0x887A0006),

    [ExceptionMapping(typeof(DxgiDeviceResetException))] DeviceReset = unchecked((int)0x887A0007),

    /// <summary>
    /// Returned when a call made without waiting finds the GPU still busy; trying again later can
    /// succeed.
    /// </summary>
    [ExceptionMapping(typeof(DxgiWasStillDrawingException))] WasStillDrawing = unchecked((int)0x887A000A),

    [ExceptionMapping(typeof(DxgiFrameStatisticsDisjointException))] FrameStatisticsDisjoint = unchecked((int)0x887A000B),

    [ExceptionMapping(typeof(DxgiGraphicsVidpnSourceInUseException))] GraphicsVidpnSourceInUse = unchecked((int)0x887A000C),

    /// <summary> An internal driver error occurred. </summary>
    [ExceptionMapping(typeof(DxgiDriverInternalErrorException))] DriverInternalError = unchecked((int)0x887A0020),

    [ExceptionMapping(typeof(DxgiNonExclusiveException))] NonExclusive = unchecked((int)0x887A0021),

    [ExceptionMapping(typeof(DxgiNotCurrentlyAvailableException))] NotCurrentlyAvailable = unchecked((int)0x887A0022),

    /// <summary> The remote client is disconnected. </summary>
    [ExceptionMapping(typeof(DxgiRemoteClientDisconnectedException))] RemoteClientDisconnected = unchecked((int)0x887A0023),

    /// <summary> The remote client is out of memory. </summary>
    [ExceptionMapping(typeof(DxgiRemoteOutOfMemoryException))] RemoteOutOfMemory = unchecked((int)0x887A0024),

    [ExceptionMapping(typeof(DxgiAccessLostException))] AccessLost = unchecked((int)0x887A0026),

    [ExceptionMapping(typeof(DxgiAccessDeniedException))] AccessDenied = unchecked((int)0x887A002B),

    [ExceptionMapping(typeof(DxgiCacheCorruptException))] CacheCorrupt = unchecked((int)0x887A0033),

    [ExceptionMapping(typeof(DxgiCacheFullException))] CacheFull = unchecked((int)0x887A0034),

    [ExceptionMapping(typeof(DxgiCacheHashCollisionException))] CacheHashCollision = unchecked((int)0x887A0035),

    [ExceptionMapping(typeof(DxgiCannotProtectContentException))] CannotProtectContent = unchecked((int)0x887A002A),

    [ExceptionMapping(typeof(DxgiDynamicCodePolicyViolationException))] DynamicCodePolicyViolation = unchecked((int)0x887A0031),

    [ExceptionMapping(typeof(DxgiHardwareProtectionOutOfMemoryException))] HardwareProtectionOutOfMemory = unchecked((int)0x887A0030),

    [ExceptionMapping(typeof(DxgiModeChangeInProgressException))] ModeChangeInProgress = unchecked((int)0x887A0025),

    [ExceptionMapping(typeof(DxgiMpoUnpinnedException))] MpoUnpinned = unchecked((int)0x887A0064),

    [ExceptionMapping(typeof(DxgiNameAlreadyExistsException))] NameAlreadyExists = unchecked((int)0x887A002C),

    [ExceptionMapping(typeof(DxgiNonCompositedUIException))] NonCompositedUI = unchecked((int)0x887A0032),

    [ExceptionMapping(typeof(DxgiNotCurrentException))] NotCurrent = unchecked((int)0x887A002E),

    [ExceptionMapping(typeof(DxgiRestrictToOutputStaleException))] RestrictToOutputStale = unchecked((int)0x887A0029),

    [ExceptionMapping(typeof(DxgiSdkComponentMissingException))] SdkComponentMissing = unchecked((int)0x887A002D),

    [ExceptionMapping(typeof(DxgiSessionDisconnectedException))] SessionDisconnected = unchecked((int)0x887A0028),

    [ExceptionMapping(typeof(DxgiWaitTimeoutException))] WaitTimeout = unchecked((int)0x887A0027),
}
