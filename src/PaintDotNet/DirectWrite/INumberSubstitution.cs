using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.DirectWrite;

// Members as forwarded by DirectWrite.Proxies.cs.
public interface INumberSubstitution
    : IInternalImpl, IObjectRef
{
}
