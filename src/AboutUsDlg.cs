using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // The About dialog, shown through the AbtModalSegue.
    [Register("AboutUsDlg")]
    public class AboutUsDlg : NSViewController
    {
        public NSViewController Presentor { get; set; }

        public AboutUsDlg(IntPtr handle) : base(handle)
        {
        }
    }
}
