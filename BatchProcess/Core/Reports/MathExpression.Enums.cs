namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines the different math modes for a math expression column
    /// </summary>
    public enum MathExpressionMode
    {
        /// <summary>
        /// Round to the nearest long
        /// </summary>
        Round,

        /// <summary>
        /// Round to the nearest long up
        /// </summary>
        Ceiling,

        /// <summary>
        /// Round to the nearest long lower
        /// </summary>
        Floor,
    }

    /// <summary>
    /// Defines the different value types for value 1 or 2 in the math expression
    /// </summary>
    public enum MathExpressionValueType
    {
        /// <summary>
        /// Defines a custom property value
        /// </summary>
        CustomPropertyValue,
    }
}
