using PaintDotNet.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Tools.Controls;

/// <summary>
/// Represents an agent that's, at the moment (or at some recent moment), editing a <see cref="TransformNode"/>
/// via a <see cref="TransformEditingDevice"/> (mouse, keyboard, etc.).
/// </summary>
internal class TransformEditingAgent
{
    public TransformEditingAgent(string name, TransformEditingDevice device)
    {
        // A null, empty or whitespace-only name is rejected here, so every agent carries a usable
        // name; the device is stored as given with no check.
        this.Name = Validate.IsNotNullOrWhiteSpace(name, nameof(name));
        this.Device = device;
    }

    /// <summary>
    /// Gets the name of the editing agent.
    /// </summary>
    /// <remarks>
    /// By convention, this is the assembly qualified type name of the <see cref="Type"/> of the
    /// tool from which this editing agent originated.
    /// </remarks>
    public string Name { get; private set; }


    /// <summary>
    /// The editing device used.
    /// </summary>
    public TransformEditingDevice Device { get; private set; }
}
