/*
 * Exercises each control of the window through typed commands. A test builds small archives with
 * SmallOlm, or many with Olm.WriteMany, and queues dialog replies with "answer". It clicks,
 * selects or picks controls by name, then checks the window each Send returns, or the alerts held
 * in Since. Table rows are numbered from 0, and a tree row is indented two more spaces for each
 * level below the file it belongs to.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MacMBoxExport.Tests
{
    // What each control of the window does, through the start command's program and its typed commands.
    public class WindowTests
    {
        /// <summary>
        /// Writes one archive with two folders, Address Book with two people and Other Contacts
        /// with one. It goes in the session's home under the given name, which may include
        /// subfolders.
        /// </summary>
        static string SmallOlm(ProgramSession session, string name)
        {
            return Olm.Write(session.File(name), Olm.Folder("Local/Address Book", Olm.People(2)), Olm.Folder("Local/Other Contacts", Olm.People(1)));
        }

        [Fact]
        public void AddFilesListsEachFileOnce()
        {
            using var session = new ProgramSession();
            string first = SmallOlm(session, "first.olm");
            string second = SmallOlm(session, "second.olm");

            session.AddFiles(first, second);
            // Adding the first file a second time leaves the list as it was: two rows, in the
            // order they were first added.
            string window = session.AddFiles(first);

            Assert.Contains("  row 0: \"" + first + "\"\n      row 1: \"" + second + "\"\n    Tab1AddFiles", window);
        }

        [Fact]
        public void AddFolderScansEveryNonEmptyOlmUnderItsNode()
        {
            using var session = new ProgramSession();
            // The folder holds a valid archive at its top, one in a subfolder, and an empty .olm
            // file that the scan must leave out.
            string folder = Directory.CreateDirectory(session.File("archives")).FullName;
            SmallOlm(session, "archives/top.olm");
            Directory.CreateDirectory(session.File("archives/sub"));
            SmallOlm(session, "archives/sub/inner.olm");
            File.WriteAllText(session.File("archives/sub/empty.olm"), "");

            // The answer is the folder that the next chooser returns.
            session.Send("answer " + folder);
            Assert.Contains("row 0: \"" + folder + "\"", session.Send("click Tab1AddFolder"));
            session.Send("click NextButton");
            string window = session.WaitFor("OLM Files scanning is complete");

            Assert.Contains("row 0: [x] \"" + folder + "\"", window);
            // top.olm sits one level under the folder, and its Local sits one level deeper on the
            // next line.
            Assert.Matches("row \\d+:   \\[x\\] \"top.olm\"\n.*row \\d+:     \\[x\\] \"Local\"", window);
            // The subfolder is its own tree level, with inner.olm one level below it.
            Assert.Matches("row \\d+:   \\[x\\] \"sub\"\n +row \\d+:     \\[x\\] \"inner.olm\"", window);
            Assert.DoesNotContain("empty.olm", window);
        }

        [Fact]
        public void RemoveTakesTheSelectedRowsAndAlertsWithoutASelection()
        {
            using var session = new ProgramSession();
            string[] files = { SmallOlm(session, "a.olm"), SmallOlm(session, "b.olm"), SmallOlm(session, "c.olm") };
            session.AddFiles(files);

            // With no row selected, Remove only warns.
            session.Send("click Tab1Remove");
            Assert.Contains("alert Warning: \"You have not selected any files or folders.\"", session.Since);
            // Selects rows 0 and 2, which are a.olm and c.olm.
            session.Send("select Tab1Table 0 2");
            string window = session.Send("click Tab1Remove");

            Assert.Contains("\n      row 0: \"" + files[1] + "\"\n    Tab1AddFiles", window);
            // Scanning afterwards takes in only b.olm, now the first tree row. The windows from
            // the click and from the wait are joined, because either one may show that row.
            Assert.Contains("row 0: [x] \"" + files[1] + "\"", session.Send("click NextButton") + session.WaitFor("scanning is complete"));
        }

        [Fact]
        public void RemoveAllEmptiesTheList()
        {
            using var session = new ProgramSession();
            session.AddFiles(SmallOlm(session, "a.olm"), SmallOlm(session, "b.olm"));

            // The table is printed with no rows, followed directly by the next control.
            Assert.Contains("Tab1Table: table\n    Tab1AddFiles", session.Send("click Tab1RemoveAll"));
            session.Send("click NextButton");
            Assert.Contains("alert Warning: \"You have not selected any files or folders.\"", session.Since);
        }

        [Fact]
        public void NextScansTheFilesIntoTheFolderTree()
        {
            using var session = new ProgramSession();
            // Before any file is added, Next with an empty list warns.
            session.Send("click NextButton");
            Assert.Contains("alert Warning: \"You have not selected any files or folders.\"", session.Since);
            string file = SmallOlm(session, "a.olm");

            string window = session.Scan(file);

            Assert.Contains("TabView: tab Tab2", window);
            Assert.Contains("row 0: [x] \"" + file + "\"\n      row 1:   [x] \"Local\"\n", window);
            Assert.Contains("    [x] \"Address Book\"", window);
            Assert.Contains("    [x] \"Other Contacts\"", window);
            // After a scan that ticks folders, Next is printed without "(disabled)".
            Assert.Contains("NextButton: button \"Next\"\n", window);
        }

        [Fact]
        public void StopOnTab2AbortsTheScan()
        {
            using var session = new ProgramSession();
            // 80 archives of 1500 messages each keep the scan busy long enough to stop it. The
            // test waits until the scan has printed the path of one of them.
            session.AddFiles(Directory.GetFiles(Olm.WriteMany(session.File("archives"))));
            session.Send("click NextButton");
            session.WaitFor("/TalsaTix/archive");

            // Ok is queued as the reply to the confirmation that Stop raises, and the alert line
            // then records that reply.
            session.Send("answer Ok");
            session.Send("click Tab2StopButton");
            session.WaitFor("Tab2WaitMessage2: \"OLM Files scanning is aborted\"");

            Assert.Contains("alert Informational: \"Aborted\" \"Are you sure, you want to stop ?\" -> Ok", session.Since);
            Assert.DoesNotContain("Ctitical error", session.Since);
        }

        [Fact]
        public void TickingAFolderTicksTheFoldersBelowAndNextNeedsOneTicked()
        {
            using var session = new ProgramSession();
            session.Scan(SmallOlm(session, "a.olm"));

            // Clicking the Local row unticks it and both folders below it.
            string window = session.Send("click Tab2Table 1");
            Assert.Contains("row 1:   [ ] \"Local\"\n      row 2:     [ ] \"", window);
            Assert.DoesNotContain("    [x] \"Address Book\"", window);
            session.Send("click NextButton");
            Assert.Contains("alert Warning: \"You have not selected any files or folders.\"", session.Since);

            // A second click ticks Local again, and the folders below it too, so Next then reaches
            // tab 3.
            window = session.Send("click Tab2Table 1");
            Assert.Contains("    [x] \"Address Book\"", window);
            Assert.Contains("TabView: tab Tab3", session.Send("click NextButton"));
        }

        [Fact]
        public void BackGoesToTheTabBeforeAndClearsTheTreeOnTab1()
        {
            using var session = new ProgramSession();
            string file = SmallOlm(session, "a.olm");
            session.Scan(file);
            // Queues Cancel as the answer to the next question the program asks during the export.
            session.Send("answer Cancel");
            session.Export();

            // Back from the last tab returns to tab 3, where Next reads Export and no line of the
            // window starts with StopButton.
            string window = session.Send("click BackButton");
            Assert.Contains("TabView: tab Tab3", window);
            Assert.Contains("NextButton: button \"Export\"", window);
            Assert.DoesNotContain("\nStopButton", window);
            Assert.Contains("TabView: tab Tab2", session.Send("click BackButton"));
            // Going back to tab 1 empties the tree of tab 2. The file list remains, so scanning
            // again rebuilds the tree from it.
            window = session.Send("click BackButton");

            Assert.Contains("TabView: tab Tab1", window);
            Assert.Contains("Tab2Table: table\n    Tab2WaitCursor", window);
            Assert.Contains("row 0: [x] \"" + file + "\"", session.Send("click NextButton") + session.WaitFor("scanning is complete"));
        }

        [Fact]
        public void TheICloudFormatDisablesTheSingleFileCheckbox()
        {
            using var session = new ProgramSession();
            session.Scan(SmallOlm(session, "a.olm"));
            session.Send("click NextButton");

            // The checkbox keeps its tick but is disabled for the iCloud type, and enabled again
            // for vCard Format.
            Assert.Contains("Tab3SingleVCF: [x] \"Save all contacts of a folder in one vCard file\" (disabled)", session.Send("pick PopupExportType iCloud Contacts"));
            Assert.Contains("Tab3SingleVCF: [x] \"Save all contacts of a folder in one vCard file\"\n", session.Send("pick PopupExportType vCard Format"));
        }

        [Fact]
        public void BrowseMakesTheChosenFolderTheDestination()
        {
            using var session = new ProgramSession();
            string chosen = Directory.CreateDirectory(session.File("chosen")).FullName;
            session.Scan(SmallOlm(session, "a.olm"));
            session.Send("click NextButton");

            // The chooser opened by Browse returns this folder.
            session.Send("answer " + chosen);
            Assert.Contains("DestPathField: \"" + chosen + "\"", session.Send("click Browse"));
            session.Send("click NextButton");
            session.WaitFor("alert Informational: \"Trial version\"");

            // Two files are written, one for each folder of the small archive, since both stay
            // ticked.
            Assert.Equal(2, Directory.GetFiles(chosen, "AllContacts.vcf", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void ExportWritesTheTickedFoldersContactsToOneVCardAndLogsIt()
        {
            using var session = new ProgramSession();
            string file = SmallOlm(session, "a.olm");
            session.Scan(file);
            // Unticks row 2, which here is Other Contacts, so only Address Book is exported.
            session.Send("click Tab2Table 2");

            string window = session.Export();

            string[] written = session.Exported("/a.olm/Local/Address Book/AllContacts.vcf");
            Assert.Single(written);
            Assert.Equal(2, Regex.Matches(File.ReadAllText(written[0]), "BEGIN:VCARD").Count);
            Assert.Empty(session.Exported("/Other Contacts/AllContacts.vcf"));
            // The result row gives the file, the 2 contacts converted, a 0 count and the status.
            Assert.Contains("row 0: \"" + file + "\" | \"2\" | \"0\" | \"Complete\"", window);
            Assert.Contains("Tab4ProgressBar: progress 100", window);
            Assert.Contains("alert Informational: \"Conversion Complete\"", session.Since);
            string log = File.ReadAllText(session.Desktop + "/TalsaTix/OLMToVcardConverter/SavingLog.txt");
            // The log names each exported folder with its totals, then gives the overall count.
            Assert.Contains("Folder: Local/Address Book\nTotal Contacts Count: 2\nConverted Contacts Count: 2\n", log);
            Assert.Contains("Total Contacts Converted : 2/2\n", log);
        }

        [Fact]
        public void StopOnTab4AbortsTheExport()
        {
            using var session = new ProgramSession();
            // Adds the folder of 80 archives as one entry and scans it. Pressing Next twice starts
            // the export, and the test waits for a result row marked in progress.
            session.Send("answer " + Olm.WriteMany(session.File("archives")));
            session.Send("click Tab1AddFolder");
            session.Send("click NextButton");
            session.WaitFor("Tab2WaitMessage2: \"OLM Files scanning is complete\"");
            session.Send("click NextButton");
            session.Send("click NextButton");
            session.WaitFor("| \"in progress\"");

            // Ok confirms the Stop prompt; a row of one of the archives is then shown as aborted,
            // with 0 in its third column.
            session.Send("answer Ok");
            session.Send("click StopButton");
            string window = session.WaitFor("alert Informational: \"Conversion Aborted\"");

            Assert.Matches("row \\d+: \"[^\"]*/archive\\d+.olm\" \\| \"\\d+\" \\| \"0\" \\| \"aborted\"", window);
        }

        [Fact]
        public void ShowReportOpensTheLog()
        {
            using var session = new ProgramSession();
            session.Scan(SmallOlm(session, "a.olm"));
            // As in the Back test, Cancel is queued before exporting.
            session.Send("answer Cancel");

            // Once the export ends, the Stop button is relabelled Show Report. Clicking it hands
            // the log path to the opener found first on PATH, which prints the opened line.
            Assert.Contains("StopButton: button \"Show Report\"", session.Export());
            session.Send("click StopButton");
            session.WaitFor("opened: " + session.Desktop + "/TalsaTix/OLMToVcardConverter/SavingLog.txt");
        }

        [Theory]
        [InlineData("Help", "https://example.com/olm-to-vcard/help")]
        [InlineData("Buy", "https://example.com/olm-to-vcard/buy")]
        [InlineData("Support", "https://example.com/olm-to-vcard/support")]
        public void HelpBuyAndSupportOpenTheirPages(string button, string page)
        {
            using var session = new ProgramSession();
            // Each button's page is detected through the opened line that the opener prints.
            session.Send("click " + button);
            session.WaitFor("opened: " + page);
        }

        [Fact]
        public void AboutAndActivateOpenTheirDialogsAndTheProgramStaysTheTrial()
        {
            using var session = new ProgramSession();

            // About and Activate each print a dialog line before the window. Send resets Since
            // first, so each dialog line must open it.
            session.Send("click About");
            Assert.StartsWith("dialog AboutUsDlg\nwindow", session.Since);
            string window = session.Send("click ActLic");

            Assert.StartsWith("dialog ActivateLicDlg\nwindow \"OLM to vCard Converter (Trial Edition)\"", session.Since);
            // After Activate the button still reads Activate, so the program remains the trial.
            Assert.Contains("ActLic: button \"Activate\"", window);
            Assert.DoesNotContain("error", session.Since);
        }

        [Fact]
        public void TheCloseButtonEndsTheProgram()
        {
            using var session = new ProgramSession();
            // close must end the process within the session's time limit, and Ends reports whether
            // it did.
            Assert.True(session.Ends("close"));
        }
    }
}
