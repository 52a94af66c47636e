/*
 * Computes a derived value for one row of report data. Named placeholders in an XML expression are
 * replaced with text from other columns of the same row. The resulting string is evaluated by a
 * math parser set to degrees, and the number is rounded, floored or ceiled into a target column.
 * The constructor only stores this configuration, and Evaluate writes into the ColumnData it is
 * given.
 */
using System;
using System.Xml.Linq;
using System.Security.Cryptography.X509Certificates;

namespace BatchProcess.Core.Reports
{
    internal class MathExpression
    {
        public Guid OutputColumnLookup { get; set; }
        public XElement MathExpressionElement { get; set; }
        /// <summary>
        /// The position i of a matching key is used as index i into data.Columns, so these keys
        /// must follow the row's column order.
        /// </summary>
        public String[] ColumnKeys { get; set; }
        public int Column { get; set; }

        public MathExpression(Guid lookupID, XElement mathElement, int column, String[] columnKeys)
        {
            OutputColumnLookup = lookupID;
            Column = column;
            MathExpressionElement = mathElement;
            ColumnKeys = columnKeys;
        }

        internal void Evaluate(ref ColumnData data)
        {
            var expression = MathExpressionElement.Element("Expression");
            // Only Round mode uses this default of 4, and a non-numeric attribute makes int.Parse
            // throw.
            int decimalPlaces = 4;
            if (expression.Attribute("DecimalPlaces") != null)
                decimalPlaces = int.Parse(expression.Attribute("DecimalPlaces").Value);

            MathExpressionMode mode = MathExpressionMode.Round; 
            // Mode names match without regard to case, and an unknown name throws.
            if (expression.Attribute("Mode") != null)
                mode = (MathExpressionMode)Enum.Parse(typeof(MathExpressionMode), expression.Attribute("Mode").Value, true);

            string decodedExpression = expression.Value;
            foreach (var value in MathExpressionElement.Elements("Value"))
            {
                MathExpressionValueType valueType;
                // This parse is case-sensitive, and any unrecognised type falls back to a column
                // lookup.
                if (!Enum.TryParse(value.Attribute("Type").Value, out valueType))
                    valueType = MathExpressionValueType.CustomPropertyValue;

                string expressionValue = value.Attribute("Name").Value;
                string replacement = string.Empty;
                switch (valueType)
                {
                    case MathExpressionValueType.CustomPropertyValue:
                        var valueKey = value.Attribute("Key").Value;
                        int i = 0;
                        foreach (var key in this.ColumnKeys)
                        {
                            if (String.Equals(key, valueKey, StringComparison.InvariantCultureIgnoreCase))
                                break;

                            i++;
                        }

                        // A missing key leaves i equal to Length and the replacement empty, so the
                        // placeholder is simply removed. For example, keys [Part, Qty] with Key
                        // "qty" give i = 1.
                        if (i < this.ColumnKeys.Length)
                            replacement = data.Columns[i];
                        break;
                }

                // Every occurrence is replaced, in the order the Value elements appear.
                decodedExpression = decodedExpression.Replace(expressionValue, replacement);
            }

            MathParser.Parser interpreter = new MathParser.Parser() { Mode = MathParser.Mode.DEG };
            interpreter.Evaluate(decodedExpression);

            switch (mode)
            {
                case MathExpressionMode.Round:
                    // Math.Round sends midpoints to the even value, so 2.5 at 0 places gives 2.
                    data.Columns[this.Column] = Math.Round(interpreter.Result, decimalPlaces).ToString();
                    break;
                case MathExpressionMode.Floor:
                    // Floor and Ceiling ignore DecimalPlaces, so 2.7 becomes 2 here and 3 below.
                    data.Columns[this.Column] = Math.Floor(interpreter.Result).ToString();
                    break;
                case MathExpressionMode.Ceiling:
                    data.Columns[this.Column] = Math.Ceiling(interpreter.Result).ToString();
                    break;
            }
        }
    }
}
