/*
 * Declares public value-access methods that call the DependencyObject members of the same names
 * through base, so calls made on references of this type bind here.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyObject2 : DependencyObject
    {
        protected DependencyObject2()
            : base()
        {
        }

        public object GetValue(DependencyProperty dp)
        {
            return base.GetValue(dp);
        }

        public object ReadLocalValue(DependencyProperty dp)
        {
            return base.ReadLocalValue(dp);
        }

        /// <summary>
        /// SetCurrentValue changes the effective value without replacing its value source, unlike
        /// SetValue, which sets a local value.
        /// </summary>
        public void SetCurrentValue(DependencyProperty dp, object? value)
        {
            base.SetCurrentValue(dp, value);
        }

        public void SetValue(DependencyProperty dp, object? value)
        {
            base.SetValue(dp, value);
        }

        public void SetValue(DependencyPropertyKey key, object? value)
        {
            base.SetValue(key, value);
        }
    }
}
