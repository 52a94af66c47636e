/*
 * Decides whether a component is dropped from a report by checking one named custom property on it
 * against a white or black list. The constructor fixes the rules, the caller fills
 * CustomPropertyValues afterwards, and IsFilteredOut applies the checks in order: existence, any
 * value, then value matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// A specialized value filter for white-listing or black-listing custom properties.
    /// </summary>
    internal class CustomPropertyFilter : IReportFilter
    {
        private readonly CustomPropertyFilterType mType;
        private readonly string mCustomPropertyName;
        private readonly bool mMustExist;
        private readonly bool mAnyValue;
        private readonly bool mIgnoreBlankValues;
        private readonly bool mIsDominant;
        private readonly bool mPartialMatch;

        public List<string> CustomPropertyValues = new List<string>();

        public CustomPropertyFilter(CustomPropertyFilterType type, 
                                    string name,
                                    bool mustExist, 
                                    bool ignoreBlanks,
                                    bool anyValue, 
                                    bool partialMatch,
                                    bool isDominant)
        {
            mMustExist = mustExist;
            mIgnoreBlankValues = ignoreBlanks;
            mType = type;
            mAnyValue = anyValue;
            mCustomPropertyName = name;
            mPartialMatch = partialMatch;
            mIsDominant = isDominant;
        }

        /// <summary>
        /// A flag indicating whether this filter will override all other filters when both white and black-listing are desired
        /// </summary>
        public bool IsDominant
        { get { return mIsDominant; } }

        public bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel)
        {
            // The existence check gets mIgnoreBlankValues, and its result drives both the
            // must-exist check and the any-value check.
            bool propertyExists = component.CustomPropertyExists(mCustomPropertyName, mIgnoreBlankValues);

            // Must-exist rejects early: a white filter drops components that lack the property and
            // a black filter drops those that have it; otherwise evaluation continues.
            if (mMustExist)
            {
                if (mType == CustomPropertyFilterType.White && !propertyExists)
                    return true;
                if (mType == CustomPropertyFilterType.Black && propertyExists)
                    return true;
            }

            // With anyValue set, presence alone decides: a white filter keeps the component and a
            // black one drops it, without reading the value.
            if (mAnyValue && propertyExists)
                return mType == CustomPropertyFilterType.Black;

            string customPropertyValue = component.GetCustomProperty(mCustomPropertyName);

            // Partial matching upper-cases both sides and tests containment, so a value of "Steel
            // 304" matches a listed "steel"; otherwise the whole value must equal an entry,
            // ignoring case.
            var values = from f in CustomPropertyValues
                         where mPartialMatch ? customPropertyValue.ToUpper().Contains(f.ToUpper()) :
                            string.Equals(customPropertyValue, f, StringComparison.InvariantCultureIgnoreCase)
                         select f;

                                                  
            // A white list drops the component when no entry matched, so an empty list drops
            // everything that reaches this point; a black list drops it when at least one entry
            // matched.
            if (mType == CustomPropertyFilterType.White)
                return values.Count() == 0;                               
            else
                return values.Count() > 0;

        }
    }
}
