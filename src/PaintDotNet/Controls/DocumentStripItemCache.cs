/*
 * Mirrors the DocumentStrip's document workspaces in strip order by handling its add, remove and
 * move events. Two lookups are kept beside the ordered list: each workspace's image strip item,
 * and each workspace's current Document. The Document lookup is kept current through each cached
 * workspace's DocumentChanging and DocumentChanged events, which are subscribed when the workspace
 * is added and unsubscribed when it is removed. Enumeration walks a snapshot of the list rather
 * than the live list.
 */
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Controls;

internal sealed class DocumentStripItemCache
    : IReadOnlyList<DocumentWorkspace>
{
    private readonly DocumentStrip documentStrip;
    /// <summary>
    /// Position i must match the strip's item i, because add, remove and move events address this
    /// list by the strip's indices.
    /// </summary>
    private readonly SnapshottableList<DocumentWorkspace> docWorkspaces = [];
    private readonly Dictionary<DocumentWorkspace, ImageStrip.ImageItem> docWorkspaceToItemMap = [];
    /// <summary>
    /// Holds only workspaces whose Document is non-null.
    /// </summary>
    private readonly Dictionary<Document, DocumentWorkspace> documentToDocWorkspaceMap = [];

    public DocumentStripItemCache(DocumentStrip documentStrip)
    {
        this.documentStrip = documentStrip;
        this.documentStrip.DocumentWorkspaceAdded += OnDocumentWorkspaceAdded;
        this.documentStrip.DocumentWorkspaceRemoved += OnDocumentWorkspaceRemoved;
        this.documentStrip.ImageItemMoved += OnImageItemMoved;
    }

    public int Count => this.docWorkspaces.Count;

    public DocumentWorkspace this[int index] => this.docWorkspaces[index];

    public int IndexOf(DocumentWorkspace docWorkspace)
    {
        if (!this.docWorkspaceToItemMap.TryGetValue(docWorkspace, out ImageStrip.ImageItem? item))
        {
            return -1;
        }
        else
        {
            // The position comes from the strip, not from a search of the list.
            return this.documentStrip.ImageItemToItemIndex(item);
        }
    }

    public bool Contains(DocumentWorkspace docWorkspace)
    {
        return this.docWorkspaceToItemMap.ContainsKey(docWorkspace);
    }

    public bool TryGetDocumentWorkspace(Document document, [NotNullWhen(true)] out DocumentWorkspace? docWorkspace)
    {
        return this.documentToDocWorkspaceMap.TryGetValue(document, out docWorkspace);
    }

    public bool TryGetImageStripItem(DocumentWorkspace docWorkspace, [NotNullWhen(true)] out ImageStrip.ImageItem? item)
    {
        return this.docWorkspaceToItemMap.TryGetValue(docWorkspace, out item);
    }

    public ImageStrip.ImageItem GetImageStripItem(DocumentWorkspace docWorkspace)
    {
        // Throws KeyNotFoundException for a workspace that is not cached.
        return this.docWorkspaceToItemMap[docWorkspace];
    }

    public IReadOnlyList<DocumentWorkspace> GetSnapshot()
    {
        return this.docWorkspaces.GetSnapshot();
    }

    public IEnumerator<DocumentWorkspace> GetEnumerator()
    {
        IReadOnlyList<DocumentWorkspace> snapshot = this.docWorkspaces.GetSnapshot();
        return snapshot.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private void OnDocumentWorkspaceDocumentChanging(object? sender, ValueChangedEventArgs<Document?> e)
    {
        // Drops the old document before the new one is set; OnDocumentWorkspaceDocumentChanged
        // then maps the new one.
        if (e.OldValue is not null)
        {
            _ = this.documentToDocWorkspaceMap.Remove(e.OldValue);
        }
    }

    private void OnDocumentWorkspaceDocumentChanged(object? sender, EventArgs e)
    {
        DocumentWorkspace docWorkspace = (DocumentWorkspace)sender.NotNull(nameof(sender));
        Document? document = docWorkspace.Document;

        if (document is not null)
        {
            // The indexer overwrites, so a document already mapped to another workspace is
            // reassigned without an exception.
            this.documentToDocWorkspaceMap[document] = docWorkspace;
        }
    }

    private void OnDocumentWorkspaceAdded(object? sender, ValueEventArgs<(DocumentWorkspace docWorkspace, ImageStrip.ImageItem item, int index)> e)
    {
        AddInternal(e.Value.docWorkspace, e.Value.item);
        // AddInternal appends at the end, so the entry is moved to the strip's index. Example:
        // with [A, B] and C added at index 0, the list goes [A, B, C], then [A, B], then [C, A,
        // B].
        this.docWorkspaces.RemoveAt(this.docWorkspaces.Count - 1);
        this.docWorkspaces.Insert(e.Value.index, e.Value.docWorkspace);
    }

    private void OnDocumentWorkspaceRemoved(object? sender, ValueEventArgs<(DocumentWorkspace docWorkspace, ImageStrip.ImageItem item, int index)> e)
    {
        RemoveInternal(e.Value.docWorkspace, e.Value.index);
    }

    private void OnImageItemMoved(object? sender, ImageStripImageItemMovedEventArgs e)
    {
        // Removal comes first, so newIndex is a position in the shortened list. Example: with [A,
        // B, C], moving 0 to 2 gives [B, C], then [B, C, A].
        void Move(int oldIndex, int newIndex)
        {
            DocumentWorkspace docWorkspace = this.docWorkspaces[oldIndex];
            this.docWorkspaces.RemoveAt(oldIndex);
            this.docWorkspaces.Insert(newIndex, docWorkspace);
        }

        Move(e.OldIndex, e.NewIndex);
    }

    private void AddInternal(DocumentWorkspace docWorkspace, ImageStrip.ImageItem item)
    {
        this.docWorkspaces.Add(docWorkspace);
        // Dictionary.Add throws ArgumentException if the workspace is already cached.
        this.docWorkspaceToItemMap.Add(docWorkspace, item);

        docWorkspace.DocumentChanging += OnDocumentWorkspaceDocumentChanging;
        docWorkspace.DocumentChanged += OnDocumentWorkspaceDocumentChanged;

        if (docWorkspace.Document is not null)
        {
            this.documentToDocWorkspaceMap[docWorkspace.Document] = docWorkspace;
        }
    }

    private void RemoveInternal(DocumentWorkspace docWorkspace, int index)
    {
        if (!this.docWorkspaceToItemMap.ContainsKey(docWorkspace))
        {
            _ = docWorkspace.FilePath;
        }

        // Unsubscribing stops a removed workspace from writing into documentToDocWorkspaceMap
        // later.
        docWorkspace.DocumentChanging -= OnDocumentWorkspaceDocumentChanging;
        docWorkspace.DocumentChanged -= OnDocumentWorkspaceDocumentChanged;

        if (docWorkspace.Document is not null)
        {
            _ = this.documentToDocWorkspaceMap.Remove(docWorkspace.Document);
        }

        // This removes by the event's index, which relies on the list order matching the strip.
        this.docWorkspaces.RemoveAt(index);
        _ = this.docWorkspaceToItemMap.Remove(docWorkspace);
    }
}
