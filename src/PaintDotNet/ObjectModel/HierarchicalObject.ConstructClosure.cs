/*
 * A struct closure capturing a HierarchicalObject that coerces each property it receives on that
 * object; passed by in-reference to the generic EnumerateInheritingProperties, it needs no
 * delegate allocation.
 */
using PaintDotNet.Functional;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract partial class HierarchicalObject
    {
        private readonly struct CoerceInheritingPropertyClosure : IAction<DependencyProperty>
        {
            private readonly HierarchicalObject self;

            public CoerceInheritingPropertyClosure(HierarchicalObject self)
            {
                this.self = self;
            }

            public void Invoke(DependencyProperty property)
            {
                self.CoerceInheritingProperty(property);
            }
        }
    }
}
