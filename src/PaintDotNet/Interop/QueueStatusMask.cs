/*
 * Bit flags for kinds of queued window messages, combined with [Flags]; Mouse, Input, AllEvents
 * and AllInput are unions of the single bits, and AllPostMessage is in none of them.
 */
using System;

namespace PaintDotNet.Interop
{
    [Flags]
    internal enum QueueStatusMask : uint
    {
        Key = 0x0001,
        MouseMove = 0x0002,
        MouseButton = 0x0004,
        PostMessage = 0x0008,
        Timer = 0x0010,
        Paint = 0x0020,
        SendMessage = 0x0040,
        HotKey = 0x0080,
        AllPostMessage = 0x0100,
        RawInput = 0x0400,
        Touch = 0x0800,
        Pointer = 0x1000,

        Mouse = MouseMove | MouseButton,
        Input = Key | Mouse | RawInput | Touch | Pointer,

        AllEvents = Input | PostMessage | Timer | Paint | HotKey,
        /// <summary>
        /// AllInput differs from AllEvents only by SendMessage.
        /// </summary>
        AllInput = AllEvents | SendMessage,
    }
}
