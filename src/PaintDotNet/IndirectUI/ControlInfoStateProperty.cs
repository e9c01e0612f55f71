/*
 * Base for properties that hold a container control's value-type UI state; it adds no members
 * beyond the IControlInfoStateProperty marker.
 */
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A property holding the UI state of a container control; see IControlInfoStateProperty.
    /// </summary>
    public abstract class ControlInfoStateProperty<TState>
        : Property<TState>,
          IControlInfoStateProperty
        where TState : struct
    {
        /// <summary>
        /// Passes every argument unchanged to the Property&lt;TState&gt; constructor.
        /// </summary>
        protected ControlInfoStateProperty(object name, TState defaultValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, readOnly, vvfResult)
        {
        }

        /// <summary>
        /// Builds from copyMe through the base; the second argument is only handed on to the base
        /// constructor, never read here.
        /// </summary>
        protected ControlInfoStateProperty(ControlInfoStateProperty<TState> copyMe, ControlInfoStateProperty<TState> sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }
    }
}
