/*
 * Serializable base type for the state that mementos keep.
 */
using PaintDotNet;
using System;

namespace PaintDotNet.HistoryMementos
{
    [Serializable]
    internal abstract class HistoryMementoData
    {
        public HistoryMementoData()
        {
        }
    }
}
