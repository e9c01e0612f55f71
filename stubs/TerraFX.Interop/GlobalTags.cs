// The C tag names of Windows header types in the global namespace, where the native layers'
// code (src/PaintDotNet/SystemLayer/Native/, src/Module1.*.cs and src/PinvokeStructs.cs: output
// of a C++/CLI build) names them: `struct HINSTANCE__` behind the HINSTANCE handle (windef.h,
// DECLARE_HANDLE), `struct _LUID` behind LUID (winnt.h), `struct tagRECT` behind RECT (windef.h)
// and the unnamed struct of UIAnimation.h whose pointer is UI_ANIMATION_KEYFRAME. Plain
// declarations with the headers' layouts; no behaviour.

#pragma warning disable CS0169, CS0649

/// <summary>The <c>HINSTANCE__</c> struct (windef.h): what an HINSTANCE points to.</summary>
public struct HINSTANCE__
{
    public int unused;
}

/// <summary>The <c>_LUID</c> struct (winnt.h): a locally unique identifier.</summary>
public struct _LUID
{
    public uint LowPart;
    public int HighPart;
}

/// <summary>The <c>tagRECT</c> struct (windef.h).</summary>
public struct tagRECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}

/// <summary>
/// The struct of UIAnimation.h (<c>__MIDL___MIDL_itf_UIAnimation_0000_0002_0003</c>) whose pointer
/// is <c>UI_ANIMATION_KEYFRAME</c>: a key frame is an opaque pointer-sized handle.
/// </summary>
public struct __MIDL___MIDL_itf_UIAnimation_0000_0002_0003
{
    public int _;
}

/// <summary>
/// The <c>_RTL_CRITICAL_SECTION</c> struct (winnt.h): what a CRITICAL_SECTION is, the lock of the
/// native layers' effect objects.
/// </summary>
public unsafe struct _RTL_CRITICAL_SECTION
{
    public void* DebugInfo;
    public int LockCount;
    public int RecursionCount;
    public void* OwningThread;
    public void* LockSemaphore;
    public nuint SpinCount;
}
