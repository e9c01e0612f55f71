/*
 * Creates raw pointer message processors that feed a sink, device-change event sources, and lists
 * of raw pointer devices.
 */
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Input;

internal interface IInputFactory
{
    IRawPointerMessageProcessor CreateRawPointerMessageProcessor(IRawPointerEventSink sink);

    IReadOnlyList<RawPointerDeviceInfo> GetRawPointerDevices();

    /// <summary>
    /// Fills a list the caller supplies instead of returning a new one.
    /// </summary>
    void GetRawPointerDevices(IList<RawPointerDeviceInfo> result);

    IRawPointerDeviceChangeEventSource CreateRawPointerDeviceChangeEventSource();
}
