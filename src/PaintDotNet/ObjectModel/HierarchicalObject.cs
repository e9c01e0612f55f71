/*
 * Base for tree nodes whose subclasses supply their parent and children. On construction and on
 * NotifyHierarchyParentChanged it walks the inheriting properties registered for its type and base
 * types and recoerces each one without a local value, so HierarchicalProperty's coerce callback
 * can take the value from an ancestor. Routed events leave through RaiseEvent to EventManager,
 * travel up RoutedEventParent, by default the hierarchy parent, and arrive through ReceiveEvent at
 * OnEvent.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using EventManager = PaintDotNet.UI.EventManager;
using RoutedEventArgs = PaintDotNet.UI.RoutedEventArgs;

namespace PaintDotNet.ObjectModel
{
    internal abstract partial class HierarchicalObject
        : BasicObject
        , IRoutedEventSink
    {
        internal HierarchicalObject()
        {
            CoerceInheritingProperties();
        }

        internal abstract HierarchicalObject? GetHierarchyParent();

        internal abstract IEnumerator<HierarchicalObject> GetHierarchyChildrenEnumerator();

        internal void CoerceInheritingProperties()
        {
            Type targetType = GetType();
            var closure = new CoerceInheritingPropertyClosure(this);
            HierarchicalProperty.EnumerateInheritingProperties(targetType, in closure);
        }

        private void CoerceInheritingProperty(DependencyProperty property)
        {
            var localValue = ReadLocalValue(property);

            // Properties with a local value are skipped, since their value does not come from an
            // ancestor.
            if (ReferenceEquals(localValue, DependencyProperty.UnsetValue))
            {
                CoerceValue(property);
            }
        }

        /// <summary>
        /// Callers invoke this after the parent changes; otherwise inherited values stay as
        /// computed under the old parent.
        /// </summary>
        internal void NotifyHierarchyParentChanged()
        {
            CoerceInheritingProperties();
        }

        protected internal void RaiseEvent(RoutedEventArgs e)
        {
            // VerifyAccess throws when called from a thread other than the one that owns this
            // object.
            VerifyAccess();
            EventManager.Raise(e);
        }

        protected virtual void OnEvent(RoutedEventArgs e)
        {
        }

        internal virtual IRoutedEventSink? GetEventParent()
        {
            return GetHierarchyParent();
        }

        IRoutedEventSink? IRoutedEventSink.RoutedEventParent 
        { 
            get
            {
                return GetEventParent();
            }
        }

        void IRoutedEventSink.ReceiveEvent(RoutedEventArgs e)
        {
            OnEvent(e);
        }
    }
}
