using System;

namespace PaintDotNet.Rendering;

// The constructor that Matrix4x4Double's math instance is made with: the matrix type hands the
// generic math its identity, a fill-with-one-value factory and its element accessors, the table
// ones in the row*4+column layout of its indexer.
internal readonly partial struct Matrix4x4Math<T, TMatrix>
{
    private readonly TMatrix identity;
    private readonly Func<TMatrix, T, TMatrix>? createFilled;
    private readonly Action<Table, TMatrix, int, int>? storeInTable;
    private readonly Func<Table, int, int, T>? loadFromTable;
    private readonly Func<TMatrix, int, int, T>? getElement;
    private readonly Action<TMatrix, int, int, T>? setElement;

    public Matrix4x4Math(
        TMatrix identity,
        Func<TMatrix, T, TMatrix> createFilled,
        Action<Table, TMatrix, int, int> storeInTable,
        Func<Table, int, int, T> loadFromTable,
        Func<TMatrix, int, int, T> getElement,
        Action<TMatrix, int, int, T> setElement)
    {
        this.identity = identity;
        this.createFilled = createFilled;
        this.storeInTable = storeInTable;
        this.loadFromTable = loadFromTable;
        this.getElement = getElement;
        this.setElement = setElement;
    }

    /// <summary>The sixteen elements of a matrix, row after row (row * 4 + column).</summary>
    internal sealed class Table
    {
        internal readonly T[] mem = new T[16];
    }
}
