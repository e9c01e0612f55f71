// The object-reference types of PaintDotNet.ComponentModel (IObjectRef, IObjectRefProxy,
// ObjectRefProxyOptions, ObjectRefProxyFactory, ...) are named throughout the wrappers and their
// proxies, some of which import the namespace and some of which do not: it is imported for all.
global using PaintDotNet.ComponentModel;
