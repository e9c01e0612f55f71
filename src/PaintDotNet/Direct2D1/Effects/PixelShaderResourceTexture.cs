using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The base of the 1D, 2D and 3D resource textures a pixel shader reads. It is made before any
/// effect context is known, so it keeps its description, its initial data and the updates made
/// since (as copies), and builds the Direct2D resource texture from them in the effect context
/// that binds it. Updates also go at once to the textures already built.
/// </summary>
internal abstract unsafe class PixelShaderResourceTexture
    : RefTrackedObject,
      IPixelShaderResourceTexture
{
    private readonly object sync = new();
    private readonly ResourceTextureProperties properties;
    private readonly Guid? resourceID;
    private byte[]? initialData;
    private ResourceTextureStrides initialDataStrides;
    private readonly List<(ResourceTextureExtents? Extents, byte[] Data, ResourceTextureStrides Strides)> updates = new();
    private readonly List<IResourceTexture> resourceTextures = new();

    private protected PixelShaderResourceTexture(
        int dimensions,
        ResourceTextureProperties properties,
        in Guid? resourceID)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(dimensions, 1);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dimensions, 3);
        this.properties = properties;
        this.resourceID = resourceID;
    }

    private protected PixelShaderResourceTexture(
        int dimensions,
        ResourceTextureProperties properties,
        ExtentPtr<byte> data,
        ResourceTextureStrides dataStrides,
        in Guid? resourceID)
        : this(dimensions, properties, in resourceID)
    {
        this.initialData = data.AsSpan().ToArray();
        this.initialDataStrides = dataStrides;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (this.sync)
            {
                foreach (IResourceTexture resourceTexture in this.resourceTextures)
                {
                    resourceTexture.Dispose();
                }

                this.resourceTextures.Clear();
                this.updates.Clear();
                this.initialData = null;
            }
        }

        base.Dispose(disposing);
    }

    public int Dimensions => checked((int)this.properties.dimensions);

    public BufferPrecision BufferPrecision => this.properties.bufferPrecision;

    public ChannelDepth ChannelDepth => this.properties.channelDepth;

    public TextureFilter Filter => this.properties.filter;

    public Guid? ResourceID => this.resourceID;

    public int GetExtent(int dimension)
    {
        VerifyDimension(dimension);
        return dimension switch
        {
            0 => checked((int)this.properties.extentX),
            1 => checked((int)this.properties.extentY),
            _ => checked((int)this.properties.extentZ)
        };
    }

    public ExtendMode GetExtendMode(int dimension)
    {
        VerifyDimension(dimension);
        return dimension switch
        {
            0 => this.properties.extendModeX,
            1 => this.properties.extendModeY,
            _ => this.properties.extendModeZ
        };
    }

    /// <summary>
    /// Replaces the texels in extents (null: the whole texture) with data, laid out with the
    /// strides given. A whole-texture update replaces the initial data and drops the older updates.
    /// </summary>
    protected void Update(ResourceTextureExtents? extents, ExtentPtr<byte> data, ResourceTextureStrides dataStrides)
    {
        VerifyNotDisposed();
        byte[] copy = data.AsSpan().ToArray();

        lock (this.sync)
        {
            if (extents is null)
            {
                this.initialData = copy;
                this.initialDataStrides = dataStrides;
                this.updates.Clear();
            }
            else
            {
                this.updates.Add((extents, copy, dataStrides));
            }

            foreach (IResourceTexture resourceTexture in this.resourceTextures)
            {
                UpdateResourceTexture(resourceTexture, extents, copy, dataStrides);
            }
        }
    }

    /// <summary>
    /// Builds the Direct2D resource texture in the effect context, with the current contents. The
    /// texture stays owned here (later updates reach it); the caller gets its own reference.
    /// </summary>
    internal IResourceTexture CreateResourceTexture(IDeviceEffectContext effectContext)
    {
        ArgumentNullException.ThrowIfNull(effectContext);
        VerifyNotDisposed();

        lock (this.sync)
        {
            IResourceTexture resourceTexture;
            fixed (byte* pData = this.initialData)
            {
                ExtentPtr<byte> data = this.initialData is null
                    ? default
                    : new ExtentPtr<byte>(pData, this.initialData.Length);
                resourceTexture = effectContext.CreateResourceTexture(
                    in this.resourceID,
                    in this.properties,
                    data,
                    this.initialData is null ? null : this.initialDataStrides);
            }

            foreach ((ResourceTextureExtents? extents, byte[] updateData, ResourceTextureStrides strides) in this.updates)
            {
                UpdateResourceTexture(resourceTexture, extents, updateData, strides);
            }

            this.resourceTextures.Add(resourceTexture);
            return resourceTexture.CreateRef();
        }
    }

    private void UpdateResourceTexture(IResourceTexture resourceTexture, ResourceTextureExtents? extents, byte[] data, ResourceTextureStrides dataStrides)
    {
        fixed (byte* pData = data)
        {
            resourceTexture.Update(this.Dimensions, in extents, new ExtentPtr<byte>(pData, data.Length), dataStrides);
        }
    }

    private void VerifyDimension(int dimension)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(dimension);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(dimension, this.Dimensions);
    }
}
