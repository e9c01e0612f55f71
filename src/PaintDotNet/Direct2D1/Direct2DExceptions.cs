/*
 * Defines exceptions for Direct2D errors: an abstract base that records a Direct2D1Error code, and
 * one subclass per code. Each subclass fixes its code and offers four constructors (none, message,
 * inner exception, both) plus a deserialization constructor. Every error-taking path ends in the
 * base's four-argument constructor, which hands the message, the inner exception and the code,
 * cast to int, to InteropException. The code is read back through Direct2DError. Callers can catch
 * Direct2D1Exception to handle all of these types at once, or catch one subclass to handle a
 * single code.
 */
using System;
using System.Runtime.Serialization;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Abstract, so every instance is one of the concrete subclasses. The constructors that take an
    /// error are internal, so a type outside this assembly cannot pass its own code through them.
    /// </summary>
    [Serializable]
    public abstract class Direct2D1Exception
        : InteropException
    {
        /// <summary>
        /// Casts HResult back to Direct2D1Error, and the value read is whatever the base holds in
        /// HResult. An HResult that matches no named Direct2D1Error member still casts without
        /// error and comes back as a bare number.
        /// </summary>
        public Direct2D1Error Direct2DError
        {
            get
            {
                return (Direct2D1Error)this.HResult;
            }
        }

        /// <summary>
        /// The three shorter overloads fill the missing message or inner exception with null and
        /// chain to the four-argument constructor. That constructor is the only place where the
        /// code reaches the base.
        /// </summary>
        internal Direct2D1Exception(Direct2D1Error error)
            : this(error, null, null)
        {
        }

        internal Direct2D1Exception(Direct2D1Error error, string message)
            : this(error, message, null)
        {
        }

        internal Direct2D1Exception(Direct2D1Error error, Exception innerException)
            : this(error, null, innerException)
        {
        }

        /// <summary>
        /// The argument order differs from the base's: the base takes the message and inner
        /// exception first, and the code last as an int.
        /// </summary>
        internal Direct2D1Exception(Direct2D1Error error, string message, Exception innerException)
            : base(message, innerException, (int)error)
        {
        }

        /// <summary>
        /// No code is passed here. What Direct2DError returns after deserialization depends on what
        /// the base restores from info.
        /// </summary>
        protected Direct2D1Exception(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// [Serializable] is repeated on every subclass because the attribute is not inherited: without
    /// it the subclass could not be serialized, even though the base is marked. The four
    /// non-serialization constructors all pass Direct2D1Error.WrongState.
    /// </summary>
    [Serializable]
    public class WrongStateException
        : Direct2D1Exception
    {
        /// <summary>
        /// Passes null for both the message and the inner exception, by way of the base's
        /// one-argument overload.
        /// </summary>
        public WrongStateException()
            : base(Direct2D1Error.WrongState)
        {
        }

        public WrongStateException(string message)
            : base(Direct2D1Error.WrongState, message)
        {
        }

        public WrongStateException(Exception innerException)
            : base(Direct2D1Error.WrongState, innerException)
        {
        }

        public WrongStateException(string message, Exception innerException)
            : base(Direct2D1Error.WrongState, message, innerException)
        {
        }

        protected WrongStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Tied to Direct2D1Error.NotInitialized, and it differs from its siblings only in that code. A
    /// new error kind needs a class of this same shape, with its own code and its own
    /// [Serializable].
    /// </summary>
    [Serializable]
    public class NotInitializedException
        : Direct2D1Exception
    {
        public NotInitializedException()
            : base(Direct2D1Error.NotInitialized)
        {
        }

        public NotInitializedException(string message)
            : base(Direct2D1Error.NotInitialized, message)
        {
        }

        /// <summary>
        /// The inner exception is kept with a null message, so the caught cause travels with the
        /// NotInitialized code.
        /// </summary>
        public NotInitializedException(Exception innerException)
            : base(Direct2D1Error.NotInitialized, innerException)
        {
        }

        public NotInitializedException(string message, Exception innerException)
            : base(Direct2D1Error.NotInitialized, message, innerException)
        {
        }

        protected NotInitializedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Fixes Direct2D1Error.UnsupportedOperation. A handler that catches Direct2D1Exception instead
    /// must read Direct2DError to tell this case apart from the others.
    /// </summary>
    [Serializable]
    public class UnsupportedOperationException
        : Direct2D1Exception
    {
        public UnsupportedOperationException()
            : base(Direct2D1Error.UnsupportedOperation)
        {
        }

        public UnsupportedOperationException(string message)
            : base(Direct2D1Error.UnsupportedOperation, message)
        {
        }

        public UnsupportedOperationException(Exception innerException)
            : base(Direct2D1Error.UnsupportedOperation, innerException)
        {
        }

        public UnsupportedOperationException(string message, Exception innerException)
            : base(Direct2D1Error.UnsupportedOperation, message, innerException)
        {
        }

        /// <summary>
        /// Protected, so only deserialization and derived types reach it. It forwards info and
        /// context unchanged.
        /// </summary>
        protected UnsupportedOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries Direct2D1Error.ScannerFailed through every constructor except the deserialization
    /// one.
    /// </summary>
    [Serializable]
    public class ScannerFailedException
        : Direct2D1Exception
    {
        public ScannerFailedException()
            : base(Direct2D1Error.ScannerFailed)
        {
        }

        public ScannerFailedException(string message)
            : base(Direct2D1Error.ScannerFailed, message)
        {
        }

        public ScannerFailedException(Exception innerException)
            : base(Direct2D1Error.ScannerFailed, innerException)
        {
        }

        /// <summary>
        /// The message, the inner exception and ScannerFailed all reach the base's four-argument
        /// constructor in one step.
        /// </summary>
        public ScannerFailedException(string message, Exception innerException)
            : base(Direct2D1Error.ScannerFailed, message, innerException)
        {
        }

        protected ScannerFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Gives Direct2D1Error.ScreenAccessDenied its own type, so a catch clause can pick it out
    /// without comparing codes.
    /// </summary>
    [Serializable]
    public class ScreenAccessDeniedException
        : Direct2D1Exception
    {
        public ScreenAccessDeniedException()
            : base(Direct2D1Error.ScreenAccessDenied)
        {
        }

        public ScreenAccessDeniedException(string message)
            : base(Direct2D1Error.ScreenAccessDenied, message)
        {
        }

        public ScreenAccessDeniedException(Exception innerException)
            : base(Direct2D1Error.ScreenAccessDenied, innerException)
        {
        }

        public ScreenAccessDeniedException(string message, Exception innerException)
            : base(Direct2D1Error.ScreenAccessDenied, message, innerException)
        {
        }

        protected ScreenAccessDeniedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code DisplayStateInvalid. Not sealed: a derived type can only call these public constructors
    /// or the protected deserialization one, so it keeps this code.
    /// </summary>
    [Serializable]
    public class DisplayStateInvalidException
        : Direct2D1Exception
    {
        public DisplayStateInvalidException()
            : base(Direct2D1Error.DisplayStateInvalid)
        {
        }

        public DisplayStateInvalidException(string message)
            : base(Direct2D1Error.DisplayStateInvalid, message)
        {
        }

        public DisplayStateInvalidException(Exception innerException)
            : base(Direct2D1Error.DisplayStateInvalid, innerException)
        {
        }

        public DisplayStateInvalidException(string message, Exception innerException)
            : base(Direct2D1Error.DisplayStateInvalid, message, innerException)
        {
        }

        protected DisplayStateInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries Direct2D1Error.ZeroVector. Like its siblings it adds no fields, so serializing it
    /// writes nothing beyond what the base writes.
    /// </summary>
    [Serializable]
    public class ZeroVectorException
        : Direct2D1Exception
    {
        public ZeroVectorException()
            : base(Direct2D1Error.ZeroVector)
        {
        }

        public ZeroVectorException(string message)
            : base(Direct2D1Error.ZeroVector, message)
        {
        }

        public ZeroVectorException(Exception innerException)
            : base(Direct2D1Error.ZeroVector, innerException)
        {
        }

        public ZeroVectorException(string message, Exception innerException)
            : base(Direct2D1Error.ZeroVector, message, innerException)
        {
        }

        protected ZeroVectorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code InternalError; this type is distinct from any .NET internal error type, and only the
    /// Direct2D1Error value ties it to Direct2D.
    /// </summary>
    [Serializable]
    public class InternalErrorException
        : Direct2D1Exception
    {
        public InternalErrorException()
            : base(Direct2D1Error.InternalError)
        {
        }

        public InternalErrorException(string message)
            : base(Direct2D1Error.InternalError, message)
        {
        }

        public InternalErrorException(Exception innerException)
            : base(Direct2D1Error.InternalError, innerException)
        {
        }

        public InternalErrorException(string message, Exception innerException)
            : base(Direct2D1Error.InternalError, message, innerException)
        {
        }

        protected InternalErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries DisplayFormatNotSupported. No constructor takes the format in question, so any
    /// detail about it has to go in the message.
    /// </summary>
    [Serializable]
    public class DisplayFormatNotSupportedException
        : Direct2D1Exception
    {
        public DisplayFormatNotSupportedException()
            : base(Direct2D1Error.DisplayFormatNotSupported)
        {
        }

        public DisplayFormatNotSupportedException(string message)
            : base(Direct2D1Error.DisplayFormatNotSupported, message)
        {
        }

        public DisplayFormatNotSupportedException(Exception innerException)
            : base(Direct2D1Error.DisplayFormatNotSupported, innerException)
        {
        }

        /// <summary>
        /// Both optional parts are forwarded with DisplayFormatNotSupported; either may be null.
        /// </summary>
        public DisplayFormatNotSupportedException(string message, Exception innerException)
            : base(Direct2D1Error.DisplayFormatNotSupported, message, innerException)
        {
        }

        protected DisplayFormatNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code InvalidCall. It derives directly from Direct2D1Exception, so it shares no catch clause
    /// with the other subclasses below that one.
    /// </summary>
    [Serializable]
    public class InvalidCallException
        : Direct2D1Exception
    {
        public InvalidCallException()
            : base(Direct2D1Error.InvalidCall)
        {
        }

        public InvalidCallException(string message)
            : base(Direct2D1Error.InvalidCall, message)
        {
        }

        public InvalidCallException(Exception innerException)
            : base(Direct2D1Error.InvalidCall, innerException)
        {
        }

        public InvalidCallException(string message, Exception innerException)
            : base(Direct2D1Error.InvalidCall, message, innerException)
        {
        }

        protected InvalidCallException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries NoHardwareDevice. No device details are stored; only the code, the message and the
    /// inner exception are kept.
    /// </summary>
    [Serializable]
    public class NoHardwareDeviceException
        : Direct2D1Exception
    {
        public NoHardwareDeviceException()
            : base(Direct2D1Error.NoHardwareDevice)
        {
        }

        public NoHardwareDeviceException(string message)
            : base(Direct2D1Error.NoHardwareDevice, message)
        {
        }

        public NoHardwareDeviceException(Exception innerException)
            : base(Direct2D1Error.NoHardwareDevice, innerException)
        {
        }

        public NoHardwareDeviceException(string message, Exception innerException)
            : base(Direct2D1Error.NoHardwareDevice, message, innerException)
        {
        }

        protected NoHardwareDeviceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code RecreateTarget. A handler can catch this type alone and leave the other
    /// Direct2D1Exception kinds to an outer handler.
    /// </summary>
    [Serializable]
    public class RecreateTargetException
        : Direct2D1Exception
    {
        public RecreateTargetException()
            : base(Direct2D1Error.RecreateTarget)
        {
        }

        public RecreateTargetException(string message)
            : base(Direct2D1Error.RecreateTarget, message)
        {
        }

        /// <summary>
        /// Wraps a caught cause under the RecreateTarget code, with a null message.
        /// </summary>
        public RecreateTargetException(Exception innerException)
            : base(Direct2D1Error.RecreateTarget, innerException)
        {
        }

        public RecreateTargetException(string message, Exception innerException)
            : base(Direct2D1Error.RecreateTarget, message, innerException)
        {
        }

        protected RecreateTargetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries TooManyShaderElements. No count is stored, so the numbers involved can only be
    /// reported through the message.
    /// </summary>
    [Serializable]
    public class TooManyShaderElementsException
        : Direct2D1Exception
    {
        public TooManyShaderElementsException()
            : base(Direct2D1Error.TooManyShaderElements)
        {
        }

        public TooManyShaderElementsException(string message)
            : base(Direct2D1Error.TooManyShaderElements, message)
        {
        }

        public TooManyShaderElementsException(Exception innerException)
            : base(Direct2D1Error.TooManyShaderElements, innerException)
        {
        }

        public TooManyShaderElementsException(string message, Exception innerException)
            : base(Direct2D1Error.TooManyShaderElements, message, innerException)
        {
        }

        protected TooManyShaderElementsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code ShaderCompileFailed. Compiler output is not a separate field, so it can travel only in
    /// the message or the inner exception.
    /// </summary>
    [Serializable]
    public class ShaderCompileFailedException
        : Direct2D1Exception
    {
        public ShaderCompileFailedException()
            : base(Direct2D1Error.ShaderCompileFailed)
        {
        }

        public ShaderCompileFailedException(string message)
            : base(Direct2D1Error.ShaderCompileFailed, message)
        {
        }

        public ShaderCompileFailedException(Exception innerException)
            : base(Direct2D1Error.ShaderCompileFailed, innerException)
        {
        }

        public ShaderCompileFailedException(string message, Exception innerException)
            : base(Direct2D1Error.ShaderCompileFailed, message, innerException)
        {
        }

        protected ShaderCompileFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries MaxTextureSizeExceeded. Neither the requested size nor the limit is stored, so
    /// callers wanting them must put them in the message.
    /// </summary>
    [Serializable]
    public class MaxTextureSizeExceededException
        : Direct2D1Exception
    {
        public MaxTextureSizeExceededException()
            : base(Direct2D1Error.MaxTextureSizeExceeded)
        {
        }

        public MaxTextureSizeExceededException(string message)
            : base(Direct2D1Error.MaxTextureSizeExceeded, message)
        {
        }

        public MaxTextureSizeExceededException(Exception innerException)
            : base(Direct2D1Error.MaxTextureSizeExceeded, innerException)
        {
        }

        public MaxTextureSizeExceededException(string message, Exception innerException)
            : base(Direct2D1Error.MaxTextureSizeExceeded, message, innerException)
        {
        }

        protected MaxTextureSizeExceededException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code UnsupportedVersion; the version itself is not recorded.
    /// </summary>
    [Serializable]
    public class UnsupportedVersionException
        : Direct2D1Exception
    {
        public UnsupportedVersionException()
            : base(Direct2D1Error.UnsupportedVersion)
        {
        }

        public UnsupportedVersionException(string message)
            : base(Direct2D1Error.UnsupportedVersion, message)
        {
        }

        public UnsupportedVersionException(Exception innerException)
            : base(Direct2D1Error.UnsupportedVersion, innerException)
        {
        }

        public UnsupportedVersionException(string message, Exception innerException)
            : base(Direct2D1Error.UnsupportedVersion, message, innerException)
        {
        }

        protected UnsupportedVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries BadNumber. The offending value is not kept, so only the message can name it.
    /// </summary>
    [Serializable]
    public class BadNumberException
        : Direct2D1Exception
    {
        public BadNumberException()
            : base(Direct2D1Error.BadNumber)
        {
        }

        public BadNumberException(string message)
            : base(Direct2D1Error.BadNumber, message)
        {
        }

        public BadNumberException(Exception innerException)
            : base(Direct2D1Error.BadNumber, innerException)
        {
        }

        public BadNumberException(string message, Exception innerException)
            : base(Direct2D1Error.BadNumber, message, innerException)
        {
        }

        protected BadNumberException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code WrongFactory. Its constructors have the same shape as every sibling's: parameterless,
    /// message, inner exception, both, and deserialization.
    /// </summary>
    [Serializable]
    public class WrongFactoryException
        : Direct2D1Exception
    {
        public WrongFactoryException()
            : base(Direct2D1Error.WrongFactory)
        {
        }

        public WrongFactoryException(string message)
            : base(Direct2D1Error.WrongFactory, message)
        {
        }

        public WrongFactoryException(Exception innerException)
            : base(Direct2D1Error.WrongFactory, innerException)
        {
        }

        public WrongFactoryException(string message, Exception innerException)
            : base(Direct2D1Error.WrongFactory, message, innerException)
        {
        }

        protected WrongFactoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries LayerAlreadyInUse. Nothing identifies which layer; that belongs in the message if
    /// needed.
    /// </summary>
    [Serializable]
    public class LayerAlreadyInUseException
        : Direct2D1Exception
    {
        public LayerAlreadyInUseException()
            : base(Direct2D1Error.LayerAlreadyInUse)
        {
        }

        public LayerAlreadyInUseException(string message)
            : base(Direct2D1Error.LayerAlreadyInUse, message)
        {
        }

        public LayerAlreadyInUseException(Exception innerException)
            : base(Direct2D1Error.LayerAlreadyInUse, innerException)
        {
        }

        public LayerAlreadyInUseException(string message, Exception innerException)
            : base(Direct2D1Error.LayerAlreadyInUse, message, innerException)
        {
        }

        protected LayerAlreadyInUseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code PopCallDidNotMatchPush. It is separate from PushPopUnbalancedException below: both
    /// derive directly from Direct2D1Exception, so catching one does not catch the other.
    /// </summary>
    [Serializable]
    public class PopCallDidNotMatchPushException
        : Direct2D1Exception
    {
        public PopCallDidNotMatchPushException()
            : base(Direct2D1Error.PopCallDidNotMatchPush)
        {
        }

        public PopCallDidNotMatchPushException(string message)
            : base(Direct2D1Error.PopCallDidNotMatchPush, message)
        {
        }

        public PopCallDidNotMatchPushException(Exception innerException)
            : base(Direct2D1Error.PopCallDidNotMatchPush, innerException)
        {
        }

        public PopCallDidNotMatchPushException(string message, Exception innerException)
            : base(Direct2D1Error.PopCallDidNotMatchPush, message, innerException)
        {
        }

        protected PopCallDidNotMatchPushException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries WrongResourceDomain, the value Direct2DError returns for exceptions built with these
    /// constructors.
    /// </summary>
    [Serializable]
    public class WrongResourceDomainException
        : Direct2D1Exception
    {
        public WrongResourceDomainException()
            : base(Direct2D1Error.WrongResourceDomain)
        {
        }

        public WrongResourceDomainException(string message)
            : base(Direct2D1Error.WrongResourceDomain, message)
        {
        }

        public WrongResourceDomainException(Exception innerException)
            : base(Direct2D1Error.WrongResourceDomain, innerException)
        {
        }

        public WrongResourceDomainException(string message, Exception innerException)
            : base(Direct2D1Error.WrongResourceDomain, message, innerException)
        {
        }

        protected WrongResourceDomainException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code PushPopUnbalanced. To handle this case and PopCallDidNotMatchPush together, catch both
    /// types or catch Direct2D1Exception and test Direct2DError.
    /// </summary>
    [Serializable]
    public class PushPopUnbalancedException
        : Direct2D1Exception
    {
        public PushPopUnbalancedException()
            : base(Direct2D1Error.PushPopUnbalanced)
        {
        }

        public PushPopUnbalancedException(string message)
            : base(Direct2D1Error.PushPopUnbalanced, message)
        {
        }

        public PushPopUnbalancedException(Exception innerException)
            : base(Direct2D1Error.PushPopUnbalanced, innerException)
        {
        }

        public PushPopUnbalancedException(string message, Exception innerException)
            : base(Direct2D1Error.PushPopUnbalanced, message, innerException)
        {
        }

        protected PushPopUnbalancedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries RenderTargetHasLayerOrClipRect; like its siblings, it stores nothing besides this
    /// code, a message and an inner exception.
    /// </summary>
    [Serializable]
    public class RenderTargetHasLayerOrClipRectException
        : Direct2D1Exception
    {
        public RenderTargetHasLayerOrClipRectException()
            : base(Direct2D1Error.RenderTargetHasLayerOrClipRect)
        {
        }

        public RenderTargetHasLayerOrClipRectException(string message)
            : base(Direct2D1Error.RenderTargetHasLayerOrClipRect, message)
        {
        }

        public RenderTargetHasLayerOrClipRectException(Exception innerException)
            : base(Direct2D1Error.RenderTargetHasLayerOrClipRect, innerException)
        {
        }
 
        public RenderTargetHasLayerOrClipRectException(string message, Exception innerException)
            : base(Direct2D1Error.RenderTargetHasLayerOrClipRect, message, innerException)
        {
        }

        protected RenderTargetHasLayerOrClipRectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Code IncompatibleBrushTypes. The brushes involved are not referenced by the exception.
    /// </summary>
    [Serializable]
    public class IncompatibleBrushTypesException
        : Direct2D1Exception
    {
        public IncompatibleBrushTypesException()
            : base(Direct2D1Error.IncompatibleBrushTypes)
        {
        }

        public IncompatibleBrushTypesException(string message)
            : base(Direct2D1Error.IncompatibleBrushTypes, message)
        {
        }

        public IncompatibleBrushTypesException(Exception innerException)
            : base(Direct2D1Error.IncompatibleBrushTypes, innerException)
        {
        }

        public IncompatibleBrushTypesException(string message, Exception innerException)
            : base(Direct2D1Error.IncompatibleBrushTypes, message, innerException)
        {
        }

        protected IncompatibleBrushTypesException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The code recorded is Direct2D1Error.Win32Error itself. No constructor here takes a separate
    /// Win32 error number, so one can only arrive through the message or the inner exception.
    /// </summary>
    [Serializable]
    public class Win32ErrorException
        : Direct2D1Exception
    {
        public Win32ErrorException()
            : base(Direct2D1Error.Win32Error)
        {
        }

        public Win32ErrorException(string message)
            : base(Direct2D1Error.Win32Error, message)
        {
        }

        public Win32ErrorException(Exception innerException)
            : base(Direct2D1Error.Win32Error, innerException)
        {
        }

        /// <summary>
        /// A caught Win32 failure can be passed as innerException, so it stays reachable from this
        /// exception.
        /// </summary>
        public Win32ErrorException(string message, Exception innerException)
            : base(Direct2D1Error.Win32Error, message, innerException)
        {
        }

        protected Win32ErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
