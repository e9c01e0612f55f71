namespace PaintDotNet.Input;

internal readonly partial struct RawPointerPenInfo
{
    /// <summary>
    /// Equal when the pointer part and every pen field are equal.
    /// </summary>
    public bool Equals(RawPointerPenInfo other)
    {
        return ((RawPointerInfo)this).Equals((RawPointerInfo)other)
            && this.PenFlags == other.PenFlags
            && this.PenMask == other.PenMask
            && this.Pressure == other.Pressure
            && this.Rotation == other.Rotation
            && this.TiltX == other.TiltX
            && this.TiltY == other.TiltY;
    }
}
