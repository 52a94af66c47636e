/*
 * Pairs a rule name with the number of parameters it expects and the callback to run; the
 * constructor only stores the three.
 */
namespace BatchProcess.Core
{
    class Rule
    {
        public Rule(string ruleName, int expectedParameters, RuleMethodCallback callback)
        {
            RuleName = ruleName;
            ExpectedParametersCount = expectedParameters;
            Callback = callback;
        }

        public string RuleName { get; set; }


        public int ExpectedParametersCount;
        public RuleMethodCallback Callback;

    }
}
