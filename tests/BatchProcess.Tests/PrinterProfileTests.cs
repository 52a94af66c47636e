using System;
using BatchProcess.Jobs;
using Xunit;

namespace BatchProcess.Tests
{
    public class PrinterProfileTests
    {
        [Fact]
        public void SetProfileReplacesTheItemOfThatSize()
        {
            var profile = new PrinterProfile(Guid.NewGuid(), "p", "d", 2, new PrinterProfileItem[0]);
            Assert.Null(profile.GetProfile((PrinterPaperType)3));

            var item = new PrinterProfileItem("printer", false, 1, 10, 20, 1, 0, 0, (PrinterPaperType)3, false);
            profile.SetProfile((PrinterPaperType)3, item);
            profile.SetProfile((PrinterPaperType)3, item);

            Assert.Single(profile.PrinterProfiles);
            Assert.Same(item, profile.GetProfile((PrinterPaperType)3));
        }
    }
}
