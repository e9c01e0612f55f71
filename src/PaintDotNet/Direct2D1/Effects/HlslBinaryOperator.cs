/*
 * Two-operand HLSL operators: float arithmetic at 0 to 4, the same five as integer operations at 5
 * to 9, then bitwise AND, OR and XOR at 10 to 12.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HLSL_BINARY_OPERATOR
    public enum HlslBinaryOperator
    {
        Add = 0,
        Subtract = 1,
        Multiply = 2,
        Divide = 3,
        Modulus = 4,
        AddAsInt = 5,
        SubtractAsInt = 6,
        MultiplyAsInt = 7,
        DivideAsInt = 8,
        ModulusAsInt = 9,
        BitwiseAnd = 10,
        BitwiseOr = 11,
        BitwiseXor = 12
    }
}
