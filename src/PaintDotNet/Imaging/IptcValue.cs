using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents the value of an <see cref="IptcPropertyItem"/>.
/// </summary>
public abstract class IptcValue
    : IEquatable<IptcValue>
{
    /// <summary>
    /// Private protected limits subclasses to this assembly, so the value types are limited to the
    /// ones defined here.
    /// </summary>
    private protected IptcValue(IptcValueType type)
    {
        this.Type = type;
    }

    /// <summary>
    /// Gets the type representing the physical value type that the application specific
    /// data record contains.
    /// </summary>
    public IptcValueType Type { get; }

    /// <summary>
    /// The object handed to the metadata writer when this value is saved.
    /// </summary>
    internal abstract object SetValueObject { get; }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public override bool Equals(object? obj)
    {
        return this.Equals(obj as IptcValue);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcValue"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(IptcValue? other)
    {
        // The type tags must match before EqualsCore runs, so a subclass's EqualsCore only ever
        // sees a value of its own type tag.
        return
            other is not null &&
            this.Type == other.Type &&
            this.EqualsCore(other);
    }

    /// <inheritdoc/>
    protected abstract bool EqualsCore(IptcValue? other);

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcValue? left, IptcValue? right)
    {
        return EquatableUtil.OperatorEquals(left, right);
    }

    /// <summary>
    /// Compares two objects for inequality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcValue? left, IptcValue? right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        // Hashes only the type. Subclasses add their contents to this hash, so equal values get
        // equal hash codes.
        return HashCode.Combine(Type);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public abstract override string ToString();
}
