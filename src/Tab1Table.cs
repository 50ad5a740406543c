/*
 * One row of the tab 1 table: a single file path, shown as text.
 */
namespace MacMBoxExport
{
    public class Tab1Table
    {
        public string FilePath { get; set; }

        public Tab1Table(string filePath)
        {
            FilePath = filePath;
        }
    }
}
