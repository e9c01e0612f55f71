global using Opts = System.Runtime.CompilerServices.MethodImplOptions; // the short name in the device proxies' [MethodImpl(...)] options
