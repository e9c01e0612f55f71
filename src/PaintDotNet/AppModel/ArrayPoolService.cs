/*
 * Exposes array pool rentals through IArrayPoolService by forwarding both Rent overloads to
 * ArrayUtil.Rent; the service keeps no state of its own.
 */
using System;

namespace PaintDotNet.AppModel
{
    internal sealed class ArrayPoolService
        : IArrayPoolService,
          IInternalImpl
    {
        public ArrayPoolService()
        {
        }

        [Obsolete]
        public IArrayPoolBuffer<T> Rent<T>(int minimumLength)
        {
            return ArrayUtil.Rent<T>(minimumLength);
        }

        /// <summary>
        /// clearArrayOnReturn is handed to ArrayUtil unchanged.
        /// </summary>
        [Obsolete]
        public IArrayPoolBuffer<T> Rent<T>(int minimumLength, bool clearArrayOnReturn)
        {
            return ArrayUtil.Rent<T>(minimumLength, clearArrayOnReturn);
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
