using System;
using Newtonsoft.Json;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// The different types of custom properties
    /// </summary>
    public enum CustomPropertyType
    {
        /// <summary>
        /// Text value (swCustomInfoText)
        /// </summary>
        Text = 30,

        /// <summary>
        /// Date value (swCustomInfoDate)
        /// </summary>
        Date = 64,

        /// <summary>
        /// Number value (swCustomInfoNumber)
        /// </summary>
        Number = 3,

        /// <summary>
        /// Yes/No (Boolean) value (swCustomInfoYesOrNo)
        /// </summary>
        YesNo = 11
    };

    /// <summary>
    /// Defines the different actions to perform on custom properties
    /// </summary>
    public enum CustomPropertyAction
    {
        /// <summary>
        /// Add the custom property
        /// </summary>
        Add,

        /// <summary>
        /// Delete the custom property
        /// </summary>
        Delete,

        /// <summary>
        /// Update the existing custom property
        /// </summary>
        Update,

        /// <summary>
        /// Copy another custom property to a new custom property
        /// </summary>
        Copy,

        /// <summary>
        /// Clear the value in the custom property
        /// </summary>
        Clear
    }
}
