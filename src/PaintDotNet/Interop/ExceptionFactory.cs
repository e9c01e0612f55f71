using System.Collections.Concurrent;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

/// <summary>
/// Turns a failed HRESULT into the exception that stands for it. The error enums of the wrappers
/// (DXGI, Direct3D 11, DirectWrite, ...) name, with an <see cref="ExceptionMappingAttribute"/> on each
/// value, the exception type of that code; the imaging errors name theirs by convention (the value
/// BadImage is thrown as BadImageException). Any other code becomes the exception the runtime maps
/// it to (E_OUTOFMEMORY an <see cref="OutOfMemoryException"/>, E_INVALIDARG an
/// <see cref="ArgumentException"/>, ...), or a <see cref="COMException"/>.
/// </summary>
internal static class ExceptionFactory
{
    private static readonly Lazy<Dictionary<int, Type>> mappedTypes = new(CreateMappedTypes, LazyThreadSafetyMode.ExecutionAndPublication);

    private static Dictionary<int, Type> CreateMappedTypes()
    {
        var result = new Dictionary<int, Type>();
        Assembly assembly = typeof(ExceptionFactory).Assembly;
        Type[] types;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            types = ex.Types.Where(t => t is not null).ToArray()!;
        }

        foreach (Type type in types)
        {
            if (!type.IsEnum)
            {
                continue;
            }

            bool isImagingError = type.FullName == "PaintDotNet.Imaging.ImagingError";
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // The error codes are HRESULTs, negative as int; enums of other sizes hold none.
                int code;
                switch (field.GetRawConstantValue())
                {
                    case int value: code = value; break;
                    case uint value: code = unchecked((int)value); break;
                    default: continue;
                }

                if (code >= 0)
                {
                    continue;
                }

                Type? exceptionType = field.GetCustomAttribute<ExceptionMappingAttribute>()?.ExceptionType;
                if (exceptionType is null && isImagingError)
                {
                    exceptionType = assembly.GetType($"{type.Namespace}.{field.Name}Exception");
                }

                if (exceptionType is not null && typeof(Exception).IsAssignableFrom(exceptionType))
                {
                    result.TryAdd(code, exceptionType);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Does nothing for a success code (0 or above); throws the exception for a failure.
    /// </summary>
    public static void ThrowOnError(int hr, string? message, Exception? innerEx)
    {
        ThrowOnError(hr, message, null, innerEx);
    }

    /// <inheritdoc cref="ThrowOnError(int, string?, Exception?)"/>
    /// <param name="messageTag">Added to the message in brackets, to tell which object failed.</param>
    public static void ThrowOnError(int hr, string? message, string? messageTag, Exception? innerEx)
    {
        if (hr < 0)
        {
            throw CreateFromHR(hr, message, messageTag, innerEx);
        }
    }

    /// <inheritdoc cref="ThrowOnError(int, string?, Exception?)"/>
    public static void ThrowOnError(IExceptionThrowerInfo? throwerInfo, int hr, string? message, Exception? innerEx)
    {
        if (hr < 0)
        {
            throw CreateFromHR(hr, message, throwerInfo?.GetExceptionMessageStaticTag(), innerEx);
        }
    }

    public static Exception CreateFromHR(int hr, string? message)
    {
        return CreateFromHR(hr, message, null, null);
    }

    /// <summary>
    /// The exception for <paramref name="hr"/>, carrying the message (with the tag) and the inner
    /// exception when they are given. Its HResult is <paramref name="hr"/>.
    /// </summary>
    public static Exception CreateFromHR(int hr, string? message, string? messageTag, Exception? innerEx)
    {
        if (!string.IsNullOrEmpty(messageTag))
        {
            message = string.IsNullOrEmpty(message) ? $"[{messageTag}]" : $"{message} [{messageTag}]";
        }

        if (mappedTypes.Value.TryGetValue(hr, out Type? exceptionType))
        {
            Exception? mapped = TryCreate(exceptionType, message, innerEx);
            if (mapped is not null)
            {
                return mapped;
            }
        }

        Exception? runtime = Marshal.GetExceptionForHR(hr);
        if (runtime is null || runtime is COMException || message is not null || innerEx is not null)
        {
            // The runtime's own exception types cannot take a message or an inner exception after
            // the fact, so those come back as one of the same type made anew, or as a COMException.
            Exception? again = runtime is null or COMException ? null : TryCreate(runtime.GetType(), message ?? runtime.Message, innerEx);
            if (again is not null)
            {
                again.HResult = hr;
                return again;
            }

            return new COMException(message ?? runtime?.Message, innerEx) { HResult = hr };
        }

        return runtime;
    }

    /// <summary>
    /// Calls the constructor of <paramref name="exceptionType"/> that takes the most of a message and
    /// an inner exception; null when it has none of the usual ones.
    /// </summary>
    private static Exception? TryCreate(Type exceptionType, string? message, Exception? innerEx)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        ConstructorInfo? ctor;
        if (innerEx is not null && (ctor = exceptionType.GetConstructor(flags, [typeof(string), typeof(Exception)])) is not null)
        {
            return (Exception)ctor.Invoke([message, innerEx]);
        }

        if (message is not null && (ctor = exceptionType.GetConstructor(flags, [typeof(string)])) is not null)
        {
            return (Exception)ctor.Invoke([message]);
        }

        if ((ctor = exceptionType.GetConstructor(flags, Type.EmptyTypes)) is not null)
        {
            return (Exception)ctor.Invoke(null);
        }

        if ((ctor = exceptionType.GetConstructor(flags, [typeof(string), typeof(Exception)])) is not null)
        {
            return (Exception)ctor.Invoke([message, innerEx]);
        }

        return null;
    }
}
