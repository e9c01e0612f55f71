/*
 * Redirects a Direct2D device context so that drawing lands in a command list for the life of a
 * disposable scope. UseBeginDraw decides whether the scope must open a drawing session. The scope
 * saves the context's current target, points the context at the command list and may call
 * BeginDraw, and Dispose undoes these steps in reverse before closing the command list.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct CommandListDrawingScope : IDisposable
    {
        private ICommandList? commandList;
        private IDeviceContext? deviceContext;
        private IDeviceImage? oldTarget;
        private bool newTargetWasSet;
        private bool calledBeginDraw;

        internal CommandListDrawingScope(ICommandList commandList, IDeviceContext deviceContext, bool callBeginEndDraw)
        {
            this.calledBeginDraw = false;
            this.commandList = commandList;
            this.deviceContext = deviceContext;
            // The saved target is put back in Dispose, so the caller's context ends up aimed where
            // it was before.
            this.oldTarget = deviceContext.GetTarget();
            deviceContext.SetTarget(commandList);
            this.newTargetWasSet = true;

            if (callBeginEndDraw)
            {
                this.deviceContext.BeginDraw();
                this.calledBeginDraw = true;
            }
        }

        public void Dispose()
        {
            if (deviceContext is not null)
            {
                if (calledBeginDraw)
                {
                    // Each flag is cleared before its call, so a repeated Dispose skips work
                    // already done.
                    calledBeginDraw = false;
                    deviceContext.EndDraw();
                }

                if (newTargetWasSet)
                {
                    newTargetWasSet = false;
                    deviceContext.SetTarget(oldTarget);
                }

                oldTarget.Free();
                deviceContext = null;
            }

            if (commandList is not null)
            {
                // The command list is closed only after drawing has ended and the context no
                // longer targets it.
                commandList.Close();
                commandList = null;
            }
        }
    }

    public static class CommandListExtensions
    {
        public static CommandListDrawingScope UseBeginDraw(this ICommandList commandList, IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);

            // An already-drawing context is inside another BeginDraw session, so this scope must
            // neither begin nor end that session.
            if (deviceContext.IsDrawing)
            {
                return new CommandListDrawingScope(commandList, deviceContext, false);
            }
            else
            {
                return new CommandListDrawingScope(commandList, deviceContext, true);
            }
        }
    }
}
