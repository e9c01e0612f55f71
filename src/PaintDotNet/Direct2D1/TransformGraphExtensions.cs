/*
 * Extension overloads that let an ITransformGraph work with IEffectTransform wrappers. Each
 * overload unwraps a node through its Transform property and calls the graph's own method with the
 * same indexes. AddNode<TEffect> wraps a DeviceEffect in a new EffectTransform, adds it and
 * returns it. AppendNode builds a linear chain one node at a time through a ref variable holding
 * the last node.
 */
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1
{
    internal static class TransformGraphExtensions
    {
        // Improve usability by not exposing 'IEffectTransform.Transform' to client code
        // as often as possible.

        public static void SetSingleTransformNode(this ITransformGraph graph, IEffectTransform node)
        {
            graph.SetSingleTransformNode(node.Transform);
        }

// csharpier-ignore-start
        public static void AddNode(this ITransformGraph graph, IEffectTransform node) =>
            graph.AddNode(node.Transform);

        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, bool takeOwnershipOfEffect = true) where TEffect : DeviceEffect
        {
            // takeOwnershipOfEffect defaults to true and is handed to the EffectTransform
            // constructor unchanged; the returned node is what callers later pass to ConnectNode
            // or SetOutputNode.
            var node = new EffectTransform<TEffect>(effect, takeOwnershipOfEffect);
            graph.AddNode(node);
            return node;
        }

        public static void RemoveNode(this ITransformGraph graph, IEffectTransform node) =>
            graph.RemoveNode(node.Transform);

        public static void SetOutputNode(this ITransformGraph graph, IEffectTransform node) =>
            graph.SetOutputNode(node.Transform);

        public static void ConnectNode(
            this ITransformGraph graph,
            IEffectTransform fromNode,
            IEffectTransform toNode,
            int toNodeInputIndex) =>
            graph.ConnectNode(fromNode.Transform, toNode.Transform, toNodeInputIndex);

        /// <summary>
        /// These mixed overloads let either end be a plain ITransformNode, so a raw node and a
        /// wrapper can be connected without unwrapping by hand.
        /// </summary>
        public static void ConnectNode(
            this ITransformGraph graph,
            ITransformNode fromNode,
            IEffectTransform toNode,
            int toNodeInputIndex) =>
            graph.ConnectNode(fromNode, toNode.Transform, toNodeInputIndex);

        public static void ConnectNode(
            this ITransformGraph graph,
            IEffectTransform fromNode,
            ITransformNode toNode, int toNodeInputIndex) =>
            graph.ConnectNode(fromNode.Transform, toNode, toNodeInputIndex);

        public static void ConnectToEffectInput(
            this ITransformGraph graph,
            int toEffectInputIndex,
            IEffectTransform node,
            int toNodeInputIndex) =>
            graph.ConnectToEffectInput(toEffectInputIndex, node.Transform, toNodeInputIndex);
        // csharpier-ignore-end

        /// <summary>
        /// Adds the node at the end of a chain: it takes the output of previous, or the effect's
        /// input 0 while the chain is empty, and becomes previous.
        /// </summary>
        public static void AppendNode(this ITransformGraph graph, ref ITransformNode? previous, ITransformNode node)
        {
            graph.AddNode(node);
            // Example: with previous null, node A is added and fed from effect input 0, and
            // previous becomes A. Node B is then added and fed from A's output on its input 0, and
            // previous becomes B.
            if (previous is null)
            {
                graph.ConnectToEffectInput(0, node, 0);
            }
            else
            {
                graph.ConnectNode(previous, node, 0);
            }

            // Updating previous through ref is what lets the next call connect to this node; this
            // method never sets the graph's output node.
            previous = node;
        }
    }
}
