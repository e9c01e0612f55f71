/*
 * Pairs an untyped buffer pointer with a stride and exposes both read-only; it only records them
 * and never allocates or frees the memory.
 */
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    public unsafe struct UnsafeMappedRect
    {
        private int stride;
        private void* pBuffer;

        public void* Buffer
        {
            get
            {
                return pBuffer;
            }
        }

        public int Stride
        {
            get
            {
                return this.stride;
            }
        }

        /// <summary>
        /// Neither argument is checked, so a null pointer or a zero or negative stride is stored as
        /// given.
        /// </summary>
        public UnsafeMappedRect(void *pBuffer, int stride)
        {
            this.pBuffer = pBuffer;
            this.stride = stride;
        }
    }
}
