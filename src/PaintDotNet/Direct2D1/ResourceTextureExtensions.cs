/*
 * Adds typed helpers for updating a resource texture, plus the extents value they pass along. Each
 * Update1D, Update2D and Update3D overload fixes the dimension count, builds matching extents and
 * strides, and routes through the generic Update. The generic Update checks the texture for null
 * and reinterprets the data as bytes before calling the texture's own Update. Overloads that take
 * no bounds pass null extents. ResourceTextureExtents stores a minimum and maximum per axis and
 * leaves unused axes at zero.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

public static class ResourceTextureExtensions
{
    /// <summary>
    /// Cast&lt;byte&gt;() lets any unmanaged element type reach the texture's byte-based Update.
    /// </summary>
    public static void Update<T>(
        this IResourceTexture resourceTexture,
        int dimensions,
        in ResourceTextureExtents? extents,
        ExtentPtr<T> data,
        ResourceTextureStrides strides)
        where T : unmanaged
    {
        Validate.IsNotNull(resourceTexture);
        resourceTexture.Update(dimensions, in extents, data.Cast<byte>(), strides);
    }

    /// <summary>
    /// The same as above, but always passes null extents instead of a region.
    /// </summary>
    public static void Update<T>(
        this IResourceTexture resourceTexture,
        int dimensions,
        ExtentPtr<T> data,
        ResourceTextureStrides strides)
        where T : unmanaged
    {
        Validate.IsNotNull(resourceTexture);
        resourceTexture.Update(dimensions, extents: null, data.Cast<byte>(), strides);
    }

    /// <summary>
    /// Has no null check of its own: the texture is checked inside Update&lt;T&gt;, which this
    /// calls. It passes a default ResourceTextureStrides.
    /// </summary>
    public static void Update1D<T>(
        this IResourceTexture resourceTexture,
        int minExtentX,
        int maxExtentX,
        ExtentPtr<T> data)
        where T : unmanaged
    {
        // For example, minExtentX 4 and maxExtentX 20 give extents with ExtentLengthX 16 and every
        // Y and Z bound at 0.
        resourceTexture.Update<T>(
            dimensions: 1,
            new ResourceTextureExtents(minExtentX, maxExtentX),
            data,
            new ResourceTextureStrides());
    }

    public static void Update1D<T>(
        this IResourceTexture resourceTexture,
        ExtentPtr<T> data)
        where T : unmanaged
    {
        resourceTexture.Update<T>(
            dimensions: 1,
            extents: null,
            data,
            new ResourceTextureStrides());
    }

    /// <summary>
    /// Takes both minimums before both maximums, matching the four-argument extents constructor.
    /// rowStride is the only stride supplied.
    /// </summary>
    public static void Update2D<T>(
        this IResourceTexture resourceTexture,
        int minExtentX,
        int minExtentY,
        int maxExtentX,
        int maxExtentY,
        ExtentPtr<T> data,
        uint rowStride)
        where T : unmanaged
    {
        resourceTexture.Update<T>(
            dimensions: 2,
            new ResourceTextureExtents(minExtentX, minExtentY, maxExtentX, maxExtentY),
            data,
            new ResourceTextureStrides(rowStride));
    }

    public static void Update2D<T>(
        this IResourceTexture resourceTexture,
        ExtentPtr<T> data,
        uint rowStride)
        where T : unmanaged
    {
        resourceTexture.Update<T>(
            dimensions: 2,
            extents: null,
            data,
            new ResourceTextureStrides(rowStride));
    }

    /// <summary>
    /// Takes all three minimums before all three maximums, then a row stride and a plane stride.
    /// </summary>
    public static void Update3D<T>(
        this IResourceTexture resourceTexture,
        int minExtentX,
        int minExtentY,
        int minExtentZ,
        int maxExtentX,
        int maxExtentY,
        int maxExtentZ,
        ExtentPtr<T> data,
        uint rowStride,
        uint planeStride)
        where T : unmanaged
    {
        resourceTexture.Update<T>(
            dimensions: 3,
            new ResourceTextureExtents(minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ),
            data,
            new ResourceTextureStrides(rowStride, planeStride));
    }

    public static void Update3D<T>(
        this IResourceTexture resourceTexture,
        ExtentPtr<T> data,
        uint rowStride,
        uint planeStride)
        where T : unmanaged
    {
        resourceTexture.Update<T>(
            dimensions: 3,
            extents: null,
            data,
            new ResourceTextureStrides(rowStride, planeStride));
    }
}

/// <summary>
/// Per-axis lower and upper bounds for a texture update. The fields are internal so code in the
/// same assembly can read them directly. Nothing checks that each maximum is at least its minimum,
/// so swapped bounds give a negative length.
/// </summary>
public readonly struct ResourceTextureExtents
{
    internal readonly int minExtentX;
    public int MinExtentX => this.minExtentX;

    internal readonly int minExtentY;
    public int MinExtentY => this.minExtentY;

    internal readonly int minExtentZ;
    public int MinExtentZ => this.minExtentZ;

    internal readonly int maxExtentX;
    public int MaxExtentX => this.maxExtentX;

    internal readonly int maxExtentY;
    public int MaxExtentY => this.maxExtentY;

    internal readonly int maxExtentZ;
    public int MaxExtentZ => this.maxExtentZ;

    /// <summary>
    /// Plain subtraction with no range check, so max 20 and min 4 give 16.
    /// </summary>
    public int ExtentLengthX => this.maxExtentX - this.minExtentX;
    public int ExtentLengthY => this.maxExtentY - this.minExtentY;
    public int ExtentLengthZ => this.maxExtentZ - this.minExtentZ;

    /// <summary>
    /// One-dimensional form: the Y and Z bounds are set to 0, so their lengths are 0.
    /// </summary>
    public ResourceTextureExtents(int minExtentX, int maxExtentX)
        : this(
            minExtentX,
            minExtentY: 0,
            minExtentZ: 0,
            maxExtentX,
            maxExtentY: 0,
            maxExtentZ: 0)
    {
    }

    public ResourceTextureExtents(int minExtentX, int minExtentY, int maxExtentX, int maxExtentY)
        : this(
            minExtentX,
            minExtentY,
            minExtentZ: 0,
            maxExtentX,
            maxExtentY,
            maxExtentZ: 0)
    {
    }

    /// <summary>
    /// Stores the bounds exactly as given, without checking their order or sign.
    /// </summary>
    public ResourceTextureExtents(
        int minExtentX,
        int minExtentY,
        int minExtentZ,
        int maxExtentX,
        int maxExtentY,
        int maxExtentZ)
    {
        this.minExtentX = minExtentX;
        this.minExtentY = minExtentY;
        this.minExtentZ = minExtentZ;
        this.maxExtentX = maxExtentX;
        this.maxExtentY = maxExtentY;
        this.maxExtentZ = maxExtentZ;
    }

    /// <summary>
    /// Maps dimension 0, 1 and 2 to X, Y and Z. Any other value, including a negative one, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int GetMinExtent(int dimension)
    {
        return dimension switch
        {
            0 => this.minExtentX,
            1 => this.minExtentY,
            2 => this.minExtentZ,
            _ => throw new IndexOutOfRangeException(),
        };
    }

    public int GetMaxExtent(int dimension)
    {
        return dimension switch
        {
            0 => this.maxExtentX,
            1 => this.maxExtentY,
            2 => this.maxExtentZ,
            _ => throw new IndexOutOfRangeException(),
        };
    }

    /// <summary>
    /// For example, dimension 1 with minExtentY 2 and maxExtentY 10 returns 8. An out-of-range
    /// dimension throws from GetMaxExtent, which is evaluated first.
    /// </summary>
    public int GetExtentLength(int dimension)
    {
        return GetMaxExtent(dimension) - GetMinExtent(dimension);
    }
}
