global using DrawTextOptions = PaintDotNet.Direct2D.DrawTextOptions; // the controls and dialogs name it from PaintDotNet.Direct2D1, which they import
