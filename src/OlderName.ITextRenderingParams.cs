global using ITextRenderingParams = PaintDotNet.DirectWrite.ITextRenderingParameters; // IDWriteRenderingParams: gamma, contrast, ClearType level, pixel geometry, rendering mode
