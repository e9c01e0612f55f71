/*
 * Supplies the built-in brushes: it lists one brush ID, taken from the sampled circle brush type,
 * and creates a brush by treating an ID as a type name.
 */
using PaintDotNet.Brushes.Basic;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    internal sealed class BuiltInBrushFactory
        : BrushFactory
    {
        public BuiltInBrushFactory()
        {
        }

        public override IEnumerable<string> GetBrushIDs()
        {
            yield return BuiltInBrush.GetBrushID<SampledCircleBrush>();
        }

        public override PdnBrush CreateBrush(string id)
        {
            // The ID must name a loadable type; an unknown name throws instead of returning null.
            // The type is then created through its parameterless constructor and cast to PdnBrush.
            return (PdnBrush)Activator.CreateInstance(System.Type.GetType(id, throwOnError: true)!)!;
        }
    }
}
