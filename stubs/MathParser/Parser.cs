// Stand-in for the expression parser of the MathParser library (Parser: Mode, Evaluate, Result), as the assembly reporter's
// MathExpression calls it. The work is handed on to CodingSeb.ExpressionEvaluator; Mode sets the angle unit of the trigonometric functions.
using System;
using CodingSeb.ExpressionEvaluator;

namespace MathParser
{
    public class Parser
    {
        public Mode Mode { get; set; }

        public double Result { get; private set; }

        /// <summary>
        /// Evaluates the expression into Result; false (Result unchanged) when it can't be evaluated.
        /// </summary>
        public bool Evaluate(string expression)
        {
            var evaluator = new ExpressionEvaluator { OptionCaseSensitiveEvaluationActive = false, OptionForceIntegerNumbersEvaluationsAsDoubleByDefault = true };
            evaluator.PreEvaluateFunction += Angles;
            try
            {
                Result = Convert.ToDouble(evaluator.Evaluate(expression));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Angles(object sender, FunctionPreEvaluationEventArg e)
        {
            double unit = Mode == Mode.DEG ? Math.PI / 180 : Mode == Mode.GRAD ? Math.PI / 200 : 1;
            switch (e.Name.ToLowerInvariant())
            {
                case "sin": e.Value = Math.Sin(Convert.ToDouble(e.EvaluateArg(0)) * unit); break;
                case "cos": e.Value = Math.Cos(Convert.ToDouble(e.EvaluateArg(0)) * unit); break;
                case "tan": e.Value = Math.Tan(Convert.ToDouble(e.EvaluateArg(0)) * unit); break;
                case "asin": e.Value = Math.Asin(Convert.ToDouble(e.EvaluateArg(0))) / unit; break;
                case "acos": e.Value = Math.Acos(Convert.ToDouble(e.EvaluateArg(0))) / unit; break;
                case "atan": e.Value = Math.Atan(Convert.ToDouble(e.EvaluateArg(0))) / unit; break;
            }
        }
    }
}
