/*
 * One row of the tab 4 results table: a file name, counts of emails, contacts, calendars and other
 * items, and a status, all held as strings and set by the constructor.
 */
namespace MacMBoxExport
{
    public class Tab4Table
    {
        public string FileName { get; set; }
        public string Emails { get; set; }
        public string Contacts { get; set; }
        public string Calendars { get; set; }
        public string Other { get; set; }
        public string Status { get; set; }

        public Tab4Table(string fileName, string emails, string contacts, string calendars, string other, string status)
        {
            FileName = fileName;
            Emails = emails;
            Contacts = contacts;
            Calendars = calendars;
            Other = other;
            Status = status;
        }
    }
}
