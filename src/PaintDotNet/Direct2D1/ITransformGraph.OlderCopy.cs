/*
 * Builds the node graph inside an effect. Nodes are added and linked with ConnectNode, wired to
 * the effect's inputs with ConnectToEffectInput, and one node is set as the output.
 * SetSingleTransformNode and SetPassthroughGraph replace the whole graph, and Clear removes every
 * node.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("13d29038-c3e6-4034-9081-13b53a417992")]
    public interface ITransformGraph
        : IObjectRef
    {
        int InputCount { get; }

        void SetSingleTransformNode(ITransformNode? node);

        void AddNode(ITransformNode node);

        void RemoveNode(ITransformNode node);

        void SetOutputNode(ITransformNode node);

        void ConnectNode(ITransformNode fromNode, ITransformNode toNode, int toNodeInputIndex);

        void ConnectToEffectInput(int toEffectInputIndex, ITransformNode node, int toNodeInputIndex);

        void Clear();

        void SetPassthroughGraph(int effectInputIndex);
    }
}
