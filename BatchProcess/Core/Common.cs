namespace BatchProcess.Core
{
    /// <summary>
    /// Defines common delegates for templates
    /// </summary>
    /// <param name="ruleParameters">Passed in parameters for the delegate</param>
    /// <returns>Returned value from the delegate</returns>
    public delegate string RuleMethodCallback(string[] ruleParameters);
}

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines the different types of filers for a particular boolean property
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Defined an OR list, so one or more must be true to accept
        /// </summary>
        White,

        /// <summary>
        /// Defined an NOR list, so items cannot be true in order to be printed
        /// </summary>
        Black,
    }

    /// <summary>
    /// Defines the different types of mathging options
    /// </summary>
    public enum FilterResultsMode
    {
        /// <summary>
        /// Requires one or more conditions to match
        /// </summary>
        Any,

        /// <summary>
        /// Requires all conditions to match
        /// </summary>
        All,

        /// <summary>
        /// Requires no conditions to match
        /// </summary>
        None
    }
}
