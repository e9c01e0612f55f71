using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1
{
    // The forms of the TransformGraphExtensions helpers that callers of other generations use:
    // the AddNode flag under its other names (preferPoolRetention, addRef, disposeWhenDone, cache,
    // takeOwnership, initialize), and ConnectNode/ConnectToEffectInput with the input
    // index named inputIndex or left out (then it is input 0).
    //
    // Every caller of the AddNode forms passes a new effect, keeps the returned node in a field
    // and frees it in Dispose, so the flag is the one of TransformGraphExtensions.AddNode: the node
    // owns the effect and disposes it with itself.
    //
    // The flag and the named input index are taken 'in' so that a call that passes them by
    // position still picks the form of TransformGraphExtensions (a by-value parameter wins over an
    // 'in' one); only a call that names them comes here. Forms whose parameters have the same types
    // but other names cannot stand in one class, hence one class per name.

    internal static class TransformGraphPoolRetentionExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool preferPoolRetention) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: preferPoolRetention);
    }

    internal static class TransformGraphAddRefExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool addRef) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: addRef);
    }

    internal static class TransformGraphDisposeWhenDoneExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool disposeWhenDone) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: disposeWhenDone);
    }

    internal static class TransformGraphCacheExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool cache) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: cache);
    }

    internal static class TransformGraphTakeOwnershipExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool takeOwnership) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: takeOwnership);
    }

    internal static class TransformGraphInitializeExtensions
    {
        public static EffectTransform<TEffect> AddNode<TEffect>(this ITransformGraph graph, TEffect effect, in bool initialize) where TEffect : DeviceEffect =>
            graph.AddNode(effect, takeOwnershipOfEffect: initialize);
    }

    internal static class TransformGraphInputIndexExtensions
    {
// csharpier-ignore-start
        public static void ConnectNode(this ITransformGraph graph, ITransformNode fromNode, ITransformNode toNode, in int inputIndex) =>
            graph.ConnectNode(fromNode, toNode, toNodeInputIndex: inputIndex);

        public static void ConnectNode(this ITransformGraph graph, IEffectTransform fromNode, IEffectTransform toNode, in int inputIndex) =>
            graph.ConnectNode(fromNode.Transform, toNode.Transform, inputIndex);

        public static void ConnectNode(this ITransformGraph graph, ITransformNode fromNode, IEffectTransform toNode, in int inputIndex) =>
            graph.ConnectNode(fromNode, toNode.Transform, inputIndex);

        public static void ConnectNode(this ITransformGraph graph, IEffectTransform fromNode, ITransformNode toNode, in int inputIndex) =>
            graph.ConnectNode(fromNode.Transform, toNode, inputIndex);

        /// <summary>
        /// Without an input index the output of fromNode feeds input 0 of toNode.
        /// </summary>
        public static void ConnectNode(this ITransformGraph graph, ITransformNode fromNode, ITransformNode toNode) =>
            graph.ConnectNode(fromNode, toNode, 0);

        public static void ConnectNode(this ITransformGraph graph, IEffectTransform fromNode, IEffectTransform toNode) =>
            graph.ConnectNode(fromNode.Transform, toNode.Transform, 0);

        public static void ConnectNode(this ITransformGraph graph, ITransformNode fromNode, IEffectTransform toNode) =>
            graph.ConnectNode(fromNode, toNode.Transform, 0);

        public static void ConnectNode(this ITransformGraph graph, IEffectTransform fromNode, ITransformNode toNode) =>
            graph.ConnectNode(fromNode.Transform, toNode, 0);

        public static void ConnectToEffectInput(this ITransformGraph graph, int toEffectInputIndex, ITransformNode node, in int inputIndex) =>
            graph.ConnectToEffectInput(toEffectInputIndex, node, toNodeInputIndex: inputIndex);

        public static void ConnectToEffectInput(this ITransformGraph graph, int toEffectInputIndex, IEffectTransform node, in int inputIndex) =>
            graph.ConnectToEffectInput(toEffectInputIndex, node.Transform, inputIndex);

        /// <summary>
        /// Without a node input index the effect input feeds input 0 of the node.
        /// </summary>
        public static void ConnectToEffectInput(this ITransformGraph graph, int inputIndex, ITransformNode node) =>
            graph.ConnectToEffectInput(inputIndex, node, 0);

        public static void ConnectToEffectInput(this ITransformGraph graph, int inputIndex, IEffectTransform node) =>
            graph.ConnectToEffectInput(inputIndex, node.Transform, 0);
// csharpier-ignore-end
    }
}
