/*
 * Lists the animation manager's failure codes as HRESULT integers. Each member's ExceptionMapping
 * attribute names the exception type that goes with it. The general manager errors run from
 * 0x802A0001 upward, the storyboard and transition errors from 0x802A0101, and WindowClosed sits
 * at 0x802A0201. The values are therefore not one dense range, and code must not index or loop
 * over them as if they were.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// The errors of the animation manager (the UI_E_* codes of winerror.h), as HRESULT values;
    /// each typed <see cref="AnimationException"/> carries one of them as its HResult (the
    /// Animation*Exception classes of PaintDotNet.Animation where they stand, the older ones of
    /// the older wrappers' AnimationException.cs for the rest).
    /// </summary>
    internal enum AnimationError
        : int
    {
        /// <summary>
        /// Zero is the success code, so no exception type is mapped to it.
        /// </summary>
        [ExceptionMapping(null)]
        Ok = 0,

        /// <summary>
        /// The literal is above int.MaxValue, so unchecked is needed for the cast. The cast keeps
        /// the bits and yields a negative int, the form an HResult takes. For example, 0x802A0001
        /// becomes -2144731135.
        /// </summary>
        [ExceptionMapping(typeof(AnimationCreateFailedException))]
        CreateFailed = unchecked((int)0x802A0001),

        [ExceptionMapping(typeof(ShutdownCalledException))]
        ShutdownCalled = unchecked((int)0x802A0002),

        [ExceptionMapping(typeof(AnimationIllegalReentrancyException))]
        IllegalReentrancy = unchecked((int)0x802A0003),

        [ExceptionMapping(typeof(ObjectSealedException))]
        ObjectSealed = unchecked((int)0x802A0004),

        [ExceptionMapping(typeof(ValueNotSetException))]
        ValueNotSet = unchecked((int)0x802A0005),

        [ExceptionMapping(typeof(ValueNotDeterminedException))]
        ValueNotDetermined = unchecked((int)0x802A0006),

        [ExceptionMapping(typeof(AnimationInvalidOutputException))]
        InvalidOutput = unchecked((int)0x802A0007),

        [ExceptionMapping(typeof(AnimationBooleanExpectedException))]
        BooleanExpected = unchecked((int)0x802A0008),

        [ExceptionMapping(typeof(AnimationDifferentOwnerException))]
        DifferentOwner = unchecked((int)0x802A0009),

        [ExceptionMapping(typeof(AnimationAmbiguousMatchException))]
        AmbiguousMatch = unchecked((int)0x802A000A),

        [ExceptionMapping(typeof(AnimationFloatingPointOverflowException))]
        FloatingPointOverflow = unchecked((int)0x802A000B),

        [ExceptionMapping(typeof(WrongThreadException))]
        WrongThread = unchecked((int)0x802A000C),

        /// <summary>
        /// Numbering jumps from 0x802A000C to 0x802A0101 here, so there is a gap between the two
        /// groups.
        /// </summary>
        [ExceptionMapping(typeof(StoryboardActiveException))]
        StoryboardActive = unchecked((int)0x802A0101),

        [ExceptionMapping(typeof(StoryboardNotPlayingException))]
        StoryboardNotPlaying = unchecked((int)0x802A0102),

        [ExceptionMapping(typeof(StartKeyFrameAfterEndException))]
        StartKeyFrameAfterEnd = unchecked((int)0x802A0103),

        [ExceptionMapping(typeof(AnimationEndKeyFrameNotDeterminedException))]
        EndKeyFrameNotDetermined = unchecked((int)0x802A0104),

        [ExceptionMapping(typeof(AnimationLoopsOverlapException))]
        LoopsOverlap = unchecked((int)0x802A0105),

        [ExceptionMapping(typeof(TransitionAlreadyUsedException))]
        TransitionAlreadyUsed = unchecked((int)0x802A0106),

        [ExceptionMapping(typeof(TransitionNotInStoryboardException))]
        TransitionNotInStoryboard = unchecked((int)0x802A0107),

        [ExceptionMapping(typeof(TransitionEclipsedException))]
        TransitionEclipsed = unchecked((int)0x802A0108),

        [ExceptionMapping(typeof(TimeBeforeLastUpdateException))]
        TimeBeforeLastUpdate = unchecked((int)0x802A0109),

        [ExceptionMapping(typeof(TimerClientAlreadyConnectedException))]
        TimerClientAlreadyConnected = unchecked((int)0x802A010A),

        InvalidDimension = unchecked((int)0x802A010B),

        PrimitiveOutOfBounds = unchecked((int)0x802A010C),

        /// <summary>
        /// Starts a third group at 0x802A0201, separate from the storyboard codes.
        /// </summary>
        WindowClosed = unchecked((int)0x802A0201),
    }
}
