/*
 * Exception for the DXGI frame-statistics-disjoint error. Every constructor passes
 * DxgiError.FrameStatisticsDisjoint to DxgiException, and they differ only in whether a message,
 * an inner exception or both are given.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiFrameStatisticsDisjointException
    : DxgiException
{
    public DxgiFrameStatisticsDisjointException()
        : base(DxgiError.FrameStatisticsDisjoint)
    {
    }

    public DxgiFrameStatisticsDisjointException(string? message)
        : base(DxgiError.FrameStatisticsDisjoint, message)
    {
    }

    public DxgiFrameStatisticsDisjointException(Exception? innerException)
        : base(DxgiError.FrameStatisticsDisjoint, innerException)
    {
    }

    public DxgiFrameStatisticsDisjointException(string? message, Exception? innerException)
        : base(DxgiError.FrameStatisticsDisjoint, message, innerException)
    {
    }
}
