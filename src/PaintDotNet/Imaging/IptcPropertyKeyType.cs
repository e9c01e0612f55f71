/*
 * Tells whether an IPTC property key is a string or an unsigned 16-bit number.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Windows;

namespace PaintDotNet.Imaging
{
    internal enum IptcPropertyKeyType
    {
        String,
        UInt16
    }
}
