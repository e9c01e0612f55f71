global using PaintDotNet.ComponentModel; // IObjectRef, IObjectRefProxy, ObjectRefProxyOptions, ...: named throughout the wrappers and their proxies, not all of which import the namespace
