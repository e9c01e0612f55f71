/*
 * An options record for bitmap effects that adds an API version to the base factory's options.
 * Both internal constructors validate the version, and the copy constructor behind
 * with-expressions and Clone carries it over unchecked. Equality and hashing include the version
 * along with the base members.
 */
using System.Text;

namespace PaintDotNet.Effects;

/// <summary>
/// Options for effects plugins that inherit from <see cref="PaintDotNet.Effects.BitmapEffect"/>.
/// </summary>
public record BitmapEffectOptions
    : BitmapEffectOptionsFactory,
        IBitmapEffectOptions
{
    private readonly BitmapEffectOptionsVersion version;

    protected override Type EqualityContract => typeof(BitmapEffectOptions);

    /// <summary>
    /// Marked obsolete as an error, so any compiled use of this constructor fails, and hidden from
    /// editors.
    /// </summary>
    [Obsolete("Instead of the constructor, use the static Create() method and 'with' syntax. For example: BitmapEffectOptions.Create() with { IsConfigurable = true }", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public BitmapEffectOptions()
    {
    }

    /// <summary>
    /// Construct a new instance of <see cref="BitmapEffectOptions"/>.
    /// </summary>
    internal BitmapEffectOptions(BitmapEffectOptionsVersion version)
    {
        this.version = ValidateVersion(version);
    }

    internal BitmapEffectOptions(IBitmapEffectOptions cloneFrom)
        : base(cloneFrom)
    {
        this.version = ValidateVersion(cloneFrom.Version);
    }

    /// <summary>
    /// Accepts versions from T33PreviewV1 through CurrentVersion. Lower values throw an
    /// invalid-enum exception. Higher ones throw an ArgumentException saying a newer host is
    /// required, with the enum exception as the inner exception.
    /// </summary>
    private static BitmapEffectOptionsVersion ValidateVersion(BitmapEffectOptionsVersion version)
    {
        if (version < BitmapEffectOptionsVersion.T33PreviewV1)
        {
            throw version.ToInvalidEnumArgumentException(nameof(version));
        }

        if (version > BitmapEffectOptionsVersion.CurrentVersion)
        {
            static Exception ex(BitmapEffectOptionsVersion version)
            {
                ArgumentException innerEx = version.ToInvalidEnumArgumentException(nameof(version));
                return new ArgumentException("This plugin requires a newer version of Paint.NET.", innerEx);
            }

            throw ex(version);
        }

        return version;
    }

    /// <summary>
    /// Indicates the version of the API and inheritance semantics to use for the plugin.
    /// </summary>
    internal BitmapEffectOptionsVersion Version => this.version;

    /// <inheritdoc cref="Version"/>
    BitmapEffectOptionsVersion IBitmapEffectOptions.Version => Version;

    BitmapEffectOptions IBitmapEffectOptions.Clone()
    {
        // The empty with-expression goes through the copy constructor, so the copy keeps the same
        // version.
        return this with { };
    }

    /// <summary>
    /// True only when the runtime type comes from the same assembly as BitmapEffectOptions, so
    /// records derived in other assemblies return false.
    /// </summary>
    private protected override bool CheckAssembly()
    {
        return this.GetType().Assembly == typeof(BitmapEffectOptions).Assembly;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // With no printed members the result is "BitmapEffectOptions { }". The type name is
        // written literally even for derived records.
        StringBuilder sb = new();
        sb.Append("BitmapEffectOptions");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc/>
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Prints only the base members; the version is not included.
        return base.PrintMembers(builder);
    }

    /// <inheritdoc/>
    public override int GetHashCode() =>

        base.GetHashCode() * -1521134295 + EqualityComparer<BitmapEffectOptionsVersion>.Default.GetHashCode(version);

    /// <inheritdoc/>
    public virtual bool Equals(BitmapEffectOptions? other) =>

        (object)this == other ||
        (base.Equals(other) &&
        EqualityComparer<BitmapEffectOptionsVersion>.Default.Equals(version, other.version));

    /// <summary>
    /// Creates a copy of this object.
    /// </summary>
    /// <param name="original">The object to make a copy of.</param>
    protected BitmapEffectOptions(BitmapEffectOptions original) : base(original)
    {
        // Copies the version directly, without validating it again.
        this.version = original.version;
    }
}
