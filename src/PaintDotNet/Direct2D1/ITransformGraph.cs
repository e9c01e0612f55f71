/*
 * Builds the graph of transform nodes behind an effect: nodes are added, wired to each other and
 * to the effect's inputs by index, and one is made the output. SetSingleTransformNode,
 * SetPassthroughGraph and Clear replace that wiring as a whole.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1TransformGraph"/>.
/// </summary>
[NativeInterface<ID2D1TransformGraph>]
public interface ITransformGraph
    : IObjectRef,
      IInternalImpl
{
    int InputCount { get; }
    
    void SetSingleTransformNode(ITransformNode node);

    void AddNode(ITransformNode node);

    void RemoveNode(ITransformNode node);

    void SetOutputNode(ITransformNode node);

    void ConnectNode(
        ITransformNode fromNode,
        ITransformNode toNode,
        int toNodeInputIndex);

    void ConnectToEffectInput(
        int toEffectInputIndex,
        ITransformNode node,
        int toNodeInputIndex);
    
    void Clear();
    
    void SetPassthroughGraph(int effectInputIndex);
}
