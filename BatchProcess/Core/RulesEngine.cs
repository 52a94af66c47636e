/*
 * Keeps a list of named rule callbacks that are looked up by name without regard to case, and
 * tests which characters may start or continue a rule name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BatchProcess.Core
{
    class RulesEngine
    {
        private static readonly string ValidStartChars = "abcedfghijklmnopqrstuvwxyz";
        private static readonly string RuleNameChars = "abcedfghijklmnopqrstuvwxyz1234567890_";

        public static bool IsValidStartRuleNameChar(char nextChar)
        {
            // Lowercasing first lets uppercase letters pass, since the allowed sets hold only
            // lowercase letters, digits and underscore.
            var testString = nextChar.ToString().ToLower();
            return ValidStartChars.Contains(testString);
        }

        public static bool IsValidRuleNameChar(char nextChar)
        {
            var testString = nextChar.ToString().ToLower();
            return RuleNameChars.Contains(testString);
        }

        private readonly List<Rule> mRules = new List<Rule>();

        public RulesEngine()
        {


        }

        public bool ContainsRule(string ruleName)
        {
            return mRules.Any(p => string.Equals(p.RuleName, ruleName, StringComparison.InvariantCultureIgnoreCase));
        }

        public void AddRule(string name, int expectedParameters, RuleMethodCallback callback)
        {
            // Duplicate names are not rejected, and InvokeRule then runs the one added first.
            mRules.Add(new Rule(name, expectedParameters, callback));
        }

        public string InvokeRule(string ruleName, string[] ruleParameters)
        {
            // First throws InvalidOperationException when no name matches, so check ContainsRule
            // beforehand.
            return mRules.First(p => string.Equals(p.RuleName, ruleName, StringComparison.InvariantCultureIgnoreCase)).Callback.Invoke(ruleParameters);
        }


    }
}
