/*
 * Checks the window a fresh start prints: the trial title, the Activate button, tab 1, both export
 * types in the pop-up, and the Desktop of the session's home as the destination.
 */
using System.IO;
using Xunit;

namespace MacMBoxExport.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheFirstWindowIsTheTrialOnTab1WithBothFormatsAndTheDesktop()
        {
            using var session = new ProgramSession();
            string window = session.Send("show");

            Assert.StartsWith("window \"OLM to vCard Converter (Trial Edition)\"\n", window);
            Assert.Contains("ActLic: button \"Activate\"", window);
            Assert.Contains("TabView: tab Tab1 \"Select Files\"", window);
            Assert.Contains("PopupExportType: pop-up \"vCard Format\" of \"vCard Format\", \"iCloud Contacts\"", window);
            Assert.Contains("DestPathField: \"" + Path.Combine(session.Home, "Desktop") + "\"", window);
        }
    }
}
