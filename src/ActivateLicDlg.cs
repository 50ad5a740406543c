using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // The activation dialog, shown through the LicModalSegue. Activation itself is not in this program.
    [Register("ActivateLicDlg")]
    public class ActivateLicDlg : NSViewController
    {
        public event EventHandler HideActButton;

        public NSViewController Presentor { get; set; }

        public ActivateLicDlg(IntPtr handle) : base(handle)
        {
        }
    }
}
