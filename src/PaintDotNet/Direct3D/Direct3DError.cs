namespace PaintDotNet.Direct3D
{
    /// <summary>
    /// The Direct3D error codes (HRESULTs of facility 0x876) that the Direct3D exceptions carry;
    /// each value equals the native code.
    /// </summary>
    public enum Direct3DError
    {
        /// <summary>D3DERR_OUTOFVIDEOMEMORY: the device has too little video memory left.</summary>
        OutOfVideoMemory = unchecked((int)0x8876017C)
    }
}
