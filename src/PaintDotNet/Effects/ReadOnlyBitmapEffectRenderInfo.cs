/*
 * Holds the settings for rendering a bitmap effect as an immutable record: flags, tile schedule
 * and output pixel format. The parameterless constructor copies the shared Default, and the copy
 * constructor copies from any implementation of the interface. Setting OutputPixelFormat runs
 * VerifyOutputPixelFormat, so an unsupported format throws during construction.
 */
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Effects;

/// <summary>
/// Represents information about the rendering of a bitmap effect.
/// </summary>
internal sealed record ReadOnlyBitmapEffectRenderInfo
    : IReadOnlyBitmapEffectRenderInfo
{
    public static readonly IReadOnlyBitmapEffectRenderInfo Default = new ReadOnlyBitmapEffectRenderInfo()
    {
        Flags = BitmapEffectRenderingFlags.None,
        Schedule = BitmapEffectRenderingSchedule.SquareTiles,
        OutputPixelFormat = PixelFormats.Bgra32,
    };

    public ReadOnlyBitmapEffectRenderInfo()
        : this(Default)
    {
    }

    public ReadOnlyBitmapEffectRenderInfo(IReadOnlyBitmapEffectRenderInfo original)
    {
        // Default's own initializer calls the parameterless constructor while Default is still
        // null, so this check lets that first instance start from zeroed fields before its
        // initializer sets them.
        if (original is not null)
        {
            this.Flags = original.Flags;
            this.Schedule = original.Schedule;
            this.OutputPixelFormat = original.OutputPixelFormat;
        }
    }

    BitmapEffectRenderingFlags flags;

    /// <inheritdoc cref="IReadOnlyBitmapEffectRenderInfo.Flags"/>
    public BitmapEffectRenderingFlags Flags
    {
        get => this.flags;

        init => this.flags = value;
    }

    BitmapEffectRenderingSchedule schedule;

    /// <inheritdoc cref="IReadOnlyBitmapEffectRenderInfo.Schedule"/>
    public BitmapEffectRenderingSchedule Schedule
    {
        get => this.schedule;

        init => this.schedule = value;
    }

    PixelFormat outputPixelFormat;

    /// <inheritdoc cref="IReadOnlyBitmapEffectRenderInfo.OutputPixelFormat"/>
    public PixelFormat OutputPixelFormat
    {
        get => this.outputPixelFormat;

        init
        {
            // Validating in the init accessor covers both object initializers and the copy
            // constructor.
            VerifyOutputPixelFormat(in value);
            this.outputPixelFormat = value;
        }
    }

    internal static void VerifyOutputPixelFormat(in PixelFormat pixelFormat)
    {
        // A format with no info object is rejected at once.
        IPixelFormatInfo? info = pixelFormat.TryGetInfoNoAddRef();

        if (info is null)
        {
            throw new UnsupportedPixelFormatException($"{pixelFormat.GetName()} is not a supported pixel format");
        }

        switch (info.NumericRepresentation)
        {
            case PixelFormatNumericRepresentation.UnsignedInteger:
            case PixelFormatNumericRepresentation.FloatingPoint:
                // Only whole-byte pixel sizes pass: 32 bits gives 32 % 8 == 0, but 12 bits leaves
                // 4 and falls to the default throw.
                if ((info.BitsPerPixel % 8) == 0)
                {
                    break;
                }
                else
                {
                    goto default;
                }

            case PixelFormatNumericRepresentation.Indexed:
                throw new UnsupportedPixelFormatException("Indexed pixel formats are not supported");

            default:
                throw new UnsupportedPixelFormatException($"{pixelFormat.GetName()} is not a supported pixel format");
        }
    }

    /// <summary>
    /// Empty explicit implementation with no behavior.
    /// </summary>
    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
