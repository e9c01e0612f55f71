global using GradientStopFloat = PaintDotNet.Direct2D1.GradientStop; // D2D1_GRADIENT_STOP: a position and a colour
