using System;
using System.Collections.Generic;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging.Quantization;

/// <summary>
/// Octree colour quantization: every colour goes down an eight-level tree, one bit of blue, green
/// and red per level, and while the tree has more leaves than the palette may hold, the deepest
/// node last given children is folded into a leaf of their summed colour. Each leaf becomes one
/// palette colour, the average of the pixels it gathered. A transparent entry, when asked for,
/// takes one slot and comes last.
/// </summary>
internal sealed class OctreePaletteBuilder
    : IPaletteBuilder
{
    private const int MaxDepth = 8;

    public OctreePaletteBuilder()
    {
    }

    public bool CanGeneratePaletteFromColorHistogram => true;

    public PaletteTable GeneratePalette(IBitmapSource source, int maxColorCount, bool addTransparentColor, ICancellationToken cancelToken)
    {
        using IBitmapSource<ColorBgra32> sourceBgra32 = source.CreateFormatConverter<ColorBgra32>();
        ColorHistogram<ColorBgr24> histogram = ColorHistogram.CreateOpaque(sourceBgra32, cancelToken);
        return GeneratePalette(histogram, maxColorCount, addTransparentColor, cancelToken);
    }

    public PaletteTable GeneratePalette(ColorHistogram<ColorBgr24> histogram, int maxColorCount, bool addTransparentColor, ICancellationToken cancelToken)
    {
        ArgumentNullException.ThrowIfNull(histogram);
        ArgumentOutOfRangeException.ThrowIfLessThan(maxColorCount, addTransparentColor ? 2 : 1, nameof(maxColorCount));
        ArgumentOutOfRangeException.ThrowIfGreaterThan(maxColorCount, PaletteTable.MaxColorCount, nameof(maxColorCount));

        int maxOpaqueColorCount = addTransparentColor ? maxColorCount - 1 : maxColorCount;
        Octree octree = new Octree();

        foreach (KeyValuePair<ColorBgr24, long> entry in histogram.Counts)
        {
            cancelToken?.ThrowIfCancellationRequested();
            octree.Add(entry.Key, entry.Value);

            while (octree.LeafCount > maxOpaqueColorCount)
            {
                octree.ReduceOnce();
            }
        }

        List<ColorBgra32> colors = octree.GetLeafColors();
        if (colors.Count == 0)
        {
            // An empty image still gets a palette: black.
            colors.Add(ColorBgra32.FromBgra(0, 0, 0, 255));
        }

        if (addTransparentColor)
        {
            colors.Add(default);
        }

        return new PaletteTable(colors);
    }

    private sealed class Node
    {
        public long B;
        public long G;
        public long R;
        public long Count;
        public Node?[]? Children;
        public bool IsLeaf;
    }

    private sealed class Octree
    {
        private readonly Node root = new Node();

        // The nodes of each level that have children, in the order they got them.
        private readonly List<Node>[] reducibleNodes = CreateReducibleNodeLists();

        public int LeafCount { get; private set; }

        private static List<Node>[] CreateReducibleNodeLists()
        {
            List<Node>[] lists = new List<Node>[MaxDepth];
            for (int i = 0; i < lists.Length; ++i)
            {
                lists[i] = new List<Node>();
            }

            return lists;
        }

        public void Add(ColorBgr24 color, long count)
        {
            Node node = this.root;

            for (int depth = 0; depth < MaxDepth && !node.IsLeaf; ++depth)
            {
                int shift = 7 - depth;
                int index = (((color.R >> shift) & 1) << 2) | (((color.G >> shift) & 1) << 1) | ((color.B >> shift) & 1);

                if (node.Children is null)
                {
                    node.Children = new Node?[8];
                    this.reducibleNodes[depth].Add(node);
                }

                Node? child = node.Children[index];
                if (child is null)
                {
                    child = new Node { IsLeaf = depth == MaxDepth - 1 };
                    node.Children[index] = child;

                    if (child.IsLeaf)
                    {
                        ++this.LeafCount;
                    }
                }

                node = child;
            }

            if (!node.IsLeaf)
            {
                // Only the root can be reached here without being a leaf, and only if the tree has
                // no depth; kept for safety.
                node.IsLeaf = true;
                ++this.LeafCount;
            }

            node.B += color.B * count;
            node.G += color.G * count;
            node.R += color.R * count;
            node.Count += count;
        }

        /// <summary>
        /// Folds the deepest node last given children into a leaf holding their summed colour.
        /// </summary>
        public void ReduceOnce()
        {
            for (int depth = MaxDepth - 1; depth >= 0; --depth)
            {
                List<Node> nodes = this.reducibleNodes[depth];
                if (nodes.Count == 0)
                {
                    continue;
                }

                Node node = nodes[^1];
                nodes.RemoveAt(nodes.Count - 1);

                int removedLeafCount = 0;
                foreach (Node? child in node.Children!)
                {
                    if (child is null)
                    {
                        continue;
                    }

                    node.B += child.B;
                    node.G += child.G;
                    node.R += child.R;
                    node.Count += child.Count;
                    ++removedLeafCount;
                }

                node.Children = null;
                node.IsLeaf = true;
                this.LeafCount -= removedLeafCount - 1;
                return;
            }

            throw new InvalidOperationException("the tree has nothing left to reduce");
        }

        public List<ColorBgra32> GetLeafColors()
        {
            List<ColorBgra32> colors = new List<ColorBgra32>(this.LeafCount);
            AddLeafColors(this.root, colors);
            return colors;
        }

        private static void AddLeafColors(Node node, List<ColorBgra32> colors)
        {
            if (node.IsLeaf)
            {
                if (node.Count > 0)
                {
                    colors.Add(ColorBgra32.FromBgra(
                        (byte)(node.B / node.Count),
                        (byte)(node.G / node.Count),
                        (byte)(node.R / node.Count),
                        255));
                }

                return;
            }

            if (node.Children is null)
            {
                return;
            }

            foreach (Node? child in node.Children)
            {
                if (child is not null)
                {
                    AddLeafColors(child, colors);
                }
            }
        }
    }
}
