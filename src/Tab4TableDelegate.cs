/*
 * Fills each tab 4 cell with a text field whose text is chosen from that row's entry by the
 * column's identifier. Lookup failures are logged instead of thrown.
 */
using System;
using AppKit;

namespace MacMBoxExport
{
    public class Tab4TableDelegate : NSTableViewDelegate
    {
        private Tab4TableDataSource DataSource;

        public Tab4TableDelegate(Tab4TableDataSource datasource)
        {
            DataSource = datasource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // The field is made before the try, so a view is returned even when the lookup fails.
            NSTextField view = new NSTextField();
            try
            {
                // The row is cast to int; a row out of range throws here, and the catch logs it.
                Tab4Table rowData = DataSource.Tab4TableList[(int)row];
                // A column whose identifier matches none of these cases gets a blank field.
                switch (tableColumn.Identifier)
                {
                    case "File":
                        view.StringValue = rowData.FileName;
                        break;
                    case "Contacts":
                        view.StringValue = rowData.Contacts;
                        break;
                    case "Other":
                        view.StringValue = rowData.Other;
                        break;
                    case "Status":
                        view.StringValue = rowData.Status;
                        break;
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in Tab4TableDelegate.GetViewForItem func");
            }
            return view;
        }
    }
}
