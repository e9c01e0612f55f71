/*
 * Growable list of unmanaged values kept in a NativeAlloc buffer, where Length counts the elements
 * in use and Capacity is the buffer's length. Add and TryAdd grow the buffer from 0 to 4 slots and
 * then double it, so capacity runs 4, 8, 16 as items arrive. Add relies on NativeAlloc.Realloc,
 * while TryAdd uses TryRealloc and reports failure instead. Dispose releases the buffer, and the
 * indexers hand out references into that buffer directly.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop
{
    internal unsafe struct NativeVector<T>
        : System.IDisposable
        where T : unmanaged
    {
        /// <summary>
        /// Default state holds no allocation; Capacity is read from this buffer's length.
        /// </summary>
        private NativeAlloc<T> array;
        
        public readonly nuint Capacity => array.Length;

        private nuint length;

        public nuint Length
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.length; 
            
            // Private, so only Add and TryAdd change the count.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private set => this.length = value;
        }

        /// <summary>
        /// Returns a reference into the native buffer; it goes through the buffer's indexer, not
        /// Length, so slots past Length up to Capacity are reachable.
        /// </summary>
        public ref T this[nuint index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref this.array[index];
        }
        
        [SuppressMessage("Maintainability", "CA1002:Do not expose generic lists", Justification = "Internal task-specific utility type")]
        public ref T this[nint index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref this.array[index];
        }

        public NativeVector()
        {
            this.array = default;
            this.Length = 0;
        }

        public void Dispose()
        {
            this.array.Dispose();
        }

        public void Add(T value)
        {
            if (this.Length == this.Capacity)
            {
                // Example: Capacity 4 with Length 4 grows to 8; an empty vector grows to 4.
                this.EnsureCapacity(this.Capacity == 0 ? 4 : this.Capacity * 2);
            }

            // Length is raised first so the new last slot, Length - 1, is where the value goes.
            this.Length++;
            this[this.Length - 1] = value;
        }

        public bool TryAdd(T value)
        {
            if (this.Length == this.Capacity)
            {
                if (!this.TryEnsureCapacity(this.Capacity == 0 ? 4 : this.Capacity * 2))
                {
                    // When reallocation fails, both Length and the existing elements stay as they
                    // were.
                    return false;
                }
            }

            this.Length++;
            this[this.Length - 1] = value;
            return true;
        }

        private void EnsureCapacity(nuint newCapacity)
        {
            // A request at or below the current capacity is a no-op, so the buffer never shrinks.
            if (newCapacity <= this.Capacity)
            {
                return;
            }
            
            NativeAlloc.Realloc(ref this.array, newCapacity, true);
        }

        private bool TryEnsureCapacity(nuint newCapacity)
        {
            if (newCapacity <= this.Capacity)
            {
                return true;
            }
            
            return NativeAlloc.TryRealloc(ref this.array, newCapacity, true);
        }
        
        /// <summary>
        /// The pointer points into the current buffer and stops being valid after growth moves it
        /// or after Dispose.
        /// </summary>
        [SuppressMessage("Maintainability", "CA1002:Do not expose generic lists", Justification = "Internal task-specific utility type")]
        public readonly T* GetAddressOfElement(nuint index) => this.array.GetAddressOfElement(index);
        
        [SuppressMessage("Maintainability", "CA1002:Do not expose generic lists", Justification = "Internal task-specific utility type")]
        public readonly T* GetAddressOfElement(nint index) => this.array.GetAddressOfElement(index);
    }
}
