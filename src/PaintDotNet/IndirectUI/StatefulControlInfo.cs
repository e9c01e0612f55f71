/*
 * A ControlInfo base that can hold an optional state property and keeps it as the first entry of
 * the underlying child list. Through ChildControls and the protected add, insert and remove
 * helpers, subclasses see only the other children, with indexes shifted by one when a state
 * property exists. The helpers reject any child whose property is an IControlInfoStateProperty, so
 * the state entry can only come in through the StateProperty setter.
 */
using PaintDotNet.PropertySystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.IndirectUI
{
    public abstract class StatefulControlInfo<TState, TStateProperty>
        : ControlInfo
        where TState : struct
        where TStateProperty : Property<TState>
    {
        private readonly ChildControlsList childControls;
        private TStateProperty? stateProperty;

        private protected StatefulControlInfo(TStateProperty? stateProperty)
        {
            this.childControls = new ChildControlsList(this);
            this.StateProperty = stateProperty;
        }

        /// <summary>
        /// The state property is set through the setter rather than the field, so a
        /// PropertyControlInfo for it is placed at index 0 of the underlying children.
        /// </summary>
        private protected StatefulControlInfo(StatefulControlInfo<TState, TStateProperty> cloneMe)
            : base(cloneMe)
        {
            this.childControls = new ChildControlsList(this);
            StateProperty = cloneMe.StateProperty;
        }

        /// <summary>
        /// Gets or sets the state property this panel reports changes to.
        /// If there is a state property, then it will always be the first of the underlying child controls.
        /// </summary>
        public TStateProperty? StateProperty
        {
            get
            {
                return this.stateProperty;
            }

            set
            {
                var childControls = GetChildControlsCore();

                // If the first underlying child already wraps a TStateProperty, it is removed
                // before the new one goes in, so repeated sets replace that entry instead of
                // stacking duplicates at the front.
                if (childControls.Count >= 1)
                {
                    if (childControls[0] is PropertyControlInfo pci &&
                        pci.Property is TStateProperty)
                    {
                        childControls.RemoveAt(0);
                    }
                }

                this.stateProperty = value;

                // Setting null leaves no state entry at index 0, and the ChildControls view then
                // stops skipping the first element.
                if (value is not null)
                {
                    var pci = PropertyControlInfo.CreateFor(value);
                    childControls.Insert(0, pci);
                }
            }
        }

        public IReadOnlyList<ControlInfo> ChildControls => childControls;

        /// <summary>
        /// Blocks state properties from the non-state helpers, which would otherwise let a second
        /// state entry sit among ordinary children.
        /// </summary>
        private void ValidateNotStateProperty(ControlInfo controlInfo)
        {
            if (controlInfo is PropertyControlInfo pci && pci.Property is IControlInfoStateProperty)
            {
                throw new ArgumentException("Invalid property type. Cannot be " + pci.Property.GetType().Name + ".");
            }
        }

        protected ControlInfo AddNonStateChildControl(ControlInfo controlInfo)
        {
            ValidateNotStateProperty(controlInfo);
            GetChildControlsCore().Add(controlInfo);
            return controlInfo;
        }

        /// <summary>
        /// Only negative indexes are rejected here; an index past the end is left to the underlying
        /// Insert.
        /// </summary>
        protected ControlInfo InsertNonStateChildControl(int index, ControlInfo controlInfo)
        {
            if (index < 0)
            {
                throw new IndexOutOfRangeException();
            }

            ValidateNotStateProperty(controlInfo);
            // The caller's index counts only non-state children; for example, index 0 with a state
            // property present becomes underlying index 1, after the state entry.
            int actualIndex = this.stateProperty is null ? index : index + 1;

            GetChildControlsCore().Insert(actualIndex, controlInfo);
            return controlInfo;
        }

        protected void RemoveNonStateChildControl(ControlInfo controlInfo)
        {
            ValidateNotStateProperty(controlInfo);
            GetChildControlsCore().Remove(controlInfo);
        }

        /// <summary>
        /// A live read-only view over the owner's underlying children, not a copy; each access
        /// checks StateProperty again, so it follows later changes to the state property.
        /// </summary>
        sealed class ChildControlsList
            : IReadOnlyList<ControlInfo>
        {
            private readonly StatefulControlInfo<TState, TStateProperty> source;

            public ChildControlsList(StatefulControlInfo<TState, TStateProperty> source)
            {
                this.source = source;
            }

            public ControlInfo this[int index]
            {
                get
                {
                    if (index < 0)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    // Only the lower bound is checked here; an index past the end fails in the
                    // underlying list's indexer.
                    int actualIndex = source.StateProperty is null ? index : index + 1;
                    return source.GetChildControlsCore()[actualIndex];
                }
            }

            public int Count
            {
                get
                {
                    if (source.StateProperty is null)
                    {
                        return source.GetChildControlsCore().Count;
                    }
                    else
                    {
                        // With a state property and three underlying children, this reports 2.
                        return source.GetChildControlsCore().Count - 1;
                    }
                }
            }

            public IEnumerator<ControlInfo> GetEnumerator()
            {
                if (source.StateProperty is null)
                {
                    return source.GetChildControlsCore().GetEnumerator();
                }
                else
                {
                    return source.GetChildControlsCore().Skip(1).GetEnumerator();
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
