/*
 * Defines the exception family for expected Animation errors: an abstract base that carries an
 * AnimationError code, and one concrete subclass per code. Each subclass constructor fixes its own
 * AnimationError and forwards to one of the base's four overloads. Three of those fill in the
 * missing message or inner exception with null and chain into the full overload, which converts
 * the code to int and passes it to InteropException with the message and inner exception. The
 * AnimationError property turns HResult back into the enum, so a handler can catch
 * AnimationException and branch on the code instead of on the concrete type.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Animation;

/// <summary>
/// Represents an anticipated error in the Animation system.
/// </summary>
[Serializable]
internal abstract class AnimationException
    : InteropException
{
    /// <summary>
    /// Reads the code back from Exception.HResult rather than from a field of its own, so nothing
    /// else must be kept in step with it. The unchecked cast reinterprets the int bits as the enum
    /// and cannot throw OverflowException even in a build with overflow checking on. It mirrors the
    /// unchecked (int) conversion in the full constructor, so the two casts form a round trip.
    /// </summary>
    public AnimationError AnimationError => unchecked((AnimationError)HResult);

    /// <summary>
    /// The constructors are internal and the class is abstract, so only types in this assembly or
    /// its friend assemblies can derive, and every concrete type must pick a code. This overload
    /// forwards with both message and inner exception null.
    /// </summary>
    internal AnimationException(AnimationError error)
        : this(error, null, null)
    {
    }

    /// <summary>
    /// Forwards with a null inner exception; a null message is allowed and is passed on unchanged.
    /// </summary>
    internal AnimationException(AnimationError error, string? message)
        : this(error, message, null)
    {
    }

    /// <summary>
    /// Wraps another exception without a custom message; the null message travels on to the full
    /// overload.
    /// </summary>
    internal AnimationException(AnimationError error, Exception? innerException)
        : this(error, null, innerException)
    {
    }

    /// <summary>
    /// Every other overload funnels into this one, so it is the only place the code reaches the
    /// base. The unchecked conversion keeps it from throwing under a checked build. The code goes
    /// in as the third base argument, after message and inner exception.
    /// </summary>
    internal AnimationException(AnimationError error, string? message, Exception? innerException)
        : base(message, innerException, unchecked((int)error))
    {
    }

    /// <summary>
    /// Rebuilds an instance during deserialization and adds no state of its own. The AnimationError
    /// of a deserialized instance is therefore whatever HResult the base restores.
    /// </summary>
    protected AnimationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a CreateFailed error.
/// </summary>
[Serializable]
internal class CreateFailedException
    : AnimationException
{
    /// <summary>
    /// The four public constructors of this class all pass CreateFailed, so an instance created
    /// through them reports that code from AnimationError.
    /// </summary>
    public CreateFailedException()
        : base(AnimationError.CreateFailed)
    {
    }

    public CreateFailedException(string message)
        : base(AnimationError.CreateFailed, message)
    {
    }

    public CreateFailedException(Exception innerException)
        : base(AnimationError.CreateFailed, innerException)
    {
    }

    public CreateFailedException(string message, Exception innerException)
        : base(AnimationError.CreateFailed, message, innerException)
    {
    }

    /// <summary>
    /// The deserialization path skips the AnimationError overloads, so here the code comes from the
    /// stored data rather than from a fixed value.
    /// </summary>
    protected CreateFailedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a ShutdownCalled error.
/// </summary>
[Serializable]
internal class ShutdownCalledException
    : AnimationException
{
    /// <summary>
    /// Thrown with no arguments, the only detail a handler gets is the type and the ShutdownCalled
    /// code, because message and inner exception are both null.
    /// </summary>
    public ShutdownCalledException()
        : base(AnimationError.ShutdownCalled)
    {
    }

    public ShutdownCalledException(string message)
        : base(AnimationError.ShutdownCalled, message)
    {
    }

    public ShutdownCalledException(Exception innerException)
        : base(AnimationError.ShutdownCalled, innerException)
    {
    }

    /// <summary>
    /// Keeps both a caller message and the underlying exception. The arguments go straight to the
    /// base's full overload, not through the shorter ones.
    /// </summary>
    public ShutdownCalledException(string message, Exception innerException)
        : base(AnimationError.ShutdownCalled, message, innerException)
    {
    }

    protected ShutdownCalledException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a IllegalReentrancy error.
/// </summary>
[Serializable]
internal class IllegalReentrancyException
    : AnimationException
{
    /// <summary>
    /// For any instance built by the public constructors here, a handler catching
    /// AnimationException sees IllegalReentrancy from the AnimationError property.
    /// </summary>
    public IllegalReentrancyException()
        : base(AnimationError.IllegalReentrancy)
    {
    }

    public IllegalReentrancyException(string message)
        : base(AnimationError.IllegalReentrancy, message)
    {
    }

    /// <summary>
    /// The parameter is declared non-nullable although the base accepts null. Passing null only
    /// raises a nullable warning and still reaches the base.
    /// </summary>
    public IllegalReentrancyException(Exception innerException)
        : base(AnimationError.IllegalReentrancy, innerException)
    {
    }

    public IllegalReentrancyException(string message, Exception innerException)
        : base(AnimationError.IllegalReentrancy, message, innerException)
    {
    }

    protected IllegalReentrancyException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a ObjectSealed error.
/// </summary>
[Serializable]
internal class ObjectSealedException
    : AnimationException
{
    /// <summary>
    /// Fixes the code at ObjectSealed, so callers catching the base type can still tell this case
    /// apart by comparing AnimationError.
    /// </summary>
    public ObjectSealedException()
        : base(AnimationError.ObjectSealed)
    {
    }

    public ObjectSealedException(string message)
        : base(AnimationError.ObjectSealed, message)
    {
    }

    public ObjectSealedException(Exception innerException)
        : base(AnimationError.ObjectSealed, innerException)
    {
    }

    /// <summary>
    /// Combines a message and a cause under the ObjectSealed code. The cause is kept as the inner
    /// exception, not folded into the message.
    /// </summary>
    public ObjectSealedException(string message, Exception innerException)
        : base(AnimationError.ObjectSealed, message, innerException)
    {
    }

    protected ObjectSealedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a ValueNotSet error.
/// </summary>
[Serializable]
internal class ValueNotSetException
    : AnimationException
{
    /// <summary>
    /// The class is not sealed, so a further subclass in the assembly could chain to these public
    /// constructors and inherit the ValueNotSet code.
    /// </summary>
    public ValueNotSetException()
        : base(AnimationError.ValueNotSet)
    {
    }

    public ValueNotSetException(string message)
        : base(AnimationError.ValueNotSet, message)
    {
    }

    public ValueNotSetException(Exception innerException)
        : base(AnimationError.ValueNotSet, innerException)
    {
    }

    public ValueNotSetException(string message, Exception innerException)
        : base(AnimationError.ValueNotSet, message, innerException)
    {
    }

    protected ValueNotSetException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a ValueNotDetermined error.
/// </summary>
[Serializable]
internal class ValueNotDeterminedException
    : AnimationException
{
    /// <summary>
    /// Supplies ValueNotDetermined to the base, where it becomes the HResult that the
    /// AnimationError property later reads.
    /// </summary>
    public ValueNotDeterminedException()
        : base(AnimationError.ValueNotDetermined)
    {
    }

    public ValueNotDeterminedException(string message)
        : base(AnimationError.ValueNotDetermined, message)
    {
    }

    public ValueNotDeterminedException(Exception innerException)
        : base(AnimationError.ValueNotDetermined, innerException)
    {
    }

    public ValueNotDeterminedException(string message, Exception innerException)
        : base(AnimationError.ValueNotDetermined, message, innerException)
    {
    }

    /// <summary>
    /// Like every serialization constructor in this family, it only forwards info and context, so
    /// nothing about the ValueNotDetermined code is written or checked here.
    /// </summary>
    protected ValueNotDeterminedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a InvalidOutput error.
/// </summary>
[Serializable]
internal class InvalidOutputException
    : AnimationException
{
    /// <summary>
    /// Every InvalidOutput instance made through these public constructors carries the same code,
    /// whichever overload is used.
    /// </summary>
    public InvalidOutputException()
        : base(AnimationError.InvalidOutput)
    {
    }

    public InvalidOutputException(string message)
        : base(AnimationError.InvalidOutput, message)
    {
    }

    public InvalidOutputException(Exception innerException)
        : base(AnimationError.InvalidOutput, innerException)
    {
    }

    public InvalidOutputException(string message, Exception innerException)
        : base(AnimationError.InvalidOutput, message, innerException)
    {
    }

    protected InvalidOutputException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a BooleanExpected error.
/// </summary>
[Serializable]
internal class BooleanExpectedException
    : AnimationException
{
    /// <summary>
    /// Passes BooleanExpected. The parameterless form relies on the base's two-null chain described
    /// above.
    /// </summary>
    public BooleanExpectedException()
        : base(AnimationError.BooleanExpected)
    {
    }

    public BooleanExpectedException(string message)
        : base(AnimationError.BooleanExpected, message)
    {
    }

    public BooleanExpectedException(Exception innerException)
        : base(AnimationError.BooleanExpected, innerException)
    {
    }

    public BooleanExpectedException(string message, Exception innerException)
        : base(AnimationError.BooleanExpected, message, innerException)
    {
    }

    protected BooleanExpectedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a DifferentOwner error.
/// </summary>
[Serializable]
internal class DifferentOwnerException
    : AnimationException
{
    /// <summary>
    /// Marks the DifferentOwner case. Its message and inner-exception overloads mirror the base
    /// overloads one to one.
    /// </summary>
    public DifferentOwnerException()
        : base(AnimationError.DifferentOwner)
    {
    }

    public DifferentOwnerException(string message)
        : base(AnimationError.DifferentOwner, message)
    {
    }

    public DifferentOwnerException(Exception innerException)
        : base(AnimationError.DifferentOwner, innerException)
    {
    }

    public DifferentOwnerException(string message, Exception innerException)
        : base(AnimationError.DifferentOwner, message, innerException)
    {
    }

    protected DifferentOwnerException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a AmbiguousMatch error.
/// </summary>
[Serializable]
internal class AmbiguousMatchException
    : AnimationException
{
    /// <summary>
    /// This type shares its simple name with System.Reflection.AmbiguousMatchException. Code that
    /// imports both namespaces must qualify the name to reach this one.
    /// </summary>
    public AmbiguousMatchException()
        : base(AnimationError.AmbiguousMatch)
    {
    }

    public AmbiguousMatchException(string message)
        : base(AnimationError.AmbiguousMatch, message)
    {
    }

    public AmbiguousMatchException(Exception innerException)
        : base(AnimationError.AmbiguousMatch, innerException)
    {
    }

    public AmbiguousMatchException(string message, Exception innerException)
        : base(AnimationError.AmbiguousMatch, message, innerException)
    {
    }

    protected AmbiguousMatchException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a FloatingPointOverflow error.
/// </summary>
[Serializable]
internal class FloatingPointOverflowException
    : AnimationException
{
    /// <summary>
    /// Reports FloatingPointOverflow as an AnimationError code. It is not a
    /// System.OverflowException and will not be caught by a handler for that type.
    /// </summary>
    public FloatingPointOverflowException()
        : base(AnimationError.FloatingPointOverflow)
    {
    }

    public FloatingPointOverflowException(string message)
        : base(AnimationError.FloatingPointOverflow, message)
    {
    }

    /// <summary>
    /// Wraps a causing exception under the FloatingPointOverflow code, with a null message passed
    /// through to the base.
    /// </summary>
    public FloatingPointOverflowException(Exception innerException)
        : base(AnimationError.FloatingPointOverflow, innerException)
    {
    }

    public FloatingPointOverflowException(string message, Exception innerException)
        : base(AnimationError.FloatingPointOverflow, message, innerException)
    {
    }

    protected FloatingPointOverflowException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a WrongThread error.
/// </summary>
[Serializable]
internal class WrongThreadException
    : AnimationException
{
    /// <summary>
    /// Carries the WrongThread code. Like the rest of the family, it holds no thread information of
    /// its own beyond the message and inner exception.
    /// </summary>
    public WrongThreadException()
        : base(AnimationError.WrongThread)
    {
    }

    public WrongThreadException(string message)
        : base(AnimationError.WrongThread, message)
    {
    }

    public WrongThreadException(Exception innerException)
        : base(AnimationError.WrongThread, innerException)
    {
    }

    public WrongThreadException(string message, Exception innerException)
        : base(AnimationError.WrongThread, message, innerException)
    {
    }

    protected WrongThreadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a StoryboardActive error.
/// </summary>
[Serializable]
internal class StoryboardActiveException
    : AnimationException
{
    /// <summary>
    /// Selects StoryboardActive. Only the type and the code distinguish it from
    /// StoryboardNotPlayingException below, since both share the same base behaviour.
    /// </summary>
    public StoryboardActiveException()
        : base(AnimationError.StoryboardActive)
    {
    }

    public StoryboardActiveException(string message)
        : base(AnimationError.StoryboardActive, message)
    {
    }

    public StoryboardActiveException(Exception innerException)
        : base(AnimationError.StoryboardActive, innerException)
    {
    }

    public StoryboardActiveException(string message, Exception innerException)
        : base(AnimationError.StoryboardActive, message, innerException)
    {
    }

    protected StoryboardActiveException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a StoryboardNotPlaying error.
/// </summary>
[Serializable]
internal class StoryboardNotPlayingException
    : AnimationException
{
    /// <summary>
    /// Selects StoryboardNotPlaying, through the same four public overloads as its siblings.
    /// </summary>
    public StoryboardNotPlayingException()
        : base(AnimationError.StoryboardNotPlaying)
    {
    }

    public StoryboardNotPlayingException(string message)
        : base(AnimationError.StoryboardNotPlaying, message)
    {
    }

    public StoryboardNotPlayingException(Exception innerException)
        : base(AnimationError.StoryboardNotPlaying, innerException)
    {
    }

    public StoryboardNotPlayingException(string message, Exception innerException)
        : base(AnimationError.StoryboardNotPlaying, message, innerException)
    {
    }

    protected StoryboardNotPlayingException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a StartKeyFrameAfterEnd error.
/// </summary>
[Serializable]
internal class StartKeyFrameAfterEndException
    : AnimationException
{
    /// <summary>
    /// Reports StartKeyFrameAfterEnd. Any detail about which key frames were involved has to go in
    /// the message, because the class has no fields.
    /// </summary>
    public StartKeyFrameAfterEndException()
        : base(AnimationError.StartKeyFrameAfterEnd)
    {
    }

    public StartKeyFrameAfterEndException(string message)
        : base(AnimationError.StartKeyFrameAfterEnd, message)
    {
    }

    public StartKeyFrameAfterEndException(Exception innerException)
        : base(AnimationError.StartKeyFrameAfterEnd, innerException)
    {
    }

    public StartKeyFrameAfterEndException(string message, Exception innerException)
        : base(AnimationError.StartKeyFrameAfterEnd, message, innerException)
    {
    }

    protected StartKeyFrameAfterEndException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a EndKeyFrameNotDetermined error.
/// </summary>
[Serializable]
internal class EndKeyFrameNotDeterminedException
    : AnimationException
{
    /// <summary>
    /// Carries EndKeyFrameNotDetermined. With no arguments, the code is the only information
    /// attached.
    /// </summary>
    public EndKeyFrameNotDeterminedException()
        : base(AnimationError.EndKeyFrameNotDetermined)
    {
    }

    public EndKeyFrameNotDeterminedException(string message)
        : base(AnimationError.EndKeyFrameNotDetermined, message)
    {
    }

    public EndKeyFrameNotDeterminedException(Exception innerException)
        : base(AnimationError.EndKeyFrameNotDetermined, innerException)
    {
    }

    public EndKeyFrameNotDeterminedException(string message, Exception innerException)
        : base(AnimationError.EndKeyFrameNotDetermined, message, innerException)
    {
    }

    protected EndKeyFrameNotDeterminedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a LoopsOverlap error.
/// </summary>
[Serializable]
internal class LoopsOverlapException
    : AnimationException
{
    /// <summary>
    /// Fixes the code at LoopsOverlap for every instance created through these public constructors.
    /// </summary>
    public LoopsOverlapException()
        : base(AnimationError.LoopsOverlap)
    {
    }

    public LoopsOverlapException(string message)
        : base(AnimationError.LoopsOverlap, message)
    {
    }

    public LoopsOverlapException(Exception innerException)
        : base(AnimationError.LoopsOverlap, innerException)
    {
    }

    public LoopsOverlapException(string message, Exception innerException)
        : base(AnimationError.LoopsOverlap, message, innerException)
    {
    }

    protected LoopsOverlapException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a TransitionAlreadyUsed error.
/// </summary>
[Serializable]
internal class TransitionAlreadyUsedException
    : AnimationException
{
    /// <summary>
    /// Reports TransitionAlreadyUsed. The exception does not hold a reference to the transition
    /// itself, only the code, message and optional cause.
    /// </summary>
    public TransitionAlreadyUsedException()
        : base(AnimationError.TransitionAlreadyUsed)
    {
    }

    public TransitionAlreadyUsedException(string message)
        : base(AnimationError.TransitionAlreadyUsed, message)
    {
    }

    public TransitionAlreadyUsedException(Exception innerException)
        : base(AnimationError.TransitionAlreadyUsed, innerException)
    {
    }

    public TransitionAlreadyUsedException(string message, Exception innerException)
        : base(AnimationError.TransitionAlreadyUsed, message, innerException)
    {
    }

    protected TransitionAlreadyUsedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a TransitionNotInStoryboard error.
/// </summary>
[Serializable]
internal class TransitionNotInStoryboardException
    : AnimationException
{
    /// <summary>
    /// Passes TransitionNotInStoryboard to the base, through the single-argument overload and its
    /// two-null chain.
    /// </summary>
    public TransitionNotInStoryboardException()
        : base(AnimationError.TransitionNotInStoryboard)
    {
    }

    public TransitionNotInStoryboardException(string message)
        : base(AnimationError.TransitionNotInStoryboard, message)
    {
    }

    public TransitionNotInStoryboardException(Exception innerException)
        : base(AnimationError.TransitionNotInStoryboard, innerException)
    {
    }

    public TransitionNotInStoryboardException(string message, Exception innerException)
        : base(AnimationError.TransitionNotInStoryboard, message, innerException)
    {
    }

    protected TransitionNotInStoryboardException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a TransitionEclipsed error.
/// </summary>
[Serializable]
internal class TransitionEclipsedException
    : AnimationException
{
    /// <summary>
    /// Fixes TransitionEclipsed as the code. A handler that needs to react to this case can test
    /// the AnimationError value or the type.
    /// </summary>
    public TransitionEclipsedException()
        : base(AnimationError.TransitionEclipsed)
    {
    }

    public TransitionEclipsedException(string message)
        : base(AnimationError.TransitionEclipsed, message)
    {
    }

    public TransitionEclipsedException(Exception innerException)
        : base(AnimationError.TransitionEclipsed, innerException)
    {
    }

    public TransitionEclipsedException(string message, Exception innerException)
        : base(AnimationError.TransitionEclipsed, message, innerException)
    {
    }

    protected TransitionEclipsedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a TimeBeforeLastUpdate error.
/// </summary>
[Serializable]
internal class TimeBeforeLastUpdateException
    : AnimationException
{
    /// <summary>
    /// Carries TimeBeforeLastUpdate. No time values are stored, so a caller that needs them must
    /// put them in the message.
    /// </summary>
    public TimeBeforeLastUpdateException()
        : base(AnimationError.TimeBeforeLastUpdate)
    {
    }

    public TimeBeforeLastUpdateException(string message)
        : base(AnimationError.TimeBeforeLastUpdate, message)
    {
    }

    public TimeBeforeLastUpdateException(Exception innerException)
        : base(AnimationError.TimeBeforeLastUpdate, innerException)
    {
    }

    public TimeBeforeLastUpdateException(string message, Exception innerException)
        : base(AnimationError.TimeBeforeLastUpdate, message, innerException)
    {
    }

    protected TimeBeforeLastUpdateException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Represents a TimerClientAlreadyConnected error.
/// </summary>
[Serializable]
internal class TimerClientAlreadyConnectedException
    : AnimationException
{
    /// <summary>
    /// Reports TimerClientAlreadyConnected, and like every class here its public constructors
    /// differ only in which of message and inner exception they supply.
    /// </summary>
    public TimerClientAlreadyConnectedException()
        : base(AnimationError.TimerClientAlreadyConnected)
    {
    }

    public TimerClientAlreadyConnectedException(string message)
        : base(AnimationError.TimerClientAlreadyConnected, message)
    {
    }

    public TimerClientAlreadyConnectedException(Exception innerException)
        : base(AnimationError.TimerClientAlreadyConnected, innerException)
    {
    }

    public TimerClientAlreadyConnectedException(string message, Exception innerException)
        : base(AnimationError.TimerClientAlreadyConnected, message, innerException)
    {
    }

    /// <summary>
    /// Forwards deserialization data to the base unchanged, as in every class in this family.
    /// </summary>
    protected TimerClientAlreadyConnectedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
