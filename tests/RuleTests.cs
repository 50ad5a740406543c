/*
 * Checks the export's rules end to end. Each test starts the program in a ProgramSession, writes
 * an archive with Olm, scans it, sets the window by typed commands and exports. It then reads the
 * vCard files and the saving log written under the Desktop. Cards counts the cards in one file,
 * and most tests compare those counts or the exact file text.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MacMBoxExport.Tests
{
    // The rules the export rests on, through the program as a user runs it.
    public class RuleTests
    {
        /// <summary>
        /// Counts the occurrences of BEGIN:VCARD, one per card written.
        /// </summary>
        static int Cards(string path) => Regex.Matches(File.ReadAllText(path), "BEGIN:VCARD").Count;

        [Fact]
        public void TheTrialStopsAt25ContactsAnd5MembersOfAGroup()
        {
            using var session = new ProgramSession();
            // One group of 7 members plus 30 people makes 31 items; the trial keeps 25 contacts
            // and the first 5 members of the group.
            string[] items = new[] { Olm.Group("Team", 7) }.Concat(Olm.People(30)).ToArray();
            session.Scan(Olm.Write(session.File("a.olm"), Olm.Folder("Local/Address Book", items)));

            session.Export();

            Assert.Equal(25, Cards(session.Exported("/Address Book/AllContacts.vcf").Single()));
            Assert.Equal(5, Cards(session.Exported("/Address Book/Team.vcf").Single()));
            // The log's total is 25 of 31, the 31 being the 30 people and the one group.
            Assert.Contains("Total Contacts Converted : 25/31\n", File.ReadAllText(session.Desktop + "/TalsaTix/OLMToVcardConverter/SavingLog.txt"));
        }

        [Fact]
        public void TheVCardsCarryEachFieldKindAndAGroupHasACardAMember()
        {
            using var session = new ProgramSession();
            // Uses every field the reader maps, each with a distinct value, so each line of the
            // card shows where it came from. The email comes last, as Contact requires.
            string contact = Olm.Contact(("Title", "Dr."), ("FirstName", "Ann"), ("MiddleName", "B"), ("LastName", "Lee"), ("SetNameSuffix", "Jr."),
                ("BusinessCompany", "Acme"), ("BusinessDepartment", "Sales"), ("BusinessTitle", "Manager"),
                ("BusinessPhone", "111"), ("BusinessFax", "222"), ("HomePhone", "333"), ("CellPhone", "444"), ("OtherPhone", "555"), ("OtherFax", "666"),
                ("BusinessStreetAddress", "1 Main St"), ("BusinessCity", "Springfield"), ("BusinessState", "IL"), ("BusinessZip", "62701"), ("BusinessCountry", "USA"),
                ("HomeStreetAddress", "2 Elm St"), ("HomeCity", "Shelbyville"), ("HomeState", "IL"), ("HomeZip", "62565"), ("HomeCountry", "USA"),
                ("BusinessHomePage", "https://acme.example"), ("HomeWebPage", "https://ann.example"), ("NickName", "Annie"),
                ("Anniversary", "2001-06-01"), ("Birthday", "1980-01-02"), ("NotesPlain", "Line one\nLine two"), ("DefaultEmailAddress", "ann@example.com"));
            session.Scan(Olm.Write(session.File("a.olm"), Olm.Folder("Local/Address Book", contact, Olm.Group("Team", 2))));

            session.Export();

            // The expected card fixes the field order and the N order of family, given, middle,
            // title and suffix. It also fixes the ADR layout with the street third, the newline in
            // the notes written as a backslash and n, an empty REV line, and a leading newline in
            // the file.
            Assert.Equal("\nBEGIN:VCARD\nVERSION:3.0\nN:Lee;Ann;B;Dr.;Jr.\nFN:Dr. Ann B Lee Jr.\nORG:Acme;Sales\nTITLE:Manager\n"
                + "TEL;WORK;VOICE:111\nTEL;WORK;FAX:222\nTEL;HOME;VOICE:333\nTEL;CELL;VOICE:444\nTEL;VOICE:555\nTEL;FAX:666\n"
                + "ADR;WORK;PREF:;;1 Main St;Springfield;IL;62701;USA;\nADR;HOME:;;2 Elm St;Shelbyville;IL;62565;USA;\n"
                + "URL;WORK:https://acme.example\nURL;HOME:https://ann.example\nNICKNAME:Annie\nEMAIL;TYPE=PREF,INTERNET:ann@example.com\nNOTE:Line one\\nLine two\n"
                + "X-ANNIVERSARY:2001-06-01\nBDAY:1980-01-02\nREV:\nEND:VCARD\n",
                File.ReadAllText(session.Exported("/Address Book/AllContacts.vcf").Single()));
            // A group's file holds one card per member, built only from its display name and
            // address, and each card is followed by a blank line.
            Assert.Equal("BEGIN:VCARD\nVERSION:3.0\nN:Member 1\nFN:Member 1\nEMAIL;TYPE=PREF,INTERNET:member1@example.com\nEND:VCARD\n\n"
                + "BEGIN:VCARD\nVERSION:3.0\nN:Member 2\nFN:Member 2\nEMAIL;TYPE=PREF,INTERNET:member2@example.com\nEND:VCARD\n\n",
                File.ReadAllText(session.Exported("/Address Book/Team.vcf").Single()));
        }

        [Fact]
        public void WithTheSingleFileCheckboxOffEachContactGoesToAFileOfItsGivenName()
        {
            using var session = new ProgramSession();
            session.Scan(Olm.Write(session.File("a.olm"), Olm.Folder("Local/Address Book", Olm.People(2))));
            session.Send("click NextButton");
            // Unticks the single file checkbox, which starts ticked, so each contact goes to a
            // file named after its first name.
            session.Send("click Tab3SingleVCF");

            session.Send("click NextButton");
            session.WaitFor("alert Informational: \"Trial version\"");

            // Given1 and Given2 come from Olm.People; the path keeps the archive name and its
            // folder path below the destination.
            Assert.Equal(1, Cards(session.Exported("/a.olm/Local/Address Book/Given1.vcf").Single()));
            Assert.Equal(1, Cards(session.Exported("/a.olm/Local/Address Book/Given2.vcf").Single()));
            Assert.Empty(session.Exported("/AllContacts.vcf"));
        }

        [Fact]
        public void TheICloudExportStartsTheNextNumberedFileOnceOnePasses230400Bytes()
        {
            using var session = new ProgramSession();
            // Writes 25 people whose notes are 10000 characters each, so the cards together pass
            // 230400 bytes and the export must split them.
            session.Scan(Olm.Write(session.File("a.olm"), Olm.Folder("Local/Address Book", Olm.People(25, new string('x', 10000)))));
            session.Send("click NextButton");
            session.Send("pick PopupExportType iCloud Contacts");

            session.Send("click NextButton");
            session.WaitFor("alert Informational: \"Trial version\"");

            string first = session.Exported("/a.olm/Local/Address Book/AllContacts0.vcf").Single();
            string second = session.Exported("/a.olm/Local/Address Book/AllContacts1.vcf").Single();
            // The mean size of a card in the first file, a little over 10000 bytes.
            int card = (int)new FileInfo(first).Length / Cards(first);
            // The first file ends with the card that takes it past 230400 bytes, so it exceeds the
            // limit by at most about one card. With cards of about 10 KB, it holds roughly 23 of
            // the 25.
            Assert.InRange(new FileInfo(first).Length, 230401, 230400 + card);
            // No card is lost or repeated across the two files.
            Assert.Equal(25, Cards(first) + Cards(second));
        }

        [Fact]
        public void OnlyTheFoldersTickedUnderEachFileAreExported()
        {
            using var session = new ProgramSession();
            string first = Olm.Write(session.File("first.olm"), Olm.Folder("Local/Address Book", Olm.People(2)));
            string second = Olm.Write(session.File("second.olm"), Olm.Folder("Local/Address Book", Olm.People(3)));
            string window = session.Scan(first, second);
            // Rows run file, Local, Address Book for the first archive, so row 2 is its Address
            // Book and row 3 is the second archive.
            Assert.Contains("row 2:     [x] \"Address Book\"\n      row 3: [x] \"" + second + "\"", window);

            // Unticks the first archive's Address Book, at row 2.
            session.Send("click Tab2Table 2");
            session.Export();

            Assert.Empty(session.Exported("/first.olm/Local/Address Book/AllContacts.vcf"));
            Assert.Equal(3, Cards(session.Exported("/second.olm/Local/Address Book/AllContacts.vcf").Single()));
        }

        [Fact]
        public void AListWithNoValidOlmFileAlerts()
        {
            using var session = new ProgramSession();
            File.WriteAllText(session.File("empty.olm"), "");
            File.WriteAllText(session.File("notes.txt"), "not an archive");

            // The scan still reaches completion even though neither file is an archive.
            session.Scan(session.File("empty.olm"), session.File("notes.txt"));

            Assert.Contains("alert Critical: \"No valid olm file found.\"", session.Since);
            // Nothing usable was scanned, so Next stays disabled.
            Assert.Contains("NextButton: button \"Next\" (disabled)", session.Window);
        }

        [Fact]
        public void AnEmptyDestinationAlertsAndStaysOnTab3()
        {
            using var session = new ProgramSession();
            session.Scan(Olm.Write(session.File("a.olm"), Olm.Folder("Local/Address Book", Olm.People(1))));
            session.Send("click NextButton");
            // Typing with no text empties the destination field.
            session.Send("type DestPathField");

            string window = session.Send("click NextButton");

            Assert.Contains("alert Warning: \"You have not selected destination path.\"", session.Since);
            // Send returns the window printed after the click, and that window still shows tab 3.
            Assert.Contains("TabView: tab Tab3", window);
        }
    }
}
