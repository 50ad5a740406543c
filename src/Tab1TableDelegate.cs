/*
 * Builds each tab 1 cell as a text field holding that row's file path from the shared data source.
 * It does this for any column that asks.
 */
using System;
using AppKit;

namespace MacMBoxExport
{
    public class Tab1TableDelegate : NSTableViewDelegate
    {
        private Tab1TableDataSource DataSource;

        public Tab1TableDelegate(Tab1TableDataSource datasource)
        {
            DataSource = datasource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField view = new NSTextField();
            try
            {
                // A row past the end of the list throws here; the catch logs the error and a blank
                // field is still returned, so the table keeps drawing.
                view.StringValue = DataSource.Tab1TableList[(int)row].FilePath;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in Tab1TableDelegate.GetViewForItem func");
            }
            return view;
        }
    }
}
