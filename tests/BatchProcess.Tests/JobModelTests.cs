using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BatchProcess.Core;
using BatchProcess.Jobs;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;

namespace BatchProcess.Tests
{
    public class JobModelTests
    {
        static PrintItem Print(string range, string blackWhiteList, PrinterProfile profile = null)
        {
            return new PrintItem(Guid.NewGuid(), Guid.NewGuid(), "p", "", profile, range, blackWhiteList, false, true);
        }

        [Fact]
        public void PrintRangeListsTheSheetNumbers()
        {
            Assert.Equal(new[] { 1, 2, 4 }, Print("1-2, 4", "B").GetPrintRange());
            Assert.Equal(new[] { 3, 4, 5, 7 }, Print("3-5,7", "B").GetPrintRange());
            Assert.Empty(Print("", "B").GetPrintRange());
        }

        [Fact]
        public void BlackListSkipsAndWhiteListKeepsTheNamedSheets()
        {
            // The form the print editor stores: mode letter, then the lines joined by '@'.
            var black = Print("", "BSheet1@sheet3");
            Assert.True(black.IsBlackList);
            Assert.Equal(new[] { "Sheet1", "sheet3" }, black.BlackWhiteListItems());
            Assert.False(black.ProcessSheet("Sheet1"));
            Assert.False(black.ProcessSheet("Sheet3"));
            Assert.True(black.ProcessSheet("Sheet2"));
            Assert.True(Print("", "B").ProcessSheet("Sheet1"));

            var white = Print("", "WSheet2");
            Assert.False(white.IsBlackList);
            Assert.True(white.ProcessSheet("Sheet2"));
            Assert.False(white.ProcessSheet("Sheet1"));
            Assert.False(Print("", "W").ProcessSheet("Sheet1"));

            var drawing = new SaveDrawingAsItem(Guid.NewGuid(), Guid.NewGuid(), "d", "", "", "", ".pdf", false, false, false, "WSheet3@Sheet1");
            Assert.Equal(new[] { "Sheet1", "Sheet3" }, drawing.ProcessSheets(new[] { "Sheet1", "Sheet2", "Sheet3" }));
            drawing.BlackWhiteList = "BSheet3@Sheet1";
            Assert.Equal(new[] { "Sheet2" }, drawing.ProcessSheets(new[] { "Sheet1", "Sheet2", "Sheet3" }));
        }

        [Fact]
        public void ProfileIsChosenByPaperSizeThenByUserSize()
        {
            var profile = new PrinterProfile();
            // As the online import sets a fixed paper size.
            profile.SetProfile(PrinterPaperType.A3Size, new PrinterProfileItem("a3printer", false));
            var user = profile.GetProfile(PrinterPaperType.UserSize3);
            user.Width = 500;
            user.Height = 300;
            var item = Print("", "B", profile);

            Assert.Equal("a3printer", item.GetProfile(8, 420, 297).Printer);
            Assert.Equal(PrinterPaperType.A3Size, item.GetProfile(8, 420, 297).Type);
            Assert.Equal(PrinterPaperType.ASize, item.GetProfile(0, 279.4, 215.9).Type);
            Assert.Same(user, item.GetProfile(12, 0.5 * 1000.0, 0.3 * 1000.0));
            Assert.Equal(PrinterPaperType.UserSizeDefault, item.GetProfile(12, 300, 500).Type);
        }

        [Fact]
        public void ActsOnFollowsTheDocumentTypeFlags()
        {
            var macro = new RunMacroItem(Guid.NewGuid(), Guid.NewGuid(), "m", "", "g", "m.swp", "Module1.main", true, false, true);
            Assert.True(macro.ActsOn(ProjectFileType.swDocPART));
            Assert.True(macro.ActsOn(ProjectFileType.swDocASSEMBLY));
            Assert.False(macro.ActsOn(ProjectFileType.swDocDRAWING));
            Assert.False(macro.ActsOn(ProjectFileType.swDocExternalFile));

            // An imported macro clears only the types it excludes.
            Assert.True(new RunMacroItem { ActOnPart = false }.ActsOn(ProjectFileType.swDocDRAWING));
        }

        [Fact]
        public void RuleActsWhereItsConditionHolds()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sldprt");
            File.WriteAllText(path, "<document><property name=\"Material\" type=\"30\" value=\"Steel\" />"
                + "<configuration name=\"Default\"><property name=\"Finish\" type=\"30\" value=\"Paint\" /></configuration></document>");
            int errors = 0, warnings = 0;
            var extension = new SldWorks().OpenDoc6(path, (int)swDocumentTypes_e.swDocPART, 0, "", ref errors, ref warnings).Extension;
            File.Delete(path);

            var rule = new CustomPropertyRule { ActOnPart = true };
            Assert.True(rule.ActsOn(ProjectFileType.swDocPART, extension));
            Assert.False(rule.ActsOn(ProjectFileType.swDocDRAWING, null));

