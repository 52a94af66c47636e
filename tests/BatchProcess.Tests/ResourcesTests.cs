/*
 * Checks that every non-public static property of LocalizedResources other than ResourceManager
 * and Culture returns a value, listing the names of any that return null.
 */
using System.Linq;
using System.Reflection;
using BatchProcess.Core;
using Xunit;

namespace BatchProcess.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryDesignerKeyHasAResource()
        {
            var missing = typeof(LocalizedResources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.Name != "ResourceManager" && p.Name != "Culture" && p.GetValue(null) == null)
                .Select(p => p.Name).ToArray();
            Assert.Empty(missing);
        }
    }
}
