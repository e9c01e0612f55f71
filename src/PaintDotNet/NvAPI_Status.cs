namespace PaintDotNet;

/// <summary>
/// The status codes of the NVIDIA driver API (NvAPI_Status), as the native profile helper returns
/// them: 0 is success, every failure is negative.
/// </summary>
internal enum NvAPI_Status
    : int
{
    NVAPI_OK = 0,
    NVAPI_ERROR = -1,
    NVAPI_LIBRARY_NOT_FOUND = -2,
    NVAPI_NO_IMPLEMENTATION = -3,
    NVAPI_API_NOT_INITIALIZED = -4,
    NVAPI_INVALID_ARGUMENT = -5,
    NVAPI_NVIDIA_DEVICE_NOT_FOUND = -6,
    NVAPI_END_ENUMERATION = -7,
    NVAPI_INVALID_HANDLE = -8,
    NVAPI_INCOMPATIBLE_STRUCT_VERSION = -9,
    NVAPI_HANDLE_INVALIDATED = -10,
    NVAPI_OPENGL_CONTEXT_NOT_CURRENT = -11,
}