            rule.WhereName = "Material";
            rule.WhereValue = "steel";
            Assert.True(rule.ActsOn(ProjectFileType.swDocPART, extension));
            Assert.False(rule.ActsOn(ProjectFileType.swDocASSEMBLY, extension));
            rule.WhereValue = "Brass";
            Assert.False(rule.ActsOn(ProjectFileType.swDocPART, extension));
            // Without a document (the pre-check of a run) only the type counts.
            Assert.True(rule.ActsOn(ProjectFileType.swDocPART, null));
            rule.WhereTrue = false;
            Assert.True(rule.ActsOn(ProjectFileType.swDocPART, extension));

            rule.WhereTrue = true;
            rule.WhereName = "Finish";
            rule.WhereValue = "Paint";
            Assert.False(rule.ActsOn(ProjectFileType.swDocPART, extension));
            rule.WhereConfiguration = "Default";
            Assert.True(rule.ActsOn(ProjectFileType.swDocPART, extension));
        }

        [Fact]
        public void MacroMethodSplitsIntoModuleAndProcedure()
        {
            var macro = new RunMacroItem { Method = "Module1.main" };
            Assert.Equal("Module1", macro.MethodName);
            Assert.Equal("main", macro.ProcedureName);

            macro.Method = "main";
            Assert.Equal("", macro.MethodName);
            Assert.Equal("main", macro.ProcedureName);
        }

        [Fact]
        public void SaveModelFormatsDependOnTheModelType()
        {
            Assert.True(SaveModelAsItem.IsValidFormat(true, ".STEP"));
            Assert.True(SaveModelAsItem.IsValidFormat(false, ".step"));
            Assert.True(SaveModelAsItem.IsValidFormat(true, ".dxf"));
            Assert.False(SaveModelAsItem.IsValidFormat(false, ".dxf"));
            Assert.False(SaveModelAsItem.IsValidFormat(true, ".sldasm"));
            Assert.False(SaveModelAsItem.IsValidFormat(false, ".slddrw"));
        }

        [Fact]
        public void EveryJobTypeSurvivesTheWcfSerializer()
        {
            var knownTypes = NetHelper.GetKnownTypes();
            var rule = new CustomPropertyRule { Name = "r", WhereName = "Material", WhereTrue = false };
            object[] jobs =
            {
                new JobItem(Guid.NewGuid(), "Save", "Save", "", true),
                Print("1-2", "BSheet1", new PrinterProfile()),
                new SaveModelAsItem(Guid.NewGuid(), Guid.NewGuid(), "sm", "", "f", "l", true, ".step;.igs"),
                new SaveDrawingAsItem(Guid.NewGuid(), Guid.NewGuid(), "sd", "", "f", "l", ".pdf", true, false, true, "WSheet2"),
                new ReplaceTemplateItem(Guid.NewGuid(), Guid.NewGuid(), "rt", "", ReplaceTemplateOperation.Replace, new DrawingTemplateItem(Guid.NewGuid(), "a.slddrt"), new DrawingTemplateItem(Guid.NewGuid(), "b.slddrt")),
                new RunMacroItem(Guid.NewGuid(), Guid.NewGuid(), "rm", "", "g", "m.swp", "Module1.main", true, false, true),
                new CustomPropertyItem(Guid.NewGuid(), Guid.NewGuid(), "cp", "", new[] { rule }),
                new ImportFileItem(Guid.NewGuid(), Guid.NewGuid(), "if", "", "f", "l", "-a", true),
                new FileInfoItem(Guid.NewGuid(), Guid.NewGuid(), "fi", "", "t", null, "a", "k", "c"),
            };

            var serializer = new DataContractSerializer(typeof(object[]), knownTypes);
            var stream = new MemoryStream();
            serializer.WriteObject(stream, jobs);
            stream.Position = 0;
            var copy = (object[])serializer.ReadObject(stream);

            Assert.Equal(jobs.Select(j => j.GetType()), copy.Select(j => j.GetType()));
            Assert.Equal(jobs.Select(j => ((JobItem)j).JobID), copy.Select(j => ((JobItem)j).JobID));
            Assert.True(((JobItem)copy[0]).IsSpecial);
            var print = (PrintItem)copy[1];
            Assert.Equal(new[] { 1, 2 }, print.GetPrintRange());
            Assert.False(print.ProcessSheet("Sheet1"));
            Assert.Equal(25, print.Profile.PrinterProfiles.Count);
            Assert.Equal(new[] { "Sheet2" }, ((SaveDrawingAsItem)copy[3]).ProcessSheets(new[] { "Sheet1", "Sheet2" }));
            Assert.Equal(((ReplaceTemplateItem)jobs[4]).NewTemplateID, ((ReplaceTemplateItem)copy[4]).NewTemplateID);
            Assert.Equal("main", ((RunMacroItem)copy[5]).ProcedureName);
            var copiedRule = ((CustomPropertyItem)copy[6]).Rules.Single();
            Assert.Equal(rule.ID, copiedRule.ID);
            Assert.False(copiedRule.WhereTrue);
            Assert.Equal("-a", ((ImportFileItem)copy[7]).Arguments);
            Assert.Null(((FileInfoItem)copy[8]).Subject);
            Assert.Equal("PrintJobs", ((JobItem)copy[1]).Type);
        }
    }
}
