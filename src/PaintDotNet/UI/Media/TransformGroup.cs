/*
 * Composes several Transform objects into one Transform. Every constructor assigns Children,
 * because the property has no registered default and its getter passes the value through NotNull.
 * IsIdentity inspects the children one at a time.
 */
using PaintDotNet.Markup;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media
{
    [ContentProperty(nameof(Children))]
    public sealed partial class TransformGroup
        : Transform
    {
        public TransformGroup()
        {
            Children = new();
        }

        public TransformGroup(IEnumerable<Transform> children)
        {
            Children = new(children);
        }

        public TransformGroup(params ReadOnlySpan<Transform> children)
        {
            Children = new(children);
        }

        protected override Freezable CreateInstanceCore() => new TransformGroup();

        public static readonly DependencyProperty ChildrenProperty =
            DependencyProperty.Register(
                nameof(Children),
                typeof(TransformCollection),
                typeof(TransformGroup));

        public TransformCollection Children
        {
            get => (TransformCollection)GetValue(ChildrenProperty).NotNull();
            set => SetValue(ChildrenProperty, value.NotNull());
        }

        public override bool IsIdentity
        {
            get
            {
                // Null children are ignored and the group is identity only if every non-null child
                // is, so an empty group is identity. For example [TranslateTransform(0, 0), null]
                // gives true, while a TranslateTransform(3, 0) child returns false at that child
                // without checking the rest.
                TransformCollection children = Children;
                if (children is null)
                {
                    return true;
                }

                for (int i = 0, n = children.Count; i < n; i++)
                {
                    Transform child = children[i];
                    if (child is not null && !child.IsIdentity)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
