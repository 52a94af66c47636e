/*
 * Tests RulesEngine: a rule added as "Upper" is found and run under any casing, an unknown name
 * throws InvalidOperationException, and rule names must start with a letter while allowing
 * underscores but not hyphens.
 */
using System;
using BatchProcess.Core;
using Xunit;

namespace BatchProcess.Tests
{
    public class RulesEngineTests
    {
        [Fact]
        public void InvokesRuleByNameIgnoringCase()
        {
            var engine = new RulesEngine();
            // The 1 is passed with the rule and its delegate upper-cases the first argument.
            engine.AddRule("Upper", 1, p => p[0].ToUpperInvariant());

            Assert.True(engine.ContainsRule("upper"));
            Assert.Equal("PART", engine.InvokeRule("UPPER", new[] { "part" }));
            Assert.Throws<InvalidOperationException>(() => engine.InvokeRule("missing", new string[0]));
        }

        [Fact]
        public void RuleNamesStartWithALetter()
        {
            Assert.True(RulesEngine.IsValidStartRuleNameChar('R'));
            Assert.False(RulesEngine.IsValidStartRuleNameChar('1'));
            Assert.True(RulesEngine.IsValidRuleNameChar('_'));
            Assert.False(RulesEngine.IsValidRuleNameChar('-'));
        }
    }
}
