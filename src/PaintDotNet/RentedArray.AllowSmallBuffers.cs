namespace PaintDotNet;

/// <summary>
/// The allowSmallBuffers forms of the constructor and Resize (the PNG row writer asks for them).
/// This rental has no size floor: a small request always gets a small array from the shared pool,
/// which is what allowSmallBuffers: true asks for, so the flag selects nothing further here.
/// </summary>
internal partial struct RentedArray<T>
{
    public RentedArray(int requestedLength, bool allowSmallBuffers, bool zeroFill = true)
        : this(requestedLength, zeroFill)
    {
    }

    public void Resize(int newRequestedLength, bool allowSmallBuffers, bool zeroFill = true)
    {
        Resize(newRequestedLength, zeroFill);
    }
}
