using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using static TerraFX.Interop.DirectX.D2D1;

namespace PaintDotNet.Direct2D1;

// The name lookups of IDeviceEffectProperties that D2D1Properties.cs does not hold.
partial class D2D1Properties
{
    /// <summary>
    /// Returns false for a name the effect does not have (D2D1_INVALID_PROPERTY_INDEX).
    /// </summary>
    public unsafe bool TryGetPropertyIndex(string name, out int index)
    {
        using var recursionCount = AcquireSelfHandle();
        fixed (char* pName = name)
        {
            using var _ = EnterFactoryLock();

            uint nativeIndex = recursionCount.pD2D1Properties->GetPropertyIndex(pName);
            if (nativeIndex == D2D1_INVALID_PROPERTY_INDEX)
            {
                index = -1;
                return false;
            }

            index = unchecked((int)nativeIndex);
            return true;
        }
    }

    /// <summary>
    /// Looks the name up and reads the value as GetValueRef does; an unknown name is reported as
    /// KeyNotFoundException, as in GetValueByName.
    /// </summary>
    public IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
    {
        if (!TryGetPropertyIndex(name, out int index))
        {
            throw new KeyNotFoundException(name);
        }

        return GetValueRef(index, type, interfaceType);
    }
}
