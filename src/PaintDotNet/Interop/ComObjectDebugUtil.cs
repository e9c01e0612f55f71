using System;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static class ComObjectDebugUtil
{
    /// <summary>
    /// Get the types of all known .NET interfaces corresponding to WIN32 COM structs.
    /// </summary>
    /// <returns>
    /// See summary.
    /// </returns>
    public static IEnumerable<Type> GetAllComStructTypes()
    {
        // All TerraFX COM structs implement IUnknown.Interface, so their assembly is scanned. This
        // uses reflection and is slow, so it is meant for debugging only.
        var baseType = typeof(IUnknown.Interface);
        var assembly = baseType.Assembly;

        foreach (var type in assembly.GetTypes())
        {
            if (!type.IsValueType)
            {
                continue;
            }

            if (!baseType.IsAssignableFrom(type))
            {
                continue;
            }

            yield return type;
        }
    }

    /// <summary>
    /// Gets all supported .NET types of a native COM pointer.
    /// </summary>
    public static unsafe IEnumerable<Type> GetAllSupportedComStructs(IUnknown* pObject)
    {
        List<Type> supportedTypes = [];

        foreach (var candidateType in GetAllComStructTypes())
        {
            // Type.GUID reads the struct's GuidAttribute. A struct without one gives a generated
            // GUID, which the object will simply reject.
            Guid iid = candidateType.GUID;
            ComPtr<IUnknown> candidateObject = default;

            try
            {
                // Each successful query AddRefs the object, and the finally block releases it
                // again so the reference count is unchanged.
                HRESULT hr = pObject->QueryInterface(&iid, (void**)&candidateObject);

                if (hr.SUCCEEDED)
                {
                    supportedTypes.Add(candidateType);
                }
            }
            finally
            {
                candidateObject.Dispose();
            }
        }

        return supportedTypes;
    }
}
