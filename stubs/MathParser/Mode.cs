namespace MathParser
{
    /// <summary>
    /// Angle unit for the expression parser: radians, degrees or gradians.
    /// </summary>
    public enum Mode
    {
        RAD,
        DEG,
        GRAD
    }
}
