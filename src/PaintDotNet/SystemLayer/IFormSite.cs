/*
 * A component site that also exposes the Form acting as its container.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer
{
    internal interface IFormSite
        : ISite
    {
        Form Container { get; }
    }
}
