using System;

namespace PaintDotNet
{
    /// <summary>
    /// An object that lends out its contents as a span; the span is valid until the handle is
    /// disposed, which calls <see cref="ReleaseSpan"/>.
    /// </summary>
    internal interface ISpannable<T>
    {
        SpanHandle<T> AcquireSpan();

        void ReleaseSpan();
    }

    /// <summary>As <see cref="ISpannable{T}"/>, for reading only.</summary>
    internal interface IReadOnlySpannable<T>
    {
        ReadOnlySpanHandle<T> AcquireSpan();

        void ReleaseSpan();
    }

    /// <summary>A span lent by an <see cref="ISpannable{T}"/>, given back on <see cref="Dispose"/>.</summary>
    internal ref struct SpanHandle<T>
    {
        private ISpannable<T>? owner;
        private Span<T> span;

        public SpanHandle(ISpannable<T>? owner, Span<T> span)
        {
            this.owner = owner;
            this.span = span;
        }

        /// <summary>A span that has no owner to give it back to.</summary>
        public SpanHandle(Span<T> span)
            : this(null, span)
        {
        }

        public readonly Span<T> Span => this.span;

        internal readonly ISpannable<T>? Owner => this.owner;

        public void Dispose()
        {
            this.span = default;
            ISpannable<T>? localOwner = this.owner;
            this.owner = null;
            localOwner?.ReleaseSpan();
        }

        public static implicit operator Span<T>(SpanHandle<T> handle) => handle.span;

        public static implicit operator ReadOnlySpan<T>(SpanHandle<T> handle) => handle.span;
    }

    /// <summary>A read-only span lent by an <see cref="IReadOnlySpannable{T}"/>, given back on <see cref="Dispose"/>.</summary>
    internal ref struct ReadOnlySpanHandle<T>
    {
        private IReadOnlySpannable<T>? readOnlyOwner;
        private ISpannable<T>? owner;
        private ReadOnlySpan<T> span;

        public ReadOnlySpanHandle(IReadOnlySpannable<T>? owner, ReadOnlySpan<T> span)
        {
            this.readOnlyOwner = owner;
            this.owner = null;
            this.span = span;
        }


        /// <summary>A span that has no owner to give it back to.</summary>
        public ReadOnlySpanHandle(ReadOnlySpan<T> span)
            : this(null, span)
        {
        }

        public readonly ReadOnlySpan<T> Span => this.span;

        public void Dispose()
        {
            this.span = default;
            IReadOnlySpannable<T>? localReadOnlyOwner = this.readOnlyOwner;
            ISpannable<T>? localOwner = this.owner;
            this.readOnlyOwner = null;
            this.owner = null;
            localReadOnlyOwner?.ReleaseSpan();
            localOwner?.ReleaseSpan();
        }

        public static implicit operator ReadOnlySpan<T>(ReadOnlySpanHandle<T> handle) => handle.span;

        /// <summary>The same lent span, read only; disposing the new handle gives it back.</summary>
        public static implicit operator ReadOnlySpanHandle<T>(SpanHandle<T> handle)
        {
            ReadOnlySpanHandle<T> result = new(handle.Span);
            result.owner = handle.Owner;
            return result;
        }
    }
}
