/*
 * Builds test archives on disk. Write stores name and text pairs as zip entries, and first creates
 * an entry for each parent folder, once per folder. Folder, Contacts, Contact, Person, People and
 * Group assemble the address book XML out of strings, so a test nests them as Write(path,
 * Folder(name, People(n))). WriteMany builds one large archive and copies it, for tests that must
 * interrupt long work.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace MacMBoxExport.Tests
{
    // Outlook for Mac archives made at run time: zip files whose entries include their folder entries.
    static class Olm
    {
        public static string Write(string path, params (string Name, string Text)[] files)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Holds the folder entries already made, so a prefix shared by many files, such as
                // "Local/" for every message, gets a single entry.
                var folders = new HashSet<string>();
                foreach (var file in files)
                {
                    // Visits each slash after the first character: for "Local/Inbox/message0.xml"
                    // it yields "Local/" then "Local/Inbox/". A name starting with a slash stops
                    // at once, since IndexOf returns 0, and gets no folder entries.
                    for (int slash = file.Name.IndexOf('/'); slash > 0; slash = file.Name.IndexOf('/', slash + 1))
                    {
                        if (folders.Add(file.Name.Substring(0, slash + 1)))
                        {
                            zip.CreateEntry(file.Name.Substring(0, slash + 1));
                        }
                    }
                    // The writer is disposed before the next CreateEntry, which closes the entry
                    // stream; an archive in Create mode writes one entry at a time.
                    using (var writer = new StreamWriter(zip.CreateEntry(file.Name).Open()))
                    {
                        writer.Write(file.Text);
                    }
                }
            }
            // Returns the path it was given, so a call can sit inside Scan or AddFiles.
            return path;
        }

        /// <summary>
        /// Places Contacts.xml inside the given folder and pairs it with its text, the shape Write
        /// takes.
        /// </summary>
        public static (string, string) Folder(string folder, params string[] items) => (folder + "/Contacts.xml", Contacts(items));

        public static string Contacts(params string[] items)
        {
            // elementCount counts every item passed, groups as well as contacts.
            return "<contacts elementCount=\"" + items.Length + "\">\n" + string.Concat(items) + "</contacts>\n";
        }

        // The default email address goes last, as the reader takes the element after it for its own.
        public static string Contact(params (string Field, string Value)[] fields)
        {
            var xml = new StringBuilder("  <contact>\n");
            foreach (var (field, value) in fields)
            {
                // Every other field becomes an element named OPFContactCopy followed by the field
                // name, holding the value.
                xml.Append(field == "DefaultEmailAddress"
                    ? "    <OPFContactCopyDefaultEmailAddress>\n      <contactEmailAddress OPFContactEmailAddressAddress=\"" + value
                        + "\" OPFContactEmailAddressName=\"Someone\" OPFContactEmailAddressType=\"0\"/>\n    </OPFContactCopyDefaultEmailAddress>\n"
                    : "    <OPFContactCopy" + field + ">" + value + "</OPFContactCopy" + field + ">\n");
            }
            return xml.Append("  </contact>\n").ToString();
        }

        public static string Person(int number, string notes = "")
        {
            // Person(3) gives FirstName Given3, LastName Family and an email address built from
            // the number. The email is added after any notes, as Contact requires.
            var fields = new List<(string, string)> { ("FirstName", "Given" + number), ("LastName", "Family") };
            if (notes.Length > 0)
            {
                fields.Add(("NotesPlain", notes));
            }
            fields.Add(("DefaultEmailAddress", "person" + number + "@example.com"));
            return Contact(fields.ToArray());
        }

        /// <summary>
        /// Numbers people from 1, so People(2) yields Given1 and Given2, each with the same notes.
        /// </summary>
        public static string[] People(int count, string notes = "") => Enumerable.Range(1, count).Select(number => Person(number, notes)).ToArray();

        public static string Group(string name, int members)
        {
            // Members are numbered from 1, and each is an address whose display name is Member and
            // its number.
            return "  <group>\n    <OPFGroupCopyDisplayName>" + name + "</OPFGroupCopyDisplayName>\n    <OPFGroupCopyMemberList>"
                + string.Concat(Enumerable.Range(1, members).Select(number => "<emailAddress OPFContactEmailAddressAddress=\"member" + number
                    + "@example.com\" OPFContactEmailAddressName=\"Member " + number + "\" OPFContactEmailAddressType=\"0\"/>"))
                + "</OPFGroupCopyMemberList>\n  </group>\n";
        }

        // A folder of many archives of many small messages, so that a scan or an export lasts long enough to stop.
        public static string WriteMany(string folder)
        {
            Directory.CreateDirectory(folder);
            // Makes 1500 message entries, each an empty emails list, plus an address book of two
            // people so that the export has contacts to write.
            var files = Enumerable.Range(0, 1500).Select(number => ("Local/Inbox/message" + number + ".xml", "<emails>\n</emails>\n")).ToList();
            files.Add(Folder("Local/Address Book", People(2)));
            Write(folder + "/archive0.olm", files.ToArray());
            // Copies 1 to 79 join archive0, giving 80 identical archives without rebuilding the
            // zip each time.
            for (int copy = 1; copy < 80; copy++)
            {
                File.Copy(folder + "/archive0.olm", folder + "/archive" + copy + ".olm");
            }
            return folder;
        }
    }
}
