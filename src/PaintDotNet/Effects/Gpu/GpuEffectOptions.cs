using System;
using System.ComponentModel;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects.Gpu;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Represents the default options for a GPU effect.
/// </summary>
public record GpuEffectOptions
    : GpuEffectOptionsFactory,
      IGpuEffectOptions
{
    /// <summary>
    /// Built once and shared by every caller of Default. Setters call VerifyNotFrozen before
    /// writing, so this instance is frozen to keep it from being altered.
    /// </summary>
    private static readonly GpuEffectOptions defaultOptions
        = GpuEffectOptionsFactory
            .Create()
            .ToFrozen();

    /// <summary>
    /// Provides default options to use when the caller did not supply any.
    /// </summary>
    internal static GpuEffectOptions Default => defaultOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="GpuEffectOptions"/> class.
    /// </summary>
    [Obsolete($"Instead of the constructor, use the static Create() method and 'with' syntax. For example: {nameof(GpuEffectOptions)}.{nameof(Create)}() with {{ IsConfigurable = true }}. ", error: true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GpuEffectOptions()
        : this(GpuEffectOptionsVersion.Version1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GpuEffectOptions"/> class.
    /// </summary>
    /// <param name="version">The options version to use.</param>
    internal GpuEffectOptions(GpuEffectOptionsVersion version)
    {
        // Validation runs first, so an unsupported version throws before any field is set.
        this.version = ValidateVersion(version);

        // defaultColorContext's initial value is dependent on the version.
        //
        // For version 1, it is the working space.
        // For version 2, it is the linear working space.

        if (version < GpuEffectOptionsVersion.Version2)
        {
            this.defaultColorContext = GpuEffectColorContext.WorkingSpace;
        }
        else
        {
            this.defaultColorContext = GpuEffectColorContext.WorkingSpaceLinear;
        }
    }

    /// <summary>
    /// The version is validated again because the source may be any IGpuEffectOptions. The color
    /// context is copied as-is rather than derived from the version, so a changed value carries
    /// over.
    /// </summary>
    private protected GpuEffectOptions(IGpuEffectOptions cloneFrom)
        : base(cloneFrom)
    {
        this.version = ValidateVersion(cloneFrom.Version);
        this.defaultColorContext = cloneFrom.DefaultColorContext;
    }

    private readonly GpuEffectOptionsVersion version;

    /// <summary>
    /// Only Version1 and Version2 are accepted. A lower value throws as an invalid enum argument. A
    /// higher value throws an ArgumentException saying the host is too old, with the enum error as
    /// its inner exception.
    /// </summary>
    private static GpuEffectOptionsVersion ValidateVersion(GpuEffectOptionsVersion version)
    {
        if (version < GpuEffectOptionsVersion.Version1)
        {
            throw ExceptionUtil.InvalidEnumArgumentException(version, nameof(version));
        }
        else if (version > GpuEffectOptionsVersion.Version2)
        {
            throw new ArgumentException(
                "This plugin requires a newer version of Paint.NET.",
                ExceptionUtil.InvalidEnumArgumentException(version, nameof(version)));
        }
        else
        {
            return version;
        }
    }

    internal GpuEffectOptionsVersion Version => this.version;
    GpuEffectOptionsVersion IGpuEffectOptions.Version => Version;

    private GpuEffectColorContext defaultColorContext;

    internal GpuEffectColorContext DefaultColorContext
    {
        get => this.defaultColorContext;
        set
        {
            VerifyNotFrozen();
            this.defaultColorContext = value.NotNull();
        }
    }

    GpuEffectColorContext IGpuEffectOptions.DefaultColorContext => DefaultColorContext;

    /// <summary>
    /// Only types declared in this assembly pass; a subclass from any other assembly fails.
    /// </summary>
    private protected override bool CheckAssembly()
    {
        return GetType().Assembly == typeof(GpuEffectOptions).Assembly;
    }

    /// <summary>
    /// The clone is a member-wise copy of this record, including the validated version.
    /// </summary>
    GpuEffectOptions IGpuEffectOptions.Clone()
    {
        return this with { };
    }
}
