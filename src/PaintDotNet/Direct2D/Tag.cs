using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A label that a caller attaches to a render target's drawing calls; when EndDraw or Flush
    /// fails, they return the pair of tags that was set when the failing call was made. It has the
    /// 8 bytes of <c>D2D1_TAG</c> (a 64-bit unsigned integer), so a pointer to one can be read as
    /// the other.
    /// </summary>
    public readonly struct Tag
        : IEquatable<Tag>
    {
        private readonly long value;

        public long Value => this.value;

        public Tag(long value)
        {
            this.value = value;
        }

        public bool Equals(Tag other) => this.value == other.value;

        public override bool Equals(object? obj) => obj is Tag other && Equals(other);

        public override int GetHashCode() => this.value.GetHashCode();

        public override string ToString() => this.value.ToString();

        public static bool operator ==(Tag left, Tag right) => left.Equals(right);

        public static bool operator !=(Tag left, Tag right) => !left.Equals(right);

        public static implicit operator Tag(long value) => new Tag(value);

        public static explicit operator long(Tag tag) => tag.value;
    }
}
