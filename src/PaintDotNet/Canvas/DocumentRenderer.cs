using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Canvas;

internal sealed partial class DocumentRenderer
    : BitmapSourceBase<ColorRgba128Float>,
    IDocumentRenderer
{
    private DocumentCanvasLayer? owner;
    private Document? document;

    private ImmutableDictionary<Layer, IDocumentLayerOverlay> layerOverlays;

    // We need a strong reference to our event handler, as the document may not hold a strong
    // reference.
    private readonly EventHandler<DocumentRendererInvalidatedEventArgs> documentRendererInvalidatedHandler;

    private readonly Func<ICompositeBitmapSource<ColorRgba128Float>> createDocumentSourceFn;

    // Having documentSourceLazy be a field lets us avoid having to make GetCachedDocumentSource run
    // 'too often'. It's accessed via Volatile.Read/Write to ensure that reads establish a happens-before.
    private LazyResult<ICompositeBitmapSource<ColorRgba128Float>> cachedDocumentSourceLazy;

    private readonly Func<ICompositeBitmapSource<ColorRgba128Float>> createOverlaysSourceFn;

    // Having overlaysSourcesLazy to be a field lets us avoid having to make GetCachedOverlaysSourceNoAddRef run
    // 'too often'. It's accessed via Volatile.Read/Write to ensure that reads establish a happens-before.
    private LazyResult<ICompositeBitmapSource<ColorRgba128Float>> cachedOverlaysSourceLazy;

    public DocumentRenderer(DocumentCanvasLayer owner)
        : base(owner.Document.NotNull("owner.Document").Size)
    {
        Validate.IsNotNull(owner);
        this.owner = owner;
        this.createDocumentSourceFn = this.CreateDocumentSource;
        this.createOverlaysSourceFn = this.CreateOverlaysSource;

        // This runs before the document field is assigned. That works because it only installs
        // lazy factories, and CreateDocumentSource reads the document when a value is first
        // requested.
        this.InvalidateCachedDocumentSource();

        Document? document = this.owner.Document;
        if (document is null)
        {
            throw new InternalErrorException(new ArgumentNullException("owner.Document"));
        }

        this.document = document;

        Volatile.Write(ref this.layerOverlays, ImmutableDictionary<Layer, IDocumentLayerOverlay>.Empty);

        // The handler reaches the renderer only through a weak reference, so the document's event
        // list does not keep this renderer alive.
        WeakReference<DocumentRenderer> weakThis = new(this);
        EventHandler<DocumentRendererInvalidatedEventArgs>? documentRendererInvalidatedHandler = null;
        documentRendererInvalidatedHandler = (sender, e) =>
        {
            DocumentRenderer? renderer = weakThis.TryGetTarget();
            // A renderer that was collected or disposed, or a document that was disposed, makes
            // the handler remove itself and skip the rebuild.
            if (renderer is null || renderer.IsDisposed || document.IsDisposed)
            {
                // We must unsubscribe as the document may outlive this renderer.
                document.RendererInvalidated -= documentRendererInvalidatedHandler;
                return;
            }

            renderer.OnDocumentRendererInvalidated(e.Reason, e.InvalidatedLayer);
        };
        this.documentRendererInvalidatedHandler = documentRendererInvalidatedHandler;

        this.document.RendererInvalidated += this.documentRendererInvalidatedHandler;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.document is not null)
        {
            // The event is only unhooked on the disposing path.
            this.document.RendererInvalidated -= this.documentRendererInvalidatedHandler;
        }

        this.owner = null;

        this.document = null;

        // The references this renderer took for its overlays are released with it.
        ImmutableDictionary<Layer, IDocumentLayerOverlay>? layerOverlays = Interlocked.Exchange(ref this.layerOverlays, null);
        if (disposing && layerOverlays is not null)
        {
            foreach (IDocumentLayerOverlay? overlay in layerOverlays.Values)
            {
                overlay?.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    private void OnDocumentRendererInvalidated(DocumentRendererInvalidatedReason reason, Layer invalidatedLayer)
    {
        // Every reason and layer is handled the same way: the whole composite is rebuilt on next
        // use.
        this.InvalidateCachedDocumentSource();
    }

    public void SetLayerOverlay(Layer layer, IDocumentLayerOverlay? overlay)
    {
        IDocumentLayerOverlay? overlayRef = overlay.CreateRef();
        ImmutableDictionary<Layer, IDocumentLayerOverlay> oldOverlays;
        do
        {
            oldOverlays = Volatile.Read(in this.layerOverlays);
        } while (Interlocked.CompareExchange(ref this.layerOverlays, oldOverlays.SetItem(layer, overlayRef!), oldOverlays) != oldOverlays);
        // A change to an overlay leaves the cached document composite in place and only rebuilds
        // the overlays on top of it.
        this.InvalidateCachedOverlaysSource();
        if (oldOverlays.TryGetValue(layer, out IDocumentLayerOverlay? oldOverlay) && !ReferenceEquals(oldOverlay, overlayRef))
        {
            oldOverlay?.Dispose();
        }
    }

    public void RemoveLayerOverlay(Layer layer)
    {
        IDocumentLayerOverlay? overlay;
        if (ImmutableInterlocked.TryRemove(ref this.layerOverlays, layer, out overlay))
        {
            this.InvalidateCachedOverlaysSource();
            overlay?.Dispose();
        }
    }

    [MemberNotNull(nameof(cachedDocumentSourceLazy))]
    [MemberNotNull(nameof(cachedOverlaysSourceLazy))]
    private void InvalidateCachedDocumentSource()
    {
        // ExecutionAndPublication runs the factory once even when several threads read at the same
        // moment. A reader that already holds the old lazy keeps getting its old value.
        Volatile.Write(
            ref this.cachedDocumentSourceLazy, 
            LazyResult.New(
                this.createDocumentSourceFn,
                LazyThreadSafetyMode.ExecutionAndPublication));

        // The overlays source is built on top of the document source, so it has to be rebuilt
        // whenever the document source is.
        this.InvalidateCachedOverlaysSource();
    }

    // Returns the document source without adding a reference.
    //
    // The source is lazily created if it does not exist. Subsequent calls will return the same
    // value until the cache is invalidated.
    private ICompositeBitmapSource<ColorRgba128Float> GetCachedDocumentSourceNoAddRef()
    {
        // Local copy on the stack avoiding any threading inconsistencies.
        LazyResult<ICompositeBitmapSource<ColorRgba128Float>> lazy = Volatile.Read(in this.cachedDocumentSourceLazy);
        return lazy.Value;
    }

    private ICompositeBitmapSource<ColorRgba128Float> CreateDocumentSource()
    {
        return this.document!.CreateCompositeSource();
    }

    [MemberNotNull(nameof(cachedOverlaysSourceLazy))]
    private void InvalidateCachedOverlaysSource()
    {
        Volatile.Write(
            ref this.cachedOverlaysSourceLazy,
            LazyResult.New(
                this.createOverlaysSourceFn,
                LazyThreadSafetyMode.ExecutionAndPublication));
    }

    // Returns the overlays source without adding a reference.
    //
    // The source is lazily created if it does not exist. Subsequent calls will return the same
    // value until the cache is invalidated.
    private ICompositeBitmapSource<ColorRgba128Float> GetCachedOverlaysSourceNoAddRef()
    {
        // Local copy on the stack avoiding any threading inconsistencies.
        LazyResult<ICompositeBitmapSource<ColorRgba128Float>> lazy = Volatile.Read(in this.cachedOverlaysSourceLazy);
        return lazy.Value;
    }

    private ICompositeBitmapSource<ColorRgba128Float> CreateOverlaysSource()
    {
        // The overlays are composed over whatever document source is cached at the moment they are
        // created.
        return this.CreateOverlaysSource(this.GetCachedDocumentSourceNoAddRef());
    }

    public IBitmapSource<ColorBgra32> CreateLayerSource(int layerIndex)
    {
        Layer layer = this.document!.Layers[layerIndex];

        // The dictionary is read once so that the lookup works on a single consistent snapshot.
        ImmutableDictionary<Layer, IDocumentLayerOverlay> layerOverlays = Volatile.Read(in this.layerOverlays);
        return this.CreateLayerSource(layerOverlays, layer);
    }

    private IBitmapSource<ColorBgra32> CreateLayerSource(ImmutableDictionary<Layer, IDocumentLayerOverlay> layerOverlays, Layer layer)
    {
        // A layer that has an overlay takes its pixels from that overlay, converted through the
        // document's color profile. The profile is disposed once the transformer has been created.
        if (layerOverlays.TryGetValue(layer, out IDocumentLayerOverlay? overlay))
        {
            using IColorProfile profile = this.document!.GetColorProfile();
            return overlay.CreateColorTransformer<ColorBgra32>(profile);
        }
        else
        {
            return layer.CreateSource();
        }
    }
}
