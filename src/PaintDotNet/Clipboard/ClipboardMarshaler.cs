/*
 * Base for clipboard marshalers tied to one reference data type. CreateReader and CreateWriter
 * check CanRead or CanWrite, then hand off to the subclass's OnCreateReader or OnCreateWriter.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Clipboard
{
    internal abstract class ClipboardMarshaler
        : IClipboardMarshaler,
          PaintDotNet.IInternalImpl
    {
        public abstract bool CanRead { get; }
        public abstract bool CanWrite { get; }
        protected abstract IClipboardReader OnCreateReader(IClipboardTransaction transaction);
        protected abstract IClipboardWriter OnCreateWriter(IClipboardTransaction transaction);

        public Type DataType { get; private set; }

        protected ClipboardMarshaler(Type dataType)
        {
            DataType = Validate.IsNotNull(dataType, nameof(dataType));

            // Value types are rejected after the null check, so DataType is always a non-null
            // reference type.
            if (DataType.IsValueType)
            {
                throw new ArgumentException("must not be a value type", nameof(dataType));
            }
        }

        public IClipboardReader CreateReader(IClipboardTransaction transaction)
        {
            if (!CanRead)
            {
                // Throws before the hook runs, so OnCreateReader is called only when CanRead is
                // true.
                throw new NotSupportedException();
            }

            return OnCreateReader(transaction);
        }

        public IClipboardWriter CreateWriter(IClipboardTransaction transaction)
        {
            if (!CanWrite)
            {
                throw new NotSupportedException();
            }

            return OnCreateWriter(transaction);
        }

        /// <summary>
        /// Empty body, implemented explicitly, so it can be called only through an IInternalImpl
        /// reference.
        /// </summary>
        void PaintDotNet.IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
