using PaintDotNet.Diagnostics;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// A thin wrapper that builds a WPF System.Windows.PropertyPath from one parameter, or from a
    /// path string with parameters, and exposes it internally.
    /// </summary>
    internal sealed class PropertyPath
    {
        private System.Windows.PropertyPath wpfPropertyPath;

        public PropertyPath(object parameter)
        {
            this.wpfPropertyPath = new(parameter);
        }

        public PropertyPath(string path, params object[] pathParameters)
        {
            this.wpfPropertyPath = new(path, pathParameters);
        }

        internal System.Windows.PropertyPath WpfPropertyPath => this.wpfPropertyPath;
    }
}
