/*
 * Wraps a WPF property path, built either from a single parameter or from a path string with its
 * parameters, and exposes the wrapped path for WPF-facing code.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal sealed class PropertyPath
    {
        private System.Windows.PropertyPath? wpfPropertyPath;

        public PropertyPath(object parameter)
        {
            this.wpfPropertyPath = new System.Windows.PropertyPath(parameter);
        }

        public PropertyPath(string path, params object?[]? pathParameters)
        {
            this.wpfPropertyPath = new System.Windows.PropertyPath(path, pathParameters);
        }

        internal System.Windows.PropertyPath? WpfPropertyPath => this.wpfPropertyPath;
    }
}
