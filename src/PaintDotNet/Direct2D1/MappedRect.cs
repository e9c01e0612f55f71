/*
 * Pairs a raw buffer pointer with a stride as a read-only value. It does not allocate or free the
 * memory the pointer refers to.
 */
using System;

namespace PaintDotNet.Direct2D1;

public readonly unsafe struct MappedRect
{
    private readonly int stride;
    public int Stride => this.stride;

    private readonly void* pBuffer;
    public void* Buffer => this.pBuffer;

    public MappedRect(void* pBuffer, int stride)
    {
        this.pBuffer = pBuffer;
        this.stride = stride;
    }
}
