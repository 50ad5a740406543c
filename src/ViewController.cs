/*
 * Runs a four-tab wizard that reads OLM archives as zip files and writes their contacts out as
 * vCard files or as iCloud-sized vCard batches. On Tab 1 the user picks files and folders into
 * inputList. Next starts a BackgroundWorker running FillDataforTab2, which scans each archive's
 * entries, mirrors its folders into the Node tree shown on Tab 2, and records per-archive counts
 * in parallel lists. The checked nodes become "index:path" strings in inputListFin. The Tab 3 Next
 * then starts bkThreadTab4Next_DoWork, which calls ReadFolderStructure for each archive. Worker
 * threads touch the UI only through BeginInvokeOnMainThread, and they poll StopFlag or
 * Tab2StopFlag so the user can abort.
 */
using AppKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.Security.Cryptography;
using System.Globalization;
using Thunderbird;

namespace MacMBoxExport
{
    /// <summary>
    /// The Register attribute exposes the class to the Objective-C runtime under the name
    /// "ViewController", which is how the storyboard finds and creates this controller.
    /// </summary>
    [Register("ViewController")]
    public class ViewController : NSViewController
    {

        /// <summary>
        /// Tab 1 table source. initFunc creates it, and it must stay index-aligned with inputList
        /// because Tab1RemoveClick removes the same index from both.
        /// </summary>
        Tab1TableDataSource Tab1DataSourceObj;
        /// <summary>
        /// Tab 2 outline source. ViewDidLoad builds it around nodeTree, which is why rescans clear
        /// nodeTree's children instead of replacing the root object.
        /// </summary>
        Tab2TableDataSource Tab2DataSourceObj;
        /// <summary>
        /// Tab 4 table source. initFunc creates it, and UpdateExportStatus rebuilds its row list
        /// from the per-archive result lists on every call.
        /// </summary>
        Tab4TableDataSource Tab4DataSourceObj;

        /// <summary>
        /// Paths chosen on Tab 1, in the same order as the Tab 1 table rows. Folder picks are
        /// stored with a trailing "_D" so FillDataforTab2 can tell them apart from single files.
        /// </summary>
        public List<string> inputList = new List<string>();
        public List<string> inputListTab2 = new List<string>();
        /// <summary>
        /// Selected folders collected by GetSelectedItems as "fileIndex:relativeFolder".
        /// bkThreadTab4Next_DoWork splits each one at the first ':' to give each archive only its
        /// own folders.
        /// </summary>
        public List<string> inputListFin = new List<string>();

        /// <summary>
        /// Number of XML entries in the archive being exported, copied from
        /// TotXMLFilesInOLMCountList. It divides the archive's share of the progress bar and
        /// appears as the total in the final log line.
        /// </summary>
        int iTotalMailCount;
        /// <summary>
        /// Items written for the current archive. ReadFolderStructure resets it at its start and
        /// compares it with 25 whenever strProductType is "1".
        /// </summary>
        int iTotExportedItemCount;
        /// <summary>
        /// Number of contact XML files parsed in this run. ThreadInitializaion zeroes it, and it is
        /// written to TotExportedCountList after each parsed file.
        /// </summary>
        int iExportedMailCount;
        /// <summary>
        /// Export output root. NextButtonClick sets it to the chosen folder plus a timestamp
        /// folder, and the export worker then narrows it to a per-archive subfolder for each file.
        /// </summary>
        string strDestFilePath;
        /// <summary>
        /// The run's timestamp folder, kept apart from strDestFilePath so the completion handlers
        /// open the root of the run rather than the last archive's subfolder.
        /// </summary>
        string strDestFilePathForDisplay;
        /// <summary>
        /// Abort request for the export. StopButtonClick sets it on the main thread, and the worker
        /// reads it between entries and between XML elements.
        /// </summary>
        bool StopFlag;
        public delegate void RefreshNode();
        public delegate void UpdateTab4Status();
        /// <summary>
        /// Value of the overall bar. UpdateProgressBar adds ProgressValue once per finished
        /// archive.
        /// </summary>
        double Progress;
        /// <summary>
        /// Finer bar value that grows by IntermediateProgressValue2 after each written contact.
        /// UpdateIntermediateProgressBar shows it.
        /// </summary>
        double IntermediateProgress;
        /// <summary>
        /// Share of the bar for one archive: 100 / number of archives, computed in integer
        /// arithmetic before it is stored.
        /// </summary>
        double ProgressValue;
        /// <summary>
        /// One XML entry's share of ProgressValue, that is ProgressValue divided by
        /// iTotalMailCount.
        /// </summary>
        double IntermediateProgressValue;
        /// <summary>
        /// One contact's share of IntermediateProgressValue, based on the elementCount attribute of
        /// the contacts element.
        /// </summary>
        double IntermediateProgressValue2;
        /// <summary>
        /// Zero-based index of the archive being exported. It indexes every per-archive list, so
        /// each list must already hold an element at this index before that element is read or
        /// assigned.
        /// </summary>
        int iFileCount;
        /// <summary>
        /// Holds a SavingTypes value that GetSelectedExportType sets from the Tab 3 popup. It is
        /// passed to ReadFolderStructure as iSavingType.
        /// </summary>
        int iExportType;
        /// <summary>
        /// Number of archives the export has started so far. UpdateExportStatus shows at most this
        /// many rows.
        /// </summary>
        int iFileCountForDispaly;
        /// <summary>
        /// Text after "PType:" in the config file. "1" turns on the 25-item limit, the trial alerts
        /// and the demo title; "2" hides the activation button.
        /// </summary>
        string strProductType;
        /// <summary>
        /// Folder picked on Tab 3, the Desktop by default. The export creates its timestamp folder
        /// inside it.
        /// </summary>
        string strDestFilePathTab3;
        string strConfigBasePath;
        /// <summary>
        /// Product folder under the user's home. ReadEntryFromConfigFile and CreateConfigFile build
        /// their paths from it, so ViewWillAppear sets it before the first read.
        /// </summary>
        string CONFIGFILEPATH;
        string CONFIGFILENAMEWITHPATH;
        /// <summary>
        /// Message shown by OnExceptionRaisedInThread. initFunc sets it to a single space.
        /// </summary>
        string strExpString;
        string strTempFolder;
        /// <summary>
        /// Root of the Tab 2 folder tree. It is created once in ViewDidLoad with id 101 and State
        /// 2, and each scan only clears its children.
        /// </summary>
        protected Node nodeTree;
        /// <summary>
        /// Scan abort flag, 0 or 1. Tab2StopButtonClick sets it to 1, FillDataforTab2 and
        /// OlmFolderExtraction poll it, and BackButtonClick resets it to 0.
        /// </summary>
        int Tab2StopFlag;
        /// <summary>
        /// Path written by the scanning thread and shown by Tab2ScanInProgressStatusUpdate. The
        /// main thread shows whatever value the field holds when the posted block runs.
        /// </summary>
        string Tab2StatusUpdateStr;
        /// <summary>
        /// Length of the current extraction folder path. OlmFolderExtraction sets it, and getDir1
        /// strips this many characters plus the slash to turn extracted paths back into names
        /// relative to the archive.
        /// </summary>
        int strTempFolderLen;
        /// <summary>
        /// XML file count for one archive, built up by OlmFolderExtraction. The caller zeroes it
        /// before each archive and then appends it to TotXMLFilesInOLMCountList.
        /// </summary>
        int iTotXMLFilesInOLM;
        /// <summary>
        /// Folder count for one archive, kept the same way as iTotXMLFilesInOLM and appended to
        /// TotFolderCountList.
        /// </summary>
        int iTotFoldersCountInOLM;
        /// <summary>
        /// Folders seen so far while exporting the current archive. It is shown as the left side of
        /// the "n/total" folder status.
        /// </summary>
        int iCurFoldersCountInOLM;
        /// <summary>
        /// Contacts declared in the elementCount attributes of the current archive, summed over its
        /// contact files. It is the total in the "Contacts Converted" log line.
        /// </summary>
        int iTotContactsInOLM;
        string Tab4ContactStatusUpdateStr;
        string Tab4FileStatusUpdateStr;
        string Tab4FolderStatusUpdateStr;
        /// <summary>
        /// Mirrors the Tab 3 single-file checkbox. True appends every vCard to AllContacts.vcf;
        /// false writes one file per contact named by its first name.
        /// </summary>
        bool singleVCFFlag;
        string Tab4CalendarStatusUpdateStr;
        string Tab4EmailStatusUpdateStr;
        string Tab4FolderCountStatusUpdateStr;
        string Tab4FilesCountStatusUpdateStr;
        /// <summary>
        /// Text shown in Tab4ItemCountStatusText by UpdateExportStatus. ReadFolderStructure sets it
        /// to counterBG after each contact.
        /// </summary>
        string Tab4CurXMLFileContactUpdateStr;
        /// <summary>
        /// Set by ViewWillDisappear so the next ViewWillAppear returns early instead of re-running
        /// initFunc and wiping the wizard state.
        /// </summary>
        bool downFlag;

        /// <summary>
        /// Per-archive result lists indexed by iFileCount. UpdateExportStatus shows row i only when
        /// the file, email, contact, calendar, other and status lists all have an element i.
        /// </summary>
        public List<int> TotFilesCountList = new List<int>();
        public List<int> TotFolderCountList = new List<int>();
        public List<int> TotExportedCountList = new List<int>();
        public List<int> TotEmailCountList = new List<int>();
        public List<int> TotContactCountList = new List<int>();
        public List<int> TotCalendarCountList = new List<int>();
        public List<int> TotOtherCountList = new List<int>();
        public List<string> ExportedStatusList = new List<string>();
        /// <summary>
        /// Filled during the Tab 2 scan with one entry per archive, in inputOLMFilesList order. The
        /// export reads it back with the same index.
        /// </summary>
        public List<int> TotXMLFilesInOLMCountList = new List<int>();
        /// <summary>
        /// Non-empty .olm files found by the scan, in export order. Its Count right after a file is
        /// appended is that file's 1-based position, the number that prefixes its selections in
        /// inputListFin.
        /// </summary>
        public List<string> inputOLMFilesList = new List<string>();
        /// <summary>
        /// For archives found inside a picked folder, the folder they came from. Single-file inputs
        /// add nothing here.
        /// </summary>
        public List<string> inputOLMFilesRootList = new List<string>();

        bool SkipFile;
        /// <summary>
        /// Suffix of the AllContactsN.vcf file being filled in iCloud mode. It is reset to 0 for
        /// each archive and raised when the current file passes 230400 bytes.
        /// </summary>
        int iFileCountICloud;
        public delegate void getDir(string dir, ref long Pid, Node nn);


        /// <summary>
        /// The runtime calls this when the storyboard creates the controller. The native handle is
        /// passed straight to the base class.
        /// </summary>
        public ViewController(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Returns the MD5 digest of byteInput as uppercase hex, two characters per byte. A 16-byte
        /// digest gives 32 characters, and format "X2" turns the byte 10 into "0A". Any exception
        /// is logged and an empty string is returned.
        /// </summary>
        public string GetMD5Hash(byte[] byteInput)
        {
            try
            {
                byte[] hash = new MD5CryptoServiceProvider().ComputeHash(byteInput);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.GetMD5Hash func");
                return "";
            }
        }

        /// <summary>
        /// If the window's close button reports state On, the whole process is killed at once.
        /// Otherwise downFlag is set so the next appearance keeps the current state.
        /// </summary>
        public override void ViewWillDisappear()
        {
            if (View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.On)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            downFlag = true;
        }

        /// <summary>
        /// Reads the product type, then sets the title, the activation button and the export popup
        /// to match before calling initFunc. The body is skipped once after a disappearance flagged
        /// by downFlag.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            try
            {
                // The flag is cleared before returning, so only the first appearance after a
                // disappearance is skipped.
                if (downFlag)
                {
                    downFlag = false;
                    return;
                }
                // The config paths are set here, before ReadEntryFromConfigFile builds its path
                // from CONFIGFILEPATH. Otherwise the lookup would use an unset folder.
                strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;
                ProdNameLabelText1.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                ProdNameLabelText2.StringValue = Constants.PRODUCTNAMEFORIMAGE2;
                // A missing config file makes ReadEntryFromConfigFile return "1", so a fresh setup
                // takes the trial branch. A value that is neither "1" nor "2" leaves the popup and
                // ActLic as the storyboard made them.
                strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
                if (strProductType == "2")
                {
                    ActLic.Enabled = false;
                    ActLic.Hidden = true;
                    SetWindowTitle(Constants.PRODUCTNAME);
                    PopupExportType.RemoveAllItems();
                    // Both branches add the same two titles. GetSelectedExportType and
                    // PopupExportTypeClick compare against these exact strings.
                    PopupExportType.AddItem("vCard Format");
                    PopupExportType.AddItem("iCloud Contacts");
                }
                else if (strProductType == "1")
                {
                    ActLic.Enabled = true;
                    ActLic.Hidden = false;
                    SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                    PopupExportType.RemoveAllItems();
                    PopupExportType.AddItem("vCard Format");
                    PopupExportType.AddItem("iCloud Contacts");
                    PopupExportType.SelectItem(0);
                }
                initFunc();
            }
            catch (Exception ex)
            {
                // If setup throws, the activation button is shown and enabled so the licensing
                // dialog can still be reached.
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.ViewWillAppear func");
                ActLic.Enabled = true;
                ActLic.Hidden = false;
            }
        }

        /// <summary>
        /// Puts the controls and counters back in the Tab 1 starting state. Each step has its own
        /// try block, so a missing outlet only skips that step and logs its own tag instead of
        /// stopping the rest.
        /// </summary>
        public void initFunc()
        {
            try
            {
                try
                {
                    // Creates the log folder on the Desktop. The completion alerts and the "Show
                    // Report" button later open SavingLog.txt from this folder.
                    string strLogDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strLogDir += "/TalsaTix/OLMToVcardConverter";
                    if (!Directory.Exists(strLogDir))
                    {
                        Directory.CreateDirectory(strLogDir);
                    }
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF01 func");
                }
                try
                {
                    // SkipFile is read in the ReadFolderStructure entry loop and is false from
                    // here on.
                    SkipFile = false;
                    ComboExportType.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF03");
                }
                try
                {
                    BackButton.Enabled = false;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF04");
                }
                try
                {
                    BackButton.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF05");
                }
                try
                {
                    StopButton.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF06");
                }
                try
                {
                    // A fresh Tab 1 source is created, but inputList itself is not cleared here.
                    Tab1DataSourceObj = new Tab1TableDataSource();
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF07");
                }
                try
                {
                    // Selects the first tab so the wizard always opens on the input page.
                    NSTabViewItem item = TabView.Item(0);
                    TabView.Select(item);
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF08");
                }
                try
                {
                    ComboExportType.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF09");
                }
                try
                {
                    // Selects the first popup item, "vCard Format", so GetSelectedExportType maps
                    // to the vCard type unless the user changes it.
                    PopupExportType.SelectItem(0);
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF11");
                }
                try
                {
                    // A fresh Tab 4 source. UpdateExportStatus and NextButtonClick replace its
                    // rows later.
                    Tab4DataSourceObj = new Tab4TableDataSource();
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF14");
                }
                try
                {
                    // Counters that the worker threads read start from zero here. NextButtonClick
                    // resets the progress values again before each export.
                    StopFlag = false;
                    FirstProgressBar.Hidden = true;
                    Tab2WaitCursor.Hidden = true;
                    ProgressValue = 0;
                    Progress = 0;
                    iFileCount = 0;
                    iExportType = 0;
                    iFileCountForDispaly = 0;
                    IntermediateProgressValue = 0;
                    IntermediateProgressValue2 = 0;
                    IntermediateProgress = 0;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF15");
                }
                try
                {
                    // The Desktop is the default destination for both the visible field and the
                    // backing string. BrowseButtonClick always updates the two together.
                    DestPathField.StringValue = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strDestFilePathTab3 = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF16");
                }
                // A single space, not empty, so the message text set from it is never empty.
                strExpString = " ";
                Tab2StopFlag = 0;
                Tab2StatusUpdateStr = "";
                try
                {
                    // Only the length is kept. OlmFolderExtraction later replaces strTempFolderLen
                    // with the length of its own extraction folder before getDir1 uses it.
                    strTempFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strTempFolderLen = strTempFolder.Length;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF17");
                }
                try
                {
                    iTotXMLFilesInOLM = 0;
                    iTotFoldersCountInOLM = 0;
                    iCurFoldersCountInOLM = 0;
                    Tab4StatusText.StringValue = "";
                    Tab4StatusText2.StringValue = "";
                    Tab4StatusText3.StringValue = "";
                    Tab4ContactStatusUpdateStr = "";
                    Tab4FileStatusUpdateStr = "";
                    Tab4FolderStatusUpdateStr = "";
                    // Default is one combined vCard file. NextButtonClick re-reads the checkbox
                    // before each export.
                    singleVCFFlag = true;
                    Tab4CalendarStatusUpdateStr = "";
                    Tab4EmailStatusUpdateStr = "";
                    Tab4FolderCountStatusUpdateStr = "";
                    Tab4FilesCountStatusUpdateStr = "";
                    iTotContactsInOLM = 0;
                    Tab4CurXMLFileContactUpdateStr = "";
                    strDestFilePathForDisplay = "";
                    downFlag = false;
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.IF18");
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.initFunc2 func");
            }
        }

        /// <summary>
        /// Builds the empty root and connects the Tab 2 outline to a data source and delegate over
        /// it, then calls the base method. nodeTree must exist before ViewWillAppear, RefreshTab2
        /// or any scan touches it.
        /// </summary>
        public override void ViewDidLoad()
        {
            try
            {
                // The root id is 101, and FillDataforTab2 starts its counter at 102 so child ids
                // never equal the root's.
                nodeTree = new Node("Root", "Root", 101, 0, 0, 0);
                nodeTree.Parent = null;
                nodeTree.State = 2;
                Tab2DataSourceObj = new Tab2TableDataSource(nodeTree);
                Tab2Table.DataSource = Tab2DataSourceObj;
                Tab2Table.Delegate = new Tab2TableDelegate(Tab2DataSourceObj);
                base.ViewDidLoad();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.ViewDidLoad func");
            }
        }

        /// <summary>
        /// Sets the window title. Any exception, such as the view not being in a window yet, is
        /// only logged.
        /// </summary>
        public void SetWindowTitle(string strTitle)
        {
            try
            {
                View.Window.Title = strTitle;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.SetWindowTitle func");
            }
        }

        /// <summary>
        /// Passes straight through to the base property; nothing is cached here.
        /// </summary>
        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
            }
        }

        /// <summary>
        /// True only when inputList holds exactly fileName (ordinal string equality); an empty list
        /// gives false. Tab 1 uses it to skip duplicates, comparing folder paths with their "_D"
        /// suffix, so a folder and a file at the same path do not clash.
        /// </summary>
        public bool FindFileInInputList(string fileName)
        {
            try
            {
                bool Flag = true;
                if (inputList.Count == 0)
                {
                    Flag = false;
                }

                if (inputList.Find(x => x == fileName) == null)
                {
                    Flag = false;
                }
                return Flag;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.FindFileInInputList func");
                return false;
            }
        }
        /// <summary>
        /// Same test as FindFileInInputList but against the "index:path" strings in inputListFin,
        /// so the caller must pass the full prefixed form.
        /// </summary>
        public bool FindFileInInputListFin(string fileName)
        {
            try
            {
                bool Flag = true;
                if (inputListFin.Count == 0)
                {
                    Flag = false;
                }

                if (inputListFin.Find(x => x == fileName) == null)
                {
                    Flag = false;
                }
                return Flag;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.FindFileInInputListFin func");
                return false;
            }
        }



        /// <summary>
        /// Tells whether candidatePath resolves to basePath or to something below it. Ordinal
        /// comparison makes the test case-sensitive.
        /// </summary>
        private static bool IsPathInside(string basePath, string candidatePath)
        {
            // Both sides get one trailing '/' so the prefix test works per folder. With base /out,
            // candidate /out2 becomes "/out2/" and fails, /out/a becomes "/out/a/" and passes, and
            // /out itself passes. GetFullPath resolves ".." first, so /out/../x becomes /x and
            // fails.
            string fullBase = Path.GetFullPath(basePath).TrimEnd('/') + "/";
            string fullCandidate = Path.GetFullPath(candidatePath).TrimEnd('/') + "/";
            return fullCandidate.StartsWith(fullBase, StringComparison.Ordinal);
        }

        /// <summary>
        /// Reads an OLM file as a zip and mirrors only its folder entries as empty directories
        /// under a temp subfolder named after the file, skipping attachment folders. Along the way
        /// it counts folders and XML files into the two fields. It returns that directory, or
        /// "stop" if Tab2StopFlag was raised, or after an exception whatever path was built so far,
        /// which may be empty. The caller zeroes the counters first and deletes the returned folder
        /// afterwards.
        /// </summary>
        public string OlmFolderExtraction(String strFilePath)
        {
            string strTempPath = "";

            try
            {
                string strLocalFileName = Path.GetFileName(strFilePath);
                // using var keeps the file and the zip stream open until the method returns,
                // including the early exit on stop.
                using var fs = File.OpenRead(strFilePath);
                using var zipInputStream = new ZipInputStream(fs);
                ZipEntry entry = zipInputStream.GetNextEntry();
                strTempPath = Path.GetTempPath();
                // Path.GetTempPath may or may not end in '/', so one is added when missing before
                // the subfolder names are appended.
                if (strTempPath.Substring(strTempPath.Length - 1, 1) != "/")
                {
                    strTempPath = strTempPath + '/';
                }
                strTempPath += "TalsaTix/";
                strTempPath += strLocalFileName;

                // getDir1 strips this many characters plus one to get archive-relative names, so
                // the length must be stored before getDir1 walks the result.
                strTempFolderLen = strTempPath.Length;

                try
                {
                    // Top-level files left from an earlier run are deleted. Existing subfolders
                    // stay and CreateDirectory reuses them.
                    if (!Directory.Exists(strTempPath))
                    {
                        Directory.CreateDirectory(strTempPath);
                    }
                    foreach (string file in Directory.EnumerateFiles(strTempPath, "*.*", SearchOption.TopDirectoryOnly))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.OlmFolderExtraction01");
                }

                string strPDestPath = strTempPath;
                while (entry != null)
                {
                    // The status is posted before the stop check, so the label still shows a path
                    // when the scan is aborted.
                    Tab2StatusUpdateStr = strPDestPath;
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2ScanInProgressStatusUpdate();
                    });

                    // Stop is checked once per entry. Returning "stop" makes FillDataforTab2
                    // return 3.
                    if (Tab2StopFlag == 1)
                    {
                        strTempPath = "stop";
                        break;
                    }


                    // The destination is rebuilt from the root for every entry because a zip entry
                    // name already carries its full relative path, e.g. "Accounts/Inbox/".
                    strPDestPath = strTempPath;

                    string strEntry = entry.Name;
                    if (entry.IsDirectory)
                    {
                        // Attachment folders are neither created nor counted; IndexOf returning -1
                        // means the marker is absent. The test ignores case here.
                        if (strEntry.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                        {
                            strPDestPath = strPDestPath + '/' + strEntry;
                            try
                            {
                                // Entry names come from the archive. A name whose ".." resolves
                                // outside the extraction folder is not created, though it is still
                                // counted below.
                                if (IsPathInside(strTempPath, strPDestPath))
                                {
                                    Directory.CreateDirectory(strPDestPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                string strErr = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + strErr + " in VC.OlmFolderExtraction1");
                            }
                            iTotFoldersCountInOLM++;
                        }
                    }
                    else
                    {
                        // Files are counted but never extracted here. Categories.xml and anything
                        // under an attachments folder are left out, the same two exclusions
                        // ReadFolderStructure applies before it increments count0.
                        if (strEntry.IndexOf(@"Categories.xml", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                        {
                            if (strEntry.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                            {
                                iTotXMLFilesInOLM++;
                            }
                        }
                    }
                    // Advancing at the end of the loop means a stop still leaves the stream on the
                    // entry just reported.
                    entry = zipInputStream.GetNextEntry();
                }
                return strTempPath;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.OlmFolderExtraction2");

                return strTempPath;
            }
        }

        /// <summary>
        /// Modal critical alert. The scan worker posts it to the main thread when FillDataforTab2
        /// returns 1.
        /// </summary>
        public void ShowAlert()
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = "Ctitical error in initializing page 2 data.",
            };
            alert.RunModal();
        }

        /// <summary>
        /// Modal alert posted by the scan worker when FillDataforTab2 returns 2 because no usable
        /// .olm file was found.
        /// </summary>
        public void ShowAlertNoValidInput()
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = "No valid olm file found."
            };
            alert.RunModal();
        }



        /// <summary>
        /// Runs FillDataforTab2 on the BackgroundWorker thread and sends the outcome back to the
        /// main thread, since AppKit controls may only be touched there.
        /// </summary>
        private void bkThreadTab1Next_DoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // Return codes: 1 means an error, 2 means no valid archive, 3 means the user
                // stopped the scan, and 0 means success. Codes 0 and 3 both reach the final else
                // branch.
                int returnval = FillDataforTab2();
                if (returnval == 1)
                {
                    BeginInvokeOnMainThread(() =>
                    {
                        ShowAlert();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2StopBusyCursor();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2UIStatusUpdatePostOLMScan();
                    });
                }
                else if (returnval == 2)
                {
                    // With no valid archive the cursor stops and the message is updated, but Next
                    // stays disabled, so the user can only go Back.
                    BeginInvokeOnMainThread(() =>
                    {
                        ShowAlertNoValidInput();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2StopBusyCursor();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2UIStatusUpdatePostOLMScan();
                    });
                }
                else
                {
                    // Success and a user stop both end here. Next is enabled, so whatever part of
                    // the tree was built can still be selected and exported.
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2StopBusyCursor();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        EnableNextButton();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2UIStatusUpdatePostOLMScan();
                    });

                }
            }
            catch (Exception ex)
            {
                // On an exception the cursor and message are reset, but Next stays disabled.
                BeginInvokeOnMainThread(() =>
                {
                    Tab2StopBusyCursor();
                });
                BeginInvokeOnMainThread(() =>
                {
                    Tab2UIStatusUpdatePostOLMScan();
                });
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.bkThreadTab1Next_DoWork func");
            }
        }

        /// <summary>
        /// Posted to the main thread by the scan worker after a successful or stopped scan.
        /// </summary>
        public void EnableNextButton()
        {
            try
            {
                NextButton.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.EnableNextButton func");
            }
        }

        /// <summary>
        /// Rebuilds the Tab 2 tree from inputList. Each non-empty .olm file gets a node chain for
        /// its directories, its own node, and a subtree of the folders inside the archive. Returns
        /// 0 on success, 1 on an error, 2 when no archive was found and 3 when the user stopped.
        /// Runs on the scan worker thread and posts every UI refresh.
        /// </summary>
        public int FillDataforTab2()
        {
            try
            {
                // The root object stays and only its children are cleared, because the Tab 2 data
                // source was built around it. The per-archive lists are cleared together so
                // element i in each describes the same archive.
                nodeTree.NodeList.Clear();
                nodeTree.State = 2;//Checked by default

                inputOLMFilesList.Clear();
                inputOLMFilesRootList.Clear();
                TotXMLFilesInOLMCountList.Clear();
                TotFolderCountList.Clear();

                // Counter is the next free node id. getDir1 takes it by ref and advances it, so
                // ids stay unique across the whole tree.
                long Counter = 102, Pid = 101, CurPid = 0;
                long Pid1;
                foreach (String file in inputList)
                {
                    if (Tab2StopFlag == 1)
                        break;
                    // A "_D" suffix marks a folder added by Tab1AddFolderClick. Remove(iLen - 2)
                    // drops it, so "/data/Mail_D" becomes "/data/Mail", which is then searched
                    // recursively for *.olm files.
                    if (file.EndsWith("_D", StringComparison.Ordinal))
                    {
                        int iLen = file.Length;
                        string strfilter = file.Remove(iLen - 2);
                        string strSearchPattern = "*.olm";
                        IEnumerable<string> allMatchingFiles = Directory.EnumerateFiles(strfilter, strSearchPattern, SearchOption.AllDirectories);

                        // The folder node uses the full folder path as its name, sits directly
                        // under the root, and is checked.
                        Node newroot = new Node(strfilter, strfilter, Counter, Pid, 0, 0);
                        if (newroot == null)
                        {
                            NSAlert alert1 = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Critical,
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                MessageText = "Memory allocation error during dir1 Tree creation.",
                            };
                            alert1.RunModal();
                            Log.WriteErrorLog("FileInfo: " + strfilter + " Memory allocation error in VC.FillDataForTab2-1 func");
                            return 1;
                        }
                        newroot.Parent = nodeTree;
                        newroot.State = 2;
                        nodeTree.NodeList.Add(newroot);
                        CurPid = Counter;
                        ++Counter;
                        // Pid1 and tmp2 remember this folder node, so each archive found below it
                        // can restart its chain of directory nodes from here.
                        Pid1 = CurPid;
                        Node tmp2 = newroot;


                        foreach (var file1 in allMatchingFiles)
                        {
                            FileInfo info = new FileInfo(file1);
                            // Empty files are skipped: they are neither listed, scanned nor shown.
                            if (info.Length > 0)
                            {
                                // The archive is appended before getDir1 runs, so
                                // inputOLMFilesList.Count inside getDir1 is this archive's 1-based
                                // position.
                                inputOLMFilesList.Add(file1);
                                inputOLMFilesRootList.Add(strfilter);
                                Node nodeT = nodeTree;
                                int foundLevel = 0;
                                // Starting from the root, FindNode reports in foundLevel how many
                                // leading directory names of file1 already have nodes from earlier
                                // archives.
                                int returnVal = FindNode(ref nodeT, strfilter, file1, ref foundLevel);
                                Node tmp = newroot;


                                // Splits the path below the folder into names. Root "/data/Mail"
                                // with "/data/Mail/x/y/a.olm" gives [x, y, a.olm]. A null result
                                // means the split threw, and the scan ends with 1.
                                string[] subdirs = getSubDirInfo(strfilter, file1);
                                if (subdirs == null)
                                {
                                    return 1;
                                }


                                // When some leading directories matched, nodes are made only for
                                // the rest, below the deepest match. The loop stops before the
                                // last element because that element is the file name. For [x, z,
                                // c.olm] with x found, foundLevel is 1 and only z is created.
                                if (returnVal == 1)
                                {
                                    CurPid = Pid1;
                                    newroot = nodeT;

                                    for (int a = foundLevel; a < subdirs.Length - 1; ++a)
                                    {
                                        tmp = new Node(subdirs[a], subdirs[a], Counter, CurPid, 0, 0);

                                        if (tmp == null)
                                        {
                                            NSAlert alert2 = new NSAlert()
                                            {
                                                AlertStyle = NSAlertStyle.Critical,
                                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                                MessageText = "Memory allocation error during dir2 Tree creation.",
                                            };
                                            alert2.RunModal();
                                            Log.WriteErrorLog("FileInfo1: " + strfilter + "FileInfo2: " + file1 + " Memory allocation error in VC.FillDataForTab2-2 func");
                                            return 1;
                                        }
                                        tmp.State = 2;
                                        tmp.Parent = newroot;
                                        newroot.NodeList.Add(tmp);
                                        CurPid = Counter;
                                        ++Counter;
                                        newroot = tmp;
                                    }

                                }
                                else
                                {
                                    CurPid = Pid1;
                                    newroot = tmp2;


                                    foreach (string dir in subdirs)
                                    {
                                        if (dir == info.Name)
                                        {
                                            break;
                                        }

                                        tmp = new Node(dir, dir, Counter, CurPid, 0, 0);

                                        if (tmp == null)
                                        {
                                            NSAlert alert3 = new NSAlert()
                                            {
                                                AlertStyle = NSAlertStyle.Critical,
                                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                                MessageText = "Memory allocation error during dir3 Tree creation.",
                                            };
                                            alert3.RunModal();
                                            Log.WriteErrorLog("FileInfo1: " + strfilter + "FileInfo2: " + file1 + " Memory allocation error in VC.FillDataForTab2-3 func");
                                            return 1;
                                        }
                                        tmp.State = 2;
                                        tmp.Parent = newroot;
                                        newroot.NodeList.Add(tmp);
                                        CurPid = Counter;
                                        ++Counter;
                                        newroot = tmp;
                                    }
                                }



                                // The counters are zeroed so the totals OlmFolderExtraction builds
                                // cover this archive alone before they are appended.
                                iTotXMLFilesInOLM = 0;
                                iTotFoldersCountInOLM = 0;
                                string strDestDir = OlmFolderExtraction(file1);
                                if (strDestDir == "stop")
                                {
                                    return 3;
                                }
                                // The two count lists gain one element per archive, in step with
                                // inputOLMFilesList, which is what lets the export read them by
                                // iFileCount.
                                TotXMLFilesInOLMCountList.Add(iTotXMLFilesInOLM);
                                TotFolderCountList.Add(iTotFoldersCountInOLM);

                                // The archive node shows the file name and keeps the full path as
                                // its second argument. Its parent is the last directory node
                                // created above, or, when none was created, the node newroot held
                                // before the branch.
                                Node tmp1 = new Node(new FileInfo(file1).Name, file1, Counter, CurPid, 0, 0);
                                if (tmp1 == null)
                                {
                                    NSAlert alert4 = new NSAlert()
                                    {
                                        AlertStyle = NSAlertStyle.Critical,
                                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                                        MessageText = "Memory allocation error during dir4 Tree creation.",
                                    };
                                    alert4.RunModal();
                                    Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-4 func");
                                    return 1;
                                }
                                tmp1.State = 2;
                                tmp1.Parent = tmp;
                                // getDir1 fills the archive node with the folder tree mirrored on
                                // disk and advances Counter by ref.
                                getDir1(strDestDir, ref Counter, tmp1);

                                if (tmp == null)
                                {
                                    Log.WriteErrorLog("Null reference for " + file1 + " in VC.FillDataForTab2-4 func");
                                }
                                tmp.NodeList.Add(tmp1);


                                // One refresh per archive lets the tree grow on screen while the
                                // scan continues.
                                BeginInvokeOnMainThread(() =>
                                {
                                    RefreshTab2();
                                });

                                // The mirrored folders are only needed to build the tree, so they
                                // are deleted recursively once getDir1 has read them.
                                Directory.Delete(strDestDir, true);
                            }

                        }

                    }
                    else
                    {
                        // A single file counts only if its extension lowercased is ".olm" (so
                        // ".OLM" counts too) and it is not empty. Its node hangs directly under
                        // the root.
                        FileInfo fInfo = new FileInfo(file);

                        if (fInfo.Extension.ToLower() == ".olm")
                        {
                            if (fInfo.Length > 0)
                            {
                                inputOLMFilesList.Add(file);

                                iTotXMLFilesInOLM = 0;
                                iTotFoldersCountInOLM = 0;
                                string strDestDir = OlmFolderExtraction(file);
                                if (strDestDir == "stop")
                                {
                                    return 3;
                                }
                                TotXMLFilesInOLMCountList.Add(iTotXMLFilesInOLM);
                                TotFolderCountList.Add(iTotFoldersCountInOLM);
                                Node tmp = new Node(file, file, Counter, Pid, 0, 0);
                                if (tmp == null)
                                {
                                    NSAlert alert5 = new NSAlert()
                                    {
                                        AlertStyle = NSAlertStyle.Critical,
                                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                                        MessageText = "Memory allocation error during files Tree creation.",
                                    };
                                    alert5.RunModal();
                                    Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-5 func");
                                    return 1;
                                }
                                tmp.State = 2;
                                tmp.Parent = nodeTree;
                                getDir1(strDestDir, ref Counter, tmp);
                                nodeTree.NodeList.Add(tmp);

                                BeginInvokeOnMainThread(() =>
                                {
                                    RefreshTab2();
                                });

                                Directory.Delete(strDestDir, true);
                            }
                        }

                    }
                }

                // Returns 2 when no non-empty .olm file was found, for example when every input
                // was empty or a picked folder held no archives.
                if (inputOLMFilesList.Count == 0)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.FillDataforTab2-6 func");
                return 1;
            }
        }

        /// <summary>
        /// Strips root and its following slash from file and splits the rest on '/'. Root "/a" and
        /// file "/a/b/c.olm" give [b, c.olm]. If file is shorter than the root, Remove throws and
        /// null is returned.
        /// </summary>
        public string[] getSubDirInfo(string root, string file)
        {
            try
            {
                int index = root.Length;
                return file.Remove(0, index + 1).Split('/');
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.getSubDirInfo func");
                return null;
            }
        }

        /// <summary>
        /// Recursively mirrors every subdirectory of dir as a child node of nn. Pid is a running id
        /// counter passed by ref, so ids stay unique across the whole recursion and the caller's
        /// counter ends at the last id used.
        /// </summary>
        public void getDir1(string dir, ref long Pid, Node nn)
        {
            try
            {
                string[] dirs = Directory.GetDirectories(dir);
                // A folder with no subdirectories adds nothing; it is a leaf.
                if (dirs.Length == 0)
                {
                    return;
                }
                // id keeps this level's parent id for all of its children, while Pid keeps rising
                // through the recursion.
                long id = Pid;
                foreach (String name in dirs)
                {
                    Tab2StatusUpdateStr = name;
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2ScanInProgressStatusUpdate();
                    });

                    DirectoryInfo subDir = new DirectoryInfo(name);
                    // The counter is raised before use, so the first child gets the caller's value
                    // plus one.
                    Pid = Pid + 1;

                    // Drops the extraction root and its slash. With root "/tmp/x/a.olm",
                    // "/tmp/x/a.olm/Accounts/Contacts" becomes "Accounts/Contacts", the same text
                    // ReadFolderStructure later takes from the zip entry names.
                    string strLocalName = name.Remove(0, (strTempFolderLen + 1));
                    // The last two arguments are 1 and inputOLMFilesList.Count. GetSelectedItems
                    // later reads the itemFlag and FileIndex that folder nodes carry, and the
                    // count is this archive's 1-based position.
                    Node tmp = new Node(subDir.Name, strLocalName, Pid, id, 1, inputOLMFilesList.Count);

                    if (tmp == null)
                    {
                        NSAlert alert = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Critical,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "Memory allocation error during Tree creation.",
                        };
                        alert.RunModal();
                        Log.WriteErrorLog(" Memory allocation error in VC.getDir1 func");
                        return;
                    }

                    // New folders start checked, so an untouched tree exports everything.
                    tmp.State = 2; //Set to checked by default
                    tmp.Parent = nn;
                    // The subtree is filled before the node is added to its parent.
                    getDir1(name, ref Pid, tmp);
                    // Folder nodes go into leaf, the list that RefreshTab2, searchFolder and
                    // GetSelectedItems walk.
                    nn.leaf.Add(tmp);
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.getDir1 func");
            }
        }


        /// <summary>
        /// Posted by the scan worker when it finishes. The message reflects whether Tab2StopFlag
        /// was raised, and the scan stop button is disabled either way.
        /// </summary>
        public void Tab2UIStatusUpdatePostOLMScan()
        {
            try
            {
                if (Tab2StopFlag == 1)
                {
                    Tab2WaitMessage2.StringValue = "OLM Files scanning is aborted";
                }
                else
                {
                    Tab2WaitMessage2.StringValue = "OLM Files scanning is complete";
                }
                Tab2StopButton.Enabled = false;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2UIStatusUpdatePostOLMScan func");
            }
        }

        /// <summary>
        /// Shows the path most recently stored by the scan thread in Tab2StatusUpdateStr.
        /// </summary>
        public void Tab2ScanInProgressStatusUpdate()
        {
            try
            {
                Tab2WaitMessage.StringValue = Tab2StatusUpdateStr;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Sets the third Tab 4 status line to "Contact : " plus the stored string.
        /// </summary>
        public void Tab4ContactsStatusUpdate()
        {
            try
            {
                string tmp = "Contact : ";
                tmp += Tab4ContactStatusUpdateStr;
                Tab4StatusText3.StringValue = tmp;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Same pattern as the contact label but prefixed "Calendar : ".
        /// </summary>
        public void Tab4CalendarStatusUpdate()
        {
            try
            {
                string tmp = "Calendar : ";
                tmp += Tab4CalendarStatusUpdateStr;
                Tab4StatusText3.StringValue = tmp;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Same pattern prefixed "Mail : ". ReadFolderStructure fills it with the current entry's
        /// folder.
        /// </summary>
        public void Tab4EmailStatusUpdate()
        {
            try
            {
                string tmp = "Mail : ";
                tmp += Tab4EmailStatusUpdateStr;
                Tab4StatusText3.StringValue = tmp;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Copies the three strings ReadFolderStructure builds for each entry into the folder name
        /// label and the "n/total" folder and file counters.
        /// </summary>
        public void Tab4FolderStatusUpdate()
        {
            try
            {
                Tab4StatusText2.StringValue = Tab4FolderStatusUpdateStr;
                Tab4FolderCountStatusText.StringValue = Tab4FolderCountStatusUpdateStr;
                Tab4FileCountStatusText.StringValue = Tab4FilesCountStatusUpdateStr;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Shows the current zip entry name stored by ReadFolderStructure.
        /// </summary>
        public void Tab4FileStatusUpdate()
        {
            try
            {
                Tab4StatusText.StringValue = Tab4FileStatusUpdateStr;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /// <summary>
        /// Reloads the outline, then expands the root and each of its direct leaf children one
        /// level. Passing false means children are not expanded recursively, so deeper folders stay
        /// collapsed until opened.
        /// </summary>
        public void RefreshTab2()
        {
            try
            {
				Tab2OutlineView.ReloadData ();
				Tab2OutlineView.ExpandItem (nodeTree, false);
                if (nodeTree.HasChildren)
                {
                    foreach (Node nt in nodeTree.leaf)
                    {
						Tab2OutlineView.ExpandItem (nt, false);
                    }
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.RefreshTab2 func");
            }
        }


        public void ShowAllNodes(Node node)
        {
            try
            {
                if (node.HasChildren && node.Parent != null)
                {
                    foreach (Node nt in node.leaf)
                    {
                        ShowAllNodes(nt);
                    }
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.ShowAllNodes func");
            }
        }

        /// <summary>
        /// Walks the directory names of folder, relative to root and excluding the last name (the
        /// file), down the tree from node. It returns 1 with node set to the deepest match and
        /// foundLevel set to the number of names matched, or 0 when even the first name is missing.
        /// </summary>
        public int FindNode(ref Node node, string root, string folder, ref int foundLevel)
        {
            try
            {
                int index = root.Length;
                // Same split as getSubDirInfo. Root "/data/Mail" and "/data/Mail/x/y/a.olm" give
                // [x, y, a.olm], and only x and y are looked up.
                string[] sarr = folder.Remove(0, index + 1).Split('/');
                int iLen = (sarr.Length);
                int found = 0;
                int i = 0;
                foundLevel = 0;
                Node tmpNode = null;
                for (; i < iLen - 1; ++i)
                {
                    found = 0;
                    // Each lookup starts from the previous match. searchFolder also matches the
                    // start node itself or any deeper descendant, not only direct children.
                    node = searchFolder(node, sarr[i], ref found);
                    if (node == null)
                    {
                        found = 0;
                        break;
                    }
                    tmpNode = node;
                    ++foundLevel;
                }
                // On a 0 result node may already be null, so callers must not use it then.
                if (foundLevel > 0)
                {
                    node = tmpNode;
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.FindNode func");
                return 0;
            }
        }

        /// <summary>
        /// Depth-first pre-order search through leaf for the first node whose Name equals folder.
        /// On a hit, found is set to 1 and that node is returned. Otherwise null is returned and
        /// found is left as it was.
        /// </summary>
        public Node searchFolder(Node node, string folder, ref int found)
        {
            try
            {
                if (node == null)
                    return null;
                if (node.Name == folder)
                {
                    found = 1;
                    return node;
                }
                if (node.HasChildren)
                {
                    foreach (Node nt in node.leaf)
                    {
                        Node tmpNode = searchFolder(nt, folder, ref found);
                        if (found == 1)
                        {
                            return tmpNode;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.searchFolder func");
                return null;
            }
        }

        /// <summary>
        /// Appends "FileIndex:FullName" to inputListFin for each checked node whose itemFlag is 1.
        /// A node with State 1 cuts off its whole subtree. A node with any other state is not added
        /// but its children are still visited. The caller must clear inputListFin first because
        /// this only appends.
        /// </summary>
        public void GetSelectedItems(Node node)
        {
            try
            {
                // A root with State 1 selects nothing, and a checked root with no children has
                // nothing to walk.
                if (node.Name == "Root")
                {
                    if (node.State == 1)
                    {
                        return;
                    }
                    else if (node.State == 2)
                    {
                        if (node.HasChildren == false)
                        {
                            return;
                        }
                    }

                }
                else
                {
                    if (node.HasChildren)
                    {
                        if (node.State == 1)
                        {
                            return;
                        }
                        else if (node.State == 2)
                        {
                            // A checked folder with children adds itself and then descends, so
                            // both parent and child folders can be listed. FileIndex 2 with
                            // FullName "Accounts/Contacts" gives "2:Accounts/Contacts".
                            if (node.itemFlag == 1)
                            {
                                string strTempPath = node.FileIndex.ToString();
                                strTempPath += ':';
                                strTempPath += node.FullName;
                                inputListFin.Add(strTempPath);

                            }
                        }
                    }
                    else
                    {
                        // Leaves add themselves only when checked and flagged, then return without
                        // looping.
                        if (node.State == 2)
                        {
                            if (node.itemFlag == 1)
                            {
                                string strTempPath = node.FileIndex.ToString();
                                strTempPath += ':';
                                strTempPath += node.FullName;
                                inputListFin.Add(strTempPath);

                            }
                        }
                        return;
                    }
                }
                // Recursion follows leaf, the list getDir1 fills.
                foreach (Node nt in node.leaf)
                {
                    GetSelectedItems(nt);
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.GetSelectedItems func");
            }
        }

        /// <summary>
        /// Collects the trailing ".mbox" directory names above strPath into a relative path. For
        /// "/a/b.mbox/c.mbox/f" the directory is "/a/b.mbox/c.mbox", which yields "c.mbox/", then
        /// "b.mbox/c.mbox/", and the loop stops at "a". There is no try block, so exceptions reach
        /// the caller.
        /// </summary>
        public string getDestDir(string strPath)
        {
            string strOrigPath = new FileInfo(strPath).DirectoryName;
            string strDestDir = "";
            while (true)
            {
                int lenTemp = strOrigPath.LastIndexOf('/');
                string strFileName = strOrigPath.Substring(lenTemp + 1);

                if (strFileName.EndsWith(".mbox", StringComparison.Ordinal))
                {
                    strDestDir = strFileName + '/' + strDestDir;
                    strOrigPath = strOrigPath.Remove(lenTemp, (strFileName.Length + 1));
                }
                else
                {
                    break;
                }
            }

            return strDestDir;
        }

        #region Tab3 FUNCTIONS
        /// <summary>
        /// NextButtonClick hides the window's close button just before starting the export, and the
        /// completion handlers restore it.
        /// </summary>
        public void HideXButton()
        {
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
        }

        /// <summary>
        /// Called from both completion handlers on the main thread.
        /// </summary>
        public void ShowXButton()
        {
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = false;
        }

        /// <summary>
        /// Rebuilds every Tab 4 row from scratch on the main thread. It is posted many times per
        /// archive, so it must stay cheap and must not assume the worker has finished filling the
        /// lists.
        /// </summary>
        public void UpdateExportStatus()
        {
            try
            {
                Tab4DataSourceObj.Tab4TableList.Clear();

                // Row i is added only when every parallel list already has an element i. With
                // iFileCountForDispaly 2 but TotOtherCountList holding one element, only row 0 is
                // shown until the second insert happens.
                for (int i = 0; i < iFileCountForDispaly; ++i)
                {
                    if (inputOLMFilesList.Count >= (i + 1))
                    {
                        if (TotEmailCountList.Count >= (i + 1))
                        {
                            if (TotContactCountList.Count >= (i + 1))
                            {
                                if (TotCalendarCountList.Count >= (i + 1))
                                {
                                    if (TotOtherCountList.Count >= (i + 1))
                                    {
                                        if (ExportedStatusList.Count >= (i + 1))
                                        {
                                            Tab4DataSourceObj.Tab4TableList.Add(new Tab4Table(inputOLMFilesList[i], TotEmailCountList[i].ToString(), TotContactCountList[i].ToString(), TotCalendarCountList[i].ToString(), TotOtherCountList[i].ToString(), ExportedStatusList[i]));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The data source is reassigned and a new delegate is created on every call before
                // the reload.
                this.Tab4Table.DataSource = Tab4DataSourceObj;
                this.Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
                this.Tab4Table.ReloadData();
                // Scrolls to the newest archive's row.
                this.Tab4Table.ScrollRowToVisible(iFileCountForDispaly - 1);
                // iFileCount counts archives already finished, so this counter lags the row count
                // while an archive is in progress.
                Tab4FileCount.DoubleValue = iFileCount;
                Tab4ItemCountStatusText.StringValue = Tab4CurXMLFileContactUpdateStr;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in UpdateExportStatus func");
            }
        }

        /// <summary>
        /// Adds one archive's share to the bar. With 4 archives ProgressValue is 25 and the bar
        /// reads 25, 50, 75, 100. With 3 it is 33 each and reads 99 until OnExportComplete sets
        /// 100.
        /// </summary>
        public void UpdateProgressBar()
        {
            try
            {
                Progress += ProgressValue;
                Tab4ProgressBar.DoubleValue = Progress;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in UpdateProgressBar func");
            }
        }

        /// <summary>
        /// Shows IntermediateProgress, which ReadFolderStructure raises by
        /// IntermediateProgressValue2 after each written contact.
        /// </summary>
        public void UpdateIntermediateProgressBar()
        {
            try
            {
                Tab4ProgressBar.DoubleValue = IntermediateProgress;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in UpdateIntermediateProgressBar func");
            }
        }

        /// <summary>
        /// Shows the intermediate value plus one contact step without storing the sum.
        /// </summary>
        public void UpdateIntermediateProgressBarLevel2()
        {
            try
            {
                Tab4ProgressBar.DoubleValue = IntermediateProgress + IntermediateProgressValue2;
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in UpdateIntermediateProgressBar func");
            }
        }

        /// <summary>
        /// Shows strExpString in a critical modal alert. It must run on the main thread like every
        /// NSAlert here.
        /// </summary>
        public void OnExceptionRaisedInThread()
        {

            NSAlert alert1 = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = strExpString,
            };
            alert1.RunModal();
        }

        /// <summary>
        /// Posted once by the export worker after its loop, whether it finished or was stopped. It
        /// restores the close button and Back, turns Stop into "Show Report", fills the bar, and
        /// offers to open the log.
        /// </summary>
        public void OnExportComplete()
        {
            try
            {
                ShowXButton();
                BackButton.Enabled = true;
                // The Stop button's title doubles as its mode: StopButtonClick treats "Show
                // Report" as a request to open SavingLog.txt.
                StopButton.Title = "Show Report";
                Tab4ProgressBar.DoubleValue = 100;
                if (StopFlag)
                {
                    NSAlert alert1 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Olm file conversion aborted. Please check destination folder " + strDestFilePath,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Conversion Aborted",
                    };
                    alert1.AddButton("Ok");
                    alert1.AddButton("Cancel");
                    // In AppKit, RunModal returns 1000 for the first added button ("Ok") and 1001
                    // for "Cancel".
                    nint returnValue = alert1.RunModal();
                    // In trial mode a second alert about the 25-item limit follows the first one.
                    if (strProductType == "1")
                    {
                        NSAlert alert2 = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Informational,
                            InformativeText = "This will convert first 25 items in trial edition. Purchase licensed edition for converting all data.",
                            Icon = NSImage.ImageNamed(NSImageName.InfoTemplate),
                            MessageText = "Trial version",
                        };
                        alert2.RunModal();
                    }
                    // Choosing Ok opens the log with its default application through the shell.
                    if (returnValue == 1000)
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/TalsaTix/OLMToVcardConverter/SavingLog.txt") { UseShellExecute = true });
                    }
                }

                else
                {
                    NSAlert alert1 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Olm file conversion completed successfully. Please check destination folder " + strDestFilePath,
                        Icon = NSImage.ImageNamed(NSImageName.InfoTemplate),
                        MessageText = "Conversion Complete",
                    };
                    alert1.AddButton("Ok");
                    alert1.AddButton("Cancel");
                    nint returnValue = alert1.RunModal();
                    if (strProductType == "1")
                    {
                        NSAlert alert2 = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Informational,
                            InformativeText = "This will convert first 25 items in trial edition. Purchase licensed edition for converting all data.",
                            Icon = NSImage.ImageNamed(NSImageName.InfoTemplate),
                            MessageText = "Trial version",
                        };
                        alert2.RunModal();
                    }
                    if (returnValue == 1000)
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/TalsaTix/OLMToVcardConverter/SavingLog.txt") { UseShellExecute = true });
                    }
                }

                // For the export types the popup offers, the run's timestamp folder is opened, so
                // the user lands on the root of this run's output rather than one archive's
                // subfolder.
                if (iExportType != (int)SavingTypes.Thunderbird)
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strDestFilePathForDisplay) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in OnExportComplete func");
            }
        }

        /// <summary>
        /// Posted when the export worker's inner block throws. It mirrors OnExportComplete, but
        /// with an "Aborted" message and without checking StopFlag.
        /// </summary>
        public void OnExportCompleteInCaseOfError()
        {
            try
            {
                ShowXButton();
                BackButton.Enabled = true;
                StopButton.Title = "Show Report";
                Tab4ProgressBar.DoubleValue = 100;

                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = "Olm file conversion is not complete due to some error. Please check destination folder " + strDestFilePath,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),

                    MessageText = "Aborted",
                };
                alert1.AddButton("Ok");
                alert1.AddButton("Cancel");
                nint returnValue = alert1.RunModal();
                if (strProductType == "1")
                {
                    NSAlert alert2 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "This will convert first 25 items in trial edition. Purchase licensed edition for converting all data.",
                        Icon = NSImage.ImageNamed(NSImageName.InfoTemplate),
                        MessageText = "Trial version",
                    };
                    alert2.RunModal();
                }
                if (returnValue == 1000)
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/TalsaTix/OLMToVcardConverter/SavingLog.txt") { UseShellExecute = true });
                }
                if (iExportType != (int)SavingTypes.Thunderbird)
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strDestFilePathForDisplay) { UseShellExecute = true });
                    // Besides opening the run folder, it also runs the open command on the Tab 3
                    // destination folder that contains it.
                    System.Diagnostics.Process.Start("open", strDestFilePathTab3);
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in OnExportCompleteInCaseOfError func");
            }
        }

        /// <summary>
        /// Maps the popup title to a SavingTypes value. The titles must match the items added in
        /// ViewWillAppear exactly; any other title leaves iExportType unchanged.
        /// </summary>
        public void GetSelectedExportType()
        {
            string strSelectedFormat = PopupExportType.SelectedItem.Title;
            switch (strSelectedFormat)
            {
                case "vCard Format":
                    {
                        iExportType = (int)SavingTypes.VCard;
                        break;
                    }
                case "iCloud Contacts":
                    {
                        iExportType = (int)SavingTypes.ICloud;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Reverse of GetExportTypeString's caller mapping, used only for the log header. Any other
        /// value gives a single space.
        /// </summary>
        public string GetExportTypeString(int ExportType)
        {
            string strMode = " ";
            switch (ExportType)
            {
                case (int)SavingTypes.VCard:
                    {
                        strMode = "vCard Format";
                        break;
                    }
                case (int)SavingTypes.ICloud:
                    {
                        strMode = "iCloud Contacts";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return strMode;
        }

        /// <summary>
        /// Shows and animates the Tab 2 spinner. NextButtonClick calls it on the main thread before
        /// starting the scan worker.
        /// </summary>
        public void Tab2ShowBusyCursor()
        {
            Tab2WaitCursor.Hidden = false;
            Tab2WaitCursor.StartAnimation(this);
        }

        /// <summary>
        /// Stops the animation but leaves the spinner visible.
        /// </summary>
        public void Tab2StopBusyCursor()
        {
            Tab2WaitCursor.StopAnimation(this);
        }

        /// <summary>
        /// Unhides and animates the indeterminate Tab 4 bar. ReadFolderStructure hides it again
        /// once entries start being read.
        /// </summary>
        public void ShowFirstProgressBar()
        {
            FirstProgressBar.Hidden = false;
            FirstProgressBar.StartAnimation(this);
        }

        public void HideFirstProgressBar()
        {
            FirstProgressBar.StopAnimation(this);
            FirstProgressBar.Hidden = true;
        }

        /// <summary>
        /// Resets the export-run counters and result lists at the start of each run.
        /// TotXMLFilesInOLMCountList and TotFolderCountList are kept because they hold the scan
        /// totals the export reads.
        /// </summary>
        public void ThreadInitializaion()
        {
            iFileCount = 0;
            iFileCountForDispaly = 0;
            TotFilesCountList.Clear();
            TotEmailCountList.Clear();
            TotContactCountList.Clear();
            TotCalendarCountList.Clear();
            TotOtherCountList.Clear();
            TotExportedCountList.Clear();
            ExportedStatusList.Clear();
            iTotalMailCount = 0;
            iExportedMailCount = 0;
            iTotExportedItemCount = 0;
        }

        /// <summary>
        /// Modal warning about rejected login details, with its own catch so a UI failure is only
        /// logged.
        /// </summary>
        public void IMAPLoginAlert()
        {
            try
            {
                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    InformativeText = "Email or password is wrong. Please enter valid IMAP Email Address or Password.",
                    MessageText = "Authentication failed",
                };
                alert1.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.ILA01");
            }
        }

        /// <summary>
        /// Modal warning asking for a valid host address, same pattern as IMAPLoginAlert.
        /// </summary>
        public void IMAPTimeOutAlert()
        {
            try
            {
                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    InformativeText = "Please enter valid IMAP host address.",
                    MessageText = "Authentication failed",
                };
                alert1.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.ITOA01");
            }
        }

        /// <summary>
        /// Modal warning pointing at the connection or host address.
        /// </summary>
        public void IMAPAlert()
        {
            try
            {
                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    InformativeText = "Please check your internet connection or IMAP host address.",
                    MessageText = "Authentication failed",
                };
                alert1.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.IA01");
            }
        }

        /// <summary>
        /// Allows going back and blocks Stop at the same time.
        /// </summary>
        public void EnableTab4BackButton()
        {
            BackButton.Enabled = true;
            StopButton.Enabled = false;
        }

        /// <summary>
        /// Modal warning with a fixed message about file creation.
        /// </summary>
        public void MboxErrorAlert()
        {
            try
            {
                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Error in creating mbox file.",
                };
                alert1.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.MEA01");
            }
        }

        /// <summary>
        /// Splits a '/' path into its names, so "a/b" gives ["a", "b"]. Null is returned only if
        /// Split throws, such as on a null dir.
        /// </summary>
        public string[] getSubDirInfo(string dir)
        {
            try
            {
                return dir.Split('/');
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.GSDI01");
                return null;
            }
        }

        #endregion

        #region Tab4 Processing

        /// <summary>
        /// Export worker. For each scanned archive it picks that archive's selected folders, makes
        /// an output subfolder, runs ReadFolderStructure, and records the result in the per-archive
        /// lists. It posts table and bar updates after each archive and OnExportComplete at the
        /// end. An exception in the main block posts OnExportCompleteInCaseOfError instead.
        /// </summary>
        private void bkThreadTab4Next_DoWork(Object sender, DoWorkEventArgs eArgs)
        {
            try
            {
                // Writes the run header to the log. It is kept in its own try so a logging failure
                // does not stop the export.
                Log.WriteLog("\n\n");
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("Start Date & Time : " + DateTime.Now.ToString());
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("\n");
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Thread01");
            }

            try
            {
                string strMode = GetExportTypeString(iExportType);
                Log.WriteLog("Saving Type : " + strMode);
                Log.WriteLog("\n");

                // Clears the previous run's counters and result lists before any index is used.
                ThreadInitializaion();

                try
                {
                    int tIndex = 0;
                    List<String> selectedItems = new List<String>();

                    // Integer division gives each archive's share of 100. With no archives this
                    // throws DivideByZeroException, which the catch below turns into the error
                    // alert.
                    ProgressValue = 100 / inputOLMFilesList.Count;
                    int counter = inputOLMFilesList.Count;
                    DateTime dt1 = DateTime.Now;
                    String[] dt2 = dt1.GetDateTimeFormats();

                    // strDestFilePath is rewritten per archive, so the run root is kept here and
                    // restored at the top of each pass.
                    string strLocalDestPath = strDestFilePath;

                    foreach (string s in inputOLMFilesList)
                    {
                        // Stop is checked before each archive. A stopped run still reaches
                        // OnExportComplete after the loop.
                        if (StopFlag)
                        {
                            break;
                        }

                        strDestFilePath = strLocalDestPath;
                        iTotContactsInOLM = 0;
                        ++iFileCountForDispaly;
                        selectedItems.Clear();
                        // An insert at iFileCount acts as an append, because the list is cleared
                        // at the start of the run and gains exactly one element per archive.
                        ExportedStatusList.Insert(iFileCount, "in progress");

                        // Keeps the folders whose numeric prefix equals this archive's 1-based
                        // position. For tIndex 0, "1:Accounts/Contacts" yields
                        // "Accounts/Contacts". GetSelectedItems always writes a ':'; an entry
                        // without one would leave strIndex empty and int.Parse would throw into
                        // the error path.
                        foreach (string strEntry in inputListFin)
                        {
                            int iLen = strEntry.IndexOf(":", StringComparison.CurrentCultureIgnoreCase);
                            string strIndex = "";
                            if (iLen != -1)
                            {
                                strIndex = strEntry.Substring(0, iLen);
                            }

                            if (int.Parse(strIndex) == (tIndex + 1))
                            {
                                selectedItems.Add(strEntry.Remove(0, (iLen + 1)));
                            }
                        }

                        // The scan totals share this index because both lists were filled in
                        // inputOLMFilesList order.
                        iTotalMailCount = TotXMLFilesInOLMCountList[iFileCount];

                        // Double division, so a zero count yields infinity rather than an
                        // exception.
                        IntermediateProgressValue = ProgressValue / iTotalMailCount;

                        FileInfo pstFile = new FileInfo(s);
                        string strDestFileName = pstFile.Name;
                        string strDestExtension = pstFile.Extension;
                        string strTempDestFileName = strDestFileName.Remove(strDestFileName.Length - strDestExtension.Length, strDestExtension.Length);
                        string strDate = dt2[15];
                        string strSavingDestFilePath = strDestFilePath + "/" + strDate + "_" + strTempDestFileName + ".pst";
                        int fileNo = 1;
                        while (File.Exists(strSavingDestFilePath))
                        {
                            strSavingDestFilePath = strDestFilePath + "/" + strDate + "_" + strTempDestFileName + "_" + fileNo.ToString() + ".pst";
                            ++fileNo;
                        }


                        try
                        {
                            // Each archive gets its own folder named after the file. If "mail.olm"
                            // exists, "mail.olm_1" is tried, then "mail.olm_2", always suffixing
                            // the original name. If creation fails, strDestFilePath stays the run
                            // root.
                            string strTempDirPath = strDestFilePath + "/" + strDestFileName;
                            fileNo = 1;
                            string strOrigDirPath = strTempDirPath;
                            while (Directory.Exists(strTempDirPath))
                            {
                                strTempDirPath = strOrigDirPath + "_" + fileNo.ToString();
                                ++fileNo;
                            }

                            Directory.CreateDirectory(strTempDirPath);
                            strDestFilePath = strTempDirPath;

                        }
                        catch (Exception ex)
                        {

                            string strErr = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + strErr + " in VC.Thread04");
                        }



                        Log.WriteLog("OLM File Path: " + s);
                        Log.WriteLog("\n");
                        try
                        {
                            iFileCountICloud = 0;
                            ReadFolderStructure(iExportType, strDestFilePath, s, "", selectedItems);
                        }
                        catch (Exception ex)
                        {
                            string strErr = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + strErr + " in VC.Thread032");
                        }

                        tIndex = tIndex + 1;

                        // An aborted run marks the archive in progress as "aborted" even if part
                        // of it was written.
                        if (StopFlag)
                        {
                            ExportedStatusList[iFileCount] = "aborted";
                        }
                        else
                        {
                            ExportedStatusList[iFileCount] = "Complete";
                        }

                        // ReadFolderStructure inserts the counters before reading entries. If it
                        // failed before that point the lists are one short here, so zeros are
                        // inserted and the row is marked Failed to keep every list aligned for
                        // UpdateExportStatus.
                        if (TotEmailCountList.Count < (iFileCount + 1))
                        {
                            TotFilesCountList.Insert(iFileCount, 0);
                            TotExportedCountList.Insert(iFileCount, 0);
                            TotEmailCountList.Insert(iFileCount, 0);
                            TotContactCountList.Insert(iFileCount, 0);
                            TotCalendarCountList.Insert(iFileCount, 0);
                            TotOtherCountList.Insert(iFileCount, 0);
                            ExportedStatusList[iFileCount] = "Failed";
                        }

                        // The table and bar refresh only after the archive's status is final.
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateExportStatus();
                        });
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateProgressBar();
                        });

                        ++iFileCount;
                        Log.WriteLog("Destination Path :" + strDestFilePath);
                        Log.WriteLog("\n");
                        // The log separator is written only between archives, not after the last
                        // one.
                        if (iFileCount < counter)
                        {
                            Log.WriteLog("----------------------------------------------");
                        }
                    }
                    // Posted after the loop in both the finished and the stopped case.
                    BeginInvokeOnMainThread(() =>
                    {
                        OnExportComplete();
                    });

                    if (StopFlag)
                    {
                        Log.WriteLog("Conversion aborted.");
                    }
                    else
                    {
                        Log.WriteLog("Conversion completed successfully");
                    }
                    Log.WriteLog("----------------------------------------------");

                    // Deletes the files in the temp working folder that ReadFolderStructure used;
                    // the folder tree itself stays.
                    string strTempPath = Path.GetTempPath();
                    if (strTempPath.Substring(strTempPath.Length - 1, 1) != "/")
                    {
                        strTempPath = strTempPath + '/';
                    }
                    try
                    {
                        strTempPath += "NORVATEC_WizardTemp";
                        if (Directory.Exists(strTempPath))
                        {
                            foreach (string file in Directory.EnumerateFiles(strTempPath, "*.*", SearchOption.AllDirectories))
                            {
                                File.Delete(file);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string strErr = string.Format("{0} exception caught", ex);
                        Log.WriteErrorLog(" " + strErr + " in VC.Thread05");
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the main block, such as an empty archive list or a bad selection
                    // prefix, end the run with the error alert.
                    BeginInvokeOnMainThread(() =>
                    {
                        OnExportCompleteInCaseOfError();
                    });
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.Thread06");
                }
            }
            catch (Exception ex)
            {
                // Failures outside the main block hide the first bar and show the normal
                // completion alert.
                BeginInvokeOnMainThread(() =>
                {
                    HideFirstProgressBar();
                });
                BeginInvokeOnMainThread(() =>
                {
                    OnExportComplete();
                });
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Thread07 func");
            }
        }

        #endregion

        #region Thunderbird specific variables and functions


        /// <summary>
        /// Exports one archive. It walks the zip entries in order, and for entries under a selected
        /// folder it mirrors the folder path below folderPath. It copies attachment files and
        /// contact XML to a temp folder, parses contacts and groups, and writes them as vCard 3.0
        /// text. Counts for the progress display and log are kept throughout, and iFileCount
        /// selects which list elements it updates.
        /// </summary>
        public void ReadFolderStructure(int iSavingType, string folderPath, string strTreePath, string strCurrentFolder, List<string> ListSelectedPath)
        {
            // count0 counts files seen, count2 non-contact files, count5 contacts written for the
            // archive, icountContacts contacts declared in the current XML, and counterBG contacts
            // written in the current folder.
            int iTotMessages = 0;
            int count0 = 0;
            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            int count4 = 0;
            int count5 = 0;
            int icountContacts = 0;
            int counterBG = 0;
            int icountOther = 0;

            string strFolder = "";

            // Reset per call, so the 25-item trial limit applies to each archive separately.
            iTotExportedItemCount = 0;

            try
            {
                List<string> TotCalendarFilePaths = new List<string>();

                string strDestFolderPath = folderPath;

                // These flags live outside the entry loop. They are reset only when an entry's
                // folder matches a selected path, and the first-line check further down can only
                // set contactsFlag, never clear it.
                bool selPathFlag = false;
                bool contactsFlag = false;
                bool pstSettFlag = false;

                // Counts the archive's folder entries as they pass, for the "n/total" status.
                iCurFoldersCountInOLM = 0;

                int intTempVar = 0;

                // The temp working folder is deleted and recreated for every archive, so copies
                // from earlier archives never collide.
                string strTempPath = Path.GetTempPath();
                if (strTempPath.Substring(strTempPath.Length - 1, 1) != "/")
                {
                    strTempPath = strTempPath + '/';
                }
                strTempPath += "NORVATEC_WizardTemp";

                try
                {
                    if (!Directory.Exists(strTempPath))
                    {
                        Directory.CreateDirectory(strTempPath);
                    }
                    else
                    {
                        Directory.Delete(strTempPath, true);
                        Directory.CreateDirectory(strTempPath);
                    }
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in VC.RFS001");
                }


                using (Stream source = File.OpenRead(strTreePath))
                {
                    try
                    {
                        // The archive is read two ways. MboxInputStream walks the entries in order
                        // and drives the loop; MboxZipFileInfoObj, a ZipFile on the same path,
                        // opens an entry's content for reading.
                        ZipInputStream MboxInputStream = new ZipInputStream(source);
                        using ZipFile MboxZipFileInfoObj = new ZipFile(strTreePath);
                        ZipEntry MboxZipEntryObj = MboxInputStream.GetNextEntry();

                        int iFolderSavingType = 0;

                        // Hides the indeterminate bar once entries start being read.
                        BeginInvokeOnMainThread(() =>
                        {
                            HideFirstProgressBar();
                        });

                        // Zeros are inserted at iFileCount before any entry is read, so
                        // UpdateExportStatus can show this archive's row at once. The contact
                        // count is later overwritten in place.
                        TotFilesCountList.Insert(iFileCount, iTotalMailCount);
                        TotExportedCountList.Insert(iFileCount, iExportedMailCount);
                        TotEmailCountList.Insert(iFileCount, count1);
                        TotContactCountList.Insert(iFileCount, count5);
                        TotCalendarCountList.Insert(iFileCount, count4);
                        TotOtherCountList.Insert(iFileCount, icountOther);

                        while (MboxZipEntryObj != null)
                        {
                            try
                            {
                                if (StopFlag)
                                {
                                    break;
                                }
                                if (SkipFile)
                                {
                                    continue;
                                }
                                // In trial mode the archive stops after 25 written items.
                                if (strProductType == "1" && iTotExportedItemCount >= 25)
                                {
                                    break;
                                }
                                ++iTotMessages;

                                BeginInvokeOnMainThread(() =>
                                {
                                    UpdateExportStatus();
                                });
                                BeginInvokeOnMainThread(() =>
                                {
                                    UpdateIntermediateProgressBar();
                                });

                                bool bCreate = false;
                                String strOrigNameOfFile = string.Empty;
                                String strOrigNameOfFile1 = string.Empty;

                                try
                                {
                                    // The entry's folder is its name up to the last '/'.
                                    // "Accounts/Contacts/c1.xml" gives "Accounts/Contacts", a
                                    // folder entry "Accounts/Contacts/" gives the same, and a name
                                    // without '/' stays whole.
                                    strOrigNameOfFile = MboxZipEntryObj.Name;
                                    strOrigNameOfFile1 = strOrigNameOfFile;

                                    int location1 = strOrigNameOfFile.LastIndexOf('/');
                                    if (location1 != -1)
                                    {
                                        strOrigNameOfFile = strOrigNameOfFile.Substring(0, location1);
                                    }

                                    // When a non-attachment entry starts a new folder after
                                    // contacts were found, the previous folder's totals are logged
                                    // and the per-folder counters are reset. In trial mode the
                                    // failed count shows 0 once 25 were written.
                                    if (strOrigNameOfFile.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCultureIgnoreCase) == -1 && strFolder != strOrigNameOfFile && icountContacts != 0)
                                    {
                                        Log.WriteLog("Folder: " + strFolder);
                                        Log.WriteLog("Total Contacts Count: " + icountContacts.ToString());
                                        Log.WriteLog("Converted Contacts Count: " + counterBG.ToString());
                                        int iLd = icountContacts - counterBG;
                                        if (strProductType == "1")
                                        {
                                            if (counterBG < 25)
                                            {
                                                Log.WriteLog("Failed Contacts Count: " + iLd.ToString());
                                            }
                                            else
                                            {
                                                Log.WriteLog("Failed Contacts Count: 0");
                                            }
                                        }
                                        else
                                        {
                                            Log.WriteLog("Failed Contacts Count: " + iLd.ToString());
                                        }
                                        Log.WriteLog("\n");
                                        icountContacts = 0;
                                        counterBG = 0;
                                    }

                                    // Marks the entry for export if its folder equals a selected
                                    // path (ignoring case) or lies in that path's attachments
                                    // subfolder. The first match sets the flags and ends the
                                    // search.
                                    for (int iIndex = 0; iIndex < ListSelectedPath.Count; iIndex++)
                                    {
                                        string strPath = ListSelectedPath[iIndex];

                                        if (string.Compare(strPath, strOrigNameOfFile, true) == 0)
                                        {
                                            selPathFlag = false;
                                            contactsFlag = false;
                                            pstSettFlag = false;

                                            // A folder whose name ends in "address book" in any
                                            // case, or is exactly "Contacts" or "Address Book", is
                                            // treated as a contacts folder. "Trash" never is.
                                            if (strPath.ToLower().EndsWith("address book", StringComparison.CurrentCulture))
                                            {
                                                contactsFlag = true;
                                            }
                                            else if (strPath == "Trash")
                                            {
                                            }
                                            else
                                            {
                                                if (strPath == "Contacts" || strPath == "Address Book" || iFolderSavingType == (int)SavingTypes.ThunderBirdContacts)
                                                {
                                                    contactsFlag = true;
                                                }
                                            }
                                            bCreate = true;
                                            break;
                                        }
                                        // An attachments subfolder must start exactly, and
                                        // case-sensitively, with the selected path followed by the
                                        // marker.
                                        string str = strPath + "/com.microsoft.__Attachments";

                                        if (strOrigNameOfFile.IndexOf(str, 0, StringComparison.CurrentCulture) == 0)
                                        {
                                            selPathFlag = false;
                                            contactsFlag = false;
                                            pstSettFlag = false;

                                            if (strPath.ToLower().EndsWith("address book", StringComparison.CurrentCulture))
                                            {
                                                contactsFlag = true;
                                            }
                                            else if (strPath == "Trash")
                                            {
                                            }
                                            else
                                            {
                                                if (strPath == "Contacts" || strPath == "Address Book" || iFolderSavingType == (int)SavingTypes.ThunderBirdContacts)
                                                {
                                                    contactsFlag = true;
                                                }
                                            }
                                            bCreate = true;
                                            break;
                                        }
                                    }

                                    try
                                    {
                                        try
                                        {
                                            // Reads the first line of each file entry. A line
                                            // starting with "<contacts" turns on contact handling
                                            // even outside a contacts-named folder. An empty entry
                                            // makes ReadLine return null, and the throw is caught
                                            // below, skipping the counting for that entry.
                                            if (MboxZipEntryObj.IsFile == true)
                                            {
                                                using (StreamReader reader = new StreamReader(MboxZipFileInfoObj.GetInputStream(MboxZipEntryObj)))
                                                {

                                                    string u = reader.ReadLine();
                                                    if (u.IndexOf("<appointments", 0, StringComparison.CurrentCulture) == 0)
                                                    {
                                                    }
                                                    else if (u.IndexOf("<contacts", 0, StringComparison.CurrentCulture) == 0)
                                                    {
                                                        contactsFlag = true;
                                                    }
                                                    reader.Close();
                                                }


                                                // count0 leaves out the same attachments and
                                                // Categories.xml entries as the scan total it is
                                                // shown against. count2 counts only entries not
                                                // handled as contacts.
                                                if (MboxZipEntryObj.Name.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCulture) == -1)
                                                {
                                                    if (MboxZipEntryObj.Name.IndexOf(@"Categories.xml", 0, StringComparison.CurrentCulture) == -1)
                                                    {
                                                        count0++;

                                                        if (pstSettFlag == false)
                                                        {
                                                            if (contactsFlag == false)
                                                            {
                                                                count2++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Folder entries outside attachment areas raise the
                                                // left side of the "n/total" folder counter.
                                                if (strOrigNameOfFile.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCulture) == -1)
                                                {
                                                    iCurFoldersCountInOLM++;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string strErr = string.Format("{0} exception caught", ex);
                                            Log.WriteErrorLog(" " + strErr + " in VC.RFS002");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string strErr = string.Format("{0} exception caught", ex);
                                        Log.WriteErrorLog(" " + strErr + " in VC.RFS003");
                                    }

                                }
                                catch (Exception ex)
                                {
                                    string strErr = string.Format("{0} exception caught", ex);
                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS004");
                                }

                                // Builds the "n/total" strings, e.g. folder "3/12" and files
                                // "40/200", from this pass's counters and the scan totals for the
                                // archive.
                                Tab4FolderStatusUpdateStr = strOrigNameOfFile;
                                Tab4FolderCountStatusUpdateStr = iCurFoldersCountInOLM.ToString();
                                Tab4FolderCountStatusUpdateStr += "/";
                                Tab4FolderCountStatusUpdateStr += TotFolderCountList[iFileCount].ToString();
                                Tab4FilesCountStatusUpdateStr = count0.ToString();
                                Tab4FilesCountStatusUpdateStr += "/";
                                Tab4FilesCountStatusUpdateStr += TotXMLFilesInOLMCountList[iFileCount].ToString();

                                BeginInvokeOnMainThread(() =>
                                {
                                    Tab4FolderStatusUpdate();
                                });

                                if (StopFlag)
                                {
                                    break;
                                }


                                // Only entries under a selected folder are written. All others
                                // were just counted above.
                                if (bCreate == true)
                                {
                                    if (MboxZipEntryObj.IsFile == true)
                                    {
                                        string strEntryFilePath = string.Empty;
                                        string strtmpDId = strOrigNameOfFile;
                                        // Entries at the archive root get the folder label "Root".
                                        if (strtmpDId.Length == 0)
                                        {
                                            strtmpDId = "Root";
                                        }

                                        folderPath = strDestFolderPath;

                                        strCurrentFolder = strtmpDId;


                                        Tab4FileStatusUpdateStr = MboxZipEntryObj.Name;
                                        BeginInvokeOnMainThread(() =>
                                        {
                                            Tab4FileStatusUpdate();
                                        });
                                        Tab4EmailStatusUpdateStr = strCurrentFolder;
                                        BeginInvokeOnMainThread(() =>
                                        {
                                            Tab4EmailStatusUpdate();
                                        });

                                        string strCreateDir = strOrigNameOfFile;
                                        int strCheck1 = 1;
                                        // An attachments marker is cut away with the '/' before
                                        // it, so "Inbox/<marker>/x" is written under Inbox.
                                        int iIndexContMan = strCreateDir.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCulture);
                                        if (iIndexContMan != -1)
                                        {
                                            strCreateDir = strCreateDir.Substring(0, (iIndexContMan - 1));
                                        }
                                        // Creates one output directory per folder level, cutting
                                        // each name at its first '!'. "Acc!1/Contacts" gives
                                        // dest/Acc, then dest/Acc/Contacts.
                                        while (strCheck1 != -1)
                                        {
                                            strCheck1 = strCreateDir.IndexOf('/');
                                            if (strCheck1 != -1)
                                            {
                                                string subPath = strCreateDir.Substring(0, strCheck1);
                                                int checkInt = subPath.IndexOf('!', 0);
                                                if (checkInt != -1)
                                                {
                                                    subPath = subPath.Remove(checkInt, (subPath.Length - checkInt));
                                                }
                                                if (!IsPathInside(strDestFolderPath, folderPath + '/' + subPath))
                                                {
                                                    subPath = string.Empty;
                                                }

                                                if (!Directory.Exists(folderPath + '/' + subPath))
                                                {
                                                    folderPath = folderPath + '/' + subPath;
                                                    Directory.CreateDirectory(folderPath);
                                                }
                                                else
                                                {
                                                    folderPath = folderPath + '/' + subPath;
                                                }
                                                strCreateDir = strCreateDir.Remove(0, (strCheck1 + 1));
                                            }
                                            else
                                            {
                                                // The last segment gets the same '!' cut and escape
                                                // check, then the loop ends with folderPath pointing
                                                // at the entry's output folder.
                                                int checkInt1 = strCreateDir.IndexOf('!', 0);
                                                if (checkInt1 != -1)
                                                {
                                                    strCreateDir = strCreateDir.Remove(checkInt1, (strCreateDir.Length - checkInt1));
                                                }
                                                string subPath = strCreateDir;
                                                if (!IsPathInside(strDestFolderPath, folderPath + '/' + subPath))
                                                {
                                                    subPath = string.Empty;
                                                }
                                                if (!Directory.Exists(folderPath + '/' + subPath))
                                                {
                                                    intTempVar = 0;
                                                    folderPath = folderPath + '/' + subPath;
                                                    Directory.CreateDirectory(folderPath);
                                                    break;

                                                }
                                                else
                                                {
                                                    folderPath = folderPath + '/' + subPath;
                                                    break;
                                                }
                                            }
                                        }

                                        try
                                        {
                                            // A stop here leaves the whole entry loop, not just
                                            // this entry.
                                            if (StopFlag)
                                            {
                                                break;
                                            }
                                            bool bTempSW = true;
                                            // Once the trial limit is reached no further output is
                                            // written for this entry.
                                            if (strProductType == "1")
                                            {
                                                if (iTotExportedItemCount >= 25)
                                                {
                                                    if (selPathFlag == false)
                                                    {
                                                        bTempSW = false;
                                                    }
                                                }
                                            }

                                            if (bTempSW)
                                            {
                                                intTempVar = intTempVar + 1;
                                                // Entries under an attachments folder are copied
                                                // byte for byte into the temp folder, with '<' and
                                                // '>' in the name replaced by '_'. The loop then
                                                // moves to the next entry at once and skips the XML
                                                // handling and the status update at the end of the
                                                // loop.
                                                if (strOrigNameOfFile1.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCulture) != -1)
                                                {
                                                    int iTemp = MboxZipEntryObj.Name.LastIndexOf('/');
                                                    if (iTemp != -1)
                                                    {
                                                        try
                                                        {
                                                            string strFileName = MboxZipEntryObj.Name.Substring(iTemp + 1);
                                                            strFileName = strFileName.Replace('<', '_');
                                                            strFileName = strFileName.Replace('>', '_');

                                                            string tmpPath = strTempPath + '/' + strFileName;


                                                            if (File.Exists(tmpPath))
                                                            {
                                                                File.Delete(tmpPath);
                                                            }

                                                            Stream inputStream = MboxZipFileInfoObj.GetInputStream(MboxZipEntryObj);

                                                            using (FileStream fs = File.Create(tmpPath))
                                                            {
                                                                try
                                                                {
                                                                    int size = 2048;
                                                                    byte[] data = new byte[2048];
                                                                    while (true)
                                                                    {
                                                                        // Copies the current entry from the streaming reader
                                                                        // in chunks of up to 2048 bytes until Read returns 0
                                                                        // at the end of the entry.
                                                                        size = MboxInputStream.Read(data, 0, size);
                                                                        if (size > 0)
                                                                        {
                                                                            fs.Write(data, 0, size);
                                                                        }
                                                                        else
                                                                        {
                                                                            break;
                                                                        }
                                                                    }
                                                                    fs.Close();
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    string strErr = string.Format("{0} exception caught", ex);
                                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS017");
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            string strErr = string.Format("{0} exception caught", ex);
                                                            Log.WriteErrorLog(" " + strErr + " in VC.RFS018");
                                                        }
                                                    }
                                                    BeginInvokeOnMainThread(() =>
                                                    {
                                                        UpdateExportStatus();
                                                    });
                                                    MboxZipEntryObj = MboxInputStream.GetNextEntry();
                                                    continue;
                                                }

                                                // The entry's XML is copied to MsgEtdN.xml in the
                                                // temp folder, where N is intTempVar, deleting any
                                                // earlier file of that name first.
                                                string XMLTempPath = strTempPath + "/MsgEtd" + intTempVar.ToString() + ".xml";
                                                try
                                                {
                                                    if (File.Exists(XMLTempPath))
                                                    {
                                                        File.Delete(XMLTempPath);
                                                    }
                                                    using (StreamReader r = new StreamReader(MboxZipFileInfoObj.GetInputStream(MboxZipEntryObj)))
                                                    {
                                                        using (StreamWriter outputFile = File.CreateText(XMLTempPath))
                                                        {
                                                            outputFile.Write(r.ReadToEnd());
                                                            outputFile.Close();
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string strErr = string.Format("{0} exception caught", ex);
                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS019");
                                                }

                                                // The matching .eml path in the temp folder is
                                                // deleted too.
                                                strEntryFilePath = strTempPath + "/MsgEtd" + intTempVar.ToString() + ".eml";
                                                try
                                                {
                                                    if (File.Exists(strEntryFilePath))
                                                    {
                                                        File.Delete(strEntryFilePath);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string strErr = string.Format("{0} exception caught", ex);
                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS020");
                                                }

                                                try
                                                {
                                                    // For contact entries the XML copy becomes
                                                    // strEntryFilePath, the file parsed below and
                                                    // deleted after this entry.
                                                    if (File.Exists(XMLTempPath) && contactsFlag == false && pstSettFlag == false)
                                                    {
                                                        if (StopFlag)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        strEntryFilePath = XMLTempPath;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string strErr = string.Format("{0} exception caught", ex);
                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS021");
                                                }


                                                if (File.Exists(strEntryFilePath) | contactsFlag | pstSettFlag)
                                                {
                                                    if (contactsFlag)
                                                    {
                                                        // tempVcf.vcf in the temp root receives each
                                                        // contact's text, after an optional header, before
                                                        // it is split again below. It is deleted first so
                                                        // nothing is left from an earlier entry.
                                                        string tempFile = Path.GetTempPath();
                                                        if (tempFile.Substring(tempFile.Length - 1, 1) != "/")
                                                        {
                                                            tempFile = tempFile + '/';
                                                        }
                                                        tempFile = tempFile + "tempVcf" + ".vcf";

                                                        if (File.Exists(tempFile))
                                                        {
                                                            File.Delete(tempFile);
                                                        }

                                                        if (File.Exists(strEntryFilePath))
                                                        {
                                                            try
                                                            {
                                                                try
                                                                {
                                                                    List<string> FNList = new List<string>();
                                                                    List<string> ECList = new List<string>();

                                                                    string strDispName = string.Empty;
                                                                    string strBdy = string.Empty;
                                                                    string strBusinessWorkTel = string.Empty;
                                                                    string strBusinessFaxTel = string.Empty;
                                                                    string strHomeWorkTel = string.Empty;
                                                                    string strOtherTel = string.Empty;
                                                                    string strOtherFaxTel = string.Empty;
                                                                    string strEmail = string.Empty;
                                                                    string strGN = string.Empty;
                                                                    string strMidName = string.Empty;
                                                                    string strLastName = string.Empty;
                                                                    string strSuffix = string.Empty;
                                                                    string strTitle = string.Empty;
                                                                    string strDepartment = string.Empty;
                                                                    string strHomeCountry = string.Empty;
                                                                    string strHomeCity = string.Empty;
                                                                    string strHomeZip = string.Empty;
                                                                    string strHomeState = string.Empty;
                                                                    string strHomeAdd = string.Empty;
                                                                    string strBusinessCountry = string.Empty;
                                                                    string strBusinessCity = string.Empty;
                                                                    string strBusinessZip = string.Empty;
                                                                    string strBusinessState = string.Empty;
                                                                    string strBusinessAdd = string.Empty;
                                                                    string strBusinessWebPage = string.Empty;
                                                                    string strCompany = string.Empty;
                                                                    string strHomeWebPage = string.Empty;
                                                                    string strJT = string.Empty;
                                                                    string strCellTel = string.Empty;
                                                                    string strNotes1 = string.Empty;
                                                                    string strANN = string.Empty;
                                                                    string strNickname = string.Empty;
                                                                    string strOffice = string.Empty;
                                                                    string strHomeFaxTel = string.Empty;

                                                                    // The contact XML is read node by node.
                                                                    // strLocationName remembers the last tag opened or
                                                                    // closed, so each text node can be routed to the
                                                                    // field of the element it belongs to.
                                                                    XmlTextReader xmlFTextReaderObj = new XmlTextReader(strEntryFilePath);
                                                                    string strLocationName = string.Empty;
                                                                    string strValue = string.Empty;
                                                                    bool breakFlag = false;
                                                                    // intTempVar restarts at 0 for each contact file.
                                                                    intTempVar = 0;

                                                                    while (xmlFTextReaderObj.Read())
                                                                    {
                                                                        // The contacts element's elementCount gives the
                                                                        // contacts in the file, adds to the archive total,
                                                                        // and sets the per-contact bar step; an entry share
                                                                        // of 2.5 with 40 contacts gives a step of 0.0625. A
                                                                        // missing or non-numeric attribute throws into the
                                                                        // enclosing catch and ends this file.
                                                                        if (xmlFTextReaderObj.Name == "contacts" && xmlFTextReaderObj.NodeType == XmlNodeType.Element)
                                                                        {
                                                                            icountContacts = Int32.Parse(xmlFTextReaderObj.GetAttribute("elementCount"));
                                                                            iTotContactsInOLM += icountContacts;
                                                                            IntermediateProgressValue2 = IntermediateProgressValue / icountContacts;
                                                                        }

                                                                        if (breakFlag == true)
                                                                        {
                                                                            break;
                                                                        }

                                                                        try
                                                                        {
                                                                            try
                                                                            {
                                                                                // A node other than contacts or groups reported at
                                                                                // line position 2 ends the parse of this file.
                                                                                if ((xmlFTextReaderObj.Name != "contacts") && (xmlFTextReaderObj.Name != "groups") && (xmlFTextReaderObj.LinePosition == 2))
                                                                                {
                                                                                    break;
                                                                                }
                                                                            }
                                                                            catch (Exception ex)
                                                                            {
                                                                                string strErr = string.Format("{0} exception caught", ex);
                                                                                Log.WriteErrorLog(" " + strErr + " in VC.RFS022");
                                                                            }

                                                                            if (breakFlag == true)
                                                                            {
                                                                                break;
                                                                            }

                                                                            switch (xmlFTextReaderObj.NodeType)
                                                                            {
                                                                                case (XmlNodeType.Element):

                                                                                    // A group start clears the member lists and display
                                                                                    // name. A contact start clears the per-contact
                                                                                    // fields, so values from one contact do not carry
                                                                                    // over into the next.
                                                                                    if (xmlFTextReaderObj.Name == "group")
                                                                                    {
                                                                                        FNList.Clear();
                                                                                        ECList.Clear();
                                                                                        strDispName = string.Empty;
                                                                                    }
                                                                                    else if (xmlFTextReaderObj.Name == "contact")
                                                                                    {
                                                                                        strBdy = string.Empty;
                                                                                        strBusinessWorkTel = string.Empty;
                                                                                        strBusinessFaxTel = string.Empty;
                                                                                        strHomeWorkTel = string.Empty;
                                                                                        strEmail = string.Empty;
                                                                                        strGN = string.Empty;
                                                                                        strMidName = string.Empty;
                                                                                        strLastName = string.Empty;
                                                                                        strSuffix = string.Empty;
                                                                                        strTitle = string.Empty;
                                                                                        strDepartment = string.Empty;
                                                                                        strHomeCountry = string.Empty;
                                                                                        strHomeCity = string.Empty;
                                                                                        strHomeZip = string.Empty;
                                                                                        strHomeState = string.Empty;
                                                                                        strHomeAdd = string.Empty;
                                                                                        strBusinessCountry = string.Empty;
                                                                                        strBusinessCity = string.Empty;
                                                                                        strBusinessZip = string.Empty;
                                                                                        strBusinessState = string.Empty;
                                                                                        strBusinessAdd = string.Empty;
                                                                                        strBusinessWebPage = string.Empty;
                                                                                        strCompany = string.Empty;
                                                                                        strOtherTel = string.Empty;
                                                                                        strOtherFaxTel = string.Empty;
                                                                                        strHomeWebPage = string.Empty;
                                                                                        strJT = string.Empty;
                                                                                        strCellTel = string.Empty;
                                                                                        strNotes1 = string.Empty;
                                                                                        strANN = string.Empty;
                                                                                        strNickname = string.Empty;
                                                                                    }

                                                                                    // When the previous opened tag was
                                                                                    // OPFGroupCopyMemberList, each following sibling is
                                                                                    // taken whole with ReadOuterXml until an empty
                                                                                    // string marks the end. Siblings starting with
                                                                                    // "<emailAddress" add one name and one address per
                                                                                    // member.
                                                                                    if (strLocationName == "<OPFGroupCopyMemberList>")
                                                                                    {
                                                                                        strLocationName = string.Empty;
                                                                                        while (true)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                string tmpXmlStr = xmlFTextReaderObj.ReadOuterXml();
                                                                                                if (tmpXmlStr.Length == 0)
                                                                                                {
                                                                                                    break;
                                                                                                }
                                                                                                if (tmpXmlStr.IndexOf("<emailAddress", 0, StringComparison.CurrentCulture) == 0)
                                                                                                {
                                                                                                    try
                                                                                                    {
                                                                                                        string txtTemp = string.Empty;
                                                                                                        string txtTemp1 = tmpXmlStr;
                                                                                                        while (true)
                                                                                                        {
                                                                                                            // For one member the slice runs from the Address
                                                                                                            // attribute to the Type attribute. From Address="A1"
                                                                                                            // Name="N1" the name part "N1" goes to FNList and
                                                                                                            // "A1" to ECList, each with its leading quote,
                                                                                                            // trailing space and trailing quote removed.
                                                                                                            int iLoc4 = txtTemp1.IndexOf("OPFContactEmailAddressAddress", 0, StringComparison.CurrentCulture);
                                                                                                            int iLoc5 = txtTemp1.IndexOf("OPFContactEmailAddressType", iLoc4 + 1, StringComparison.CurrentCulture);
                                                                                                            if (iLoc4 == -1 || iLoc5 == -1)
                                                                                                            {
                                                                                                                break;
                                                                                                            }
                                                                                                            string strDN1 = "";
                                                                                                            txtTemp = txtTemp1.Substring(iLoc4, iLoc5 - iLoc4);
                                                                                                            int iLoc6 = txtTemp.IndexOf(@"OPFContactEmailAddressName", 0, StringComparison.CurrentCulture);
                                                                                                            if (iLoc6 != -1)
                                                                                                            {
                                                                                                                strDN1 = txtTemp.Substring(iLoc6, txtTemp.Length - iLoc6);
                                                                                                                strDN1 = strDN1.Replace("OPFContactEmailAddressName=", "");
                                                                                                                if (strDN1[0] == '"')
                                                                                                                {
                                                                                                                    strDN1 = strDN1.Remove(0, 1);
                                                                                                                }
                                                                                                                if (strDN1[strDN1.Length - 1] == ' ')
                                                                                                                {
                                                                                                                    strDN1 = strDN1.Remove(strDN1.Length - 1, 1);
                                                                                                                }
                                                                                                                if (strDN1[strDN1.Length - 1] == '"')
                                                                                                                {
                                                                                                                    strDN1 = strDN1.Remove(strDN1.Length - 1, 1);
                                                                                                                }
                                                                                                                txtTemp = txtTemp.Remove(iLoc6, txtTemp.Length - iLoc6);
                                                                                                                FNList.Add(strDN1);
                                                                                                            }

                                                                                                            txtTemp = txtTemp.Replace(@"OPFContactEmailAddressAddress=", "");
                                                                                                            if (txtTemp[0] == '"')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(0, 1);
                                                                                                            }
                                                                                                            if (txtTemp[txtTemp.Length - 1] == ' ')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(txtTemp.Length - 1, 1);
                                                                                                            }
                                                                                                            if (txtTemp[txtTemp.Length - 1] == '"')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(txtTemp.Length - 1, 1);
                                                                                                            }

                                                                                                            ECList.Add(txtTemp);
                                                                                                            // Removing through five characters past the Type
                                                                                                            // attribute's start makes the next pass find the
                                                                                                            // next member's attributes.
                                                                                                            txtTemp1 = txtTemp1.Remove(0, (iLoc5 + 5));
                                                                                                        }
                                                                                                    }
                                                                                                    catch (Exception ex)
                                                                                                    {
                                                                                                        string strErr = string.Format("{0} exception caught", ex);
                                                                                                        Log.WriteErrorLog(" " + strErr + " in VC.RFS023");
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            catch (Exception ex)
                                                                                            {
                                                                                                string strErr = string.Format("{0} exception caught", ex);
                                                                                                Log.WriteErrorLog(" " + strErr + " in VC.RFS024");
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // When the previous opened tag was
                                                                                    // OPFContactCopyDefaultEmailAddress, the following
                                                                                    // "<contactEmailAddress" siblings are read the same
                                                                                    // way. The slice here ends at the next occurrence of
                                                                                    // the shared attribute prefix.
                                                                                    if (strLocationName == "<OPFContactCopyDefaultEmailAddress>")
                                                                                    {
                                                                                        strLocationName = string.Empty;
                                                                                        while (true)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                string tmpXmlStr = xmlFTextReaderObj.ReadOuterXml();
                                                                                                if (tmpXmlStr.Length == 0)
                                                                                                {
                                                                                                    break;
                                                                                                }
                                                                                                if (tmpXmlStr.IndexOf("<contactEmailAddress", 0, StringComparison.CurrentCulture) == 0)
                                                                                                {
                                                                                                    try
                                                                                                    {
                                                                                                        string txtTemp = string.Empty;
                                                                                                        string txtTemp1 = tmpXmlStr;
                                                                                                        while (true)
                                                                                                        {
                                                                                                            int iLoc4 = txtTemp1.IndexOf("OPFContactEmailAddressAddress", 0, StringComparison.CurrentCulture);
                                                                                                            int iLoc5 = txtTemp1.IndexOf("OPFContactEmailAddress", iLoc4 + 1, StringComparison.CurrentCulture);
                                                                                                            if (iLoc4 == -1 || iLoc5 == -1)
                                                                                                            {
                                                                                                                break;
                                                                                                            }
                                                                                                            string strMN1 = "";
                                                                                                            txtTemp = txtTemp1.Substring(iLoc4, iLoc5 - iLoc4);
                                                                                                            int iLoc6 = txtTemp.IndexOf(@"OPFContactEmailAddressName", 0, StringComparison.CurrentCulture);
                                                                                                            if (iLoc6 != -1)
                                                                                                            {
                                                                                                                strMN1 = txtTemp.Substring(iLoc6, txtTemp.Length - iLoc6);
                                                                                                                strMN1 = strMN1.Replace("OPFContactEmailAddressName=", "");
                                                                                                                if (strMN1[0] == '"')
                                                                                                                {
                                                                                                                    strMN1 = strMN1.Remove(0, 1);
                                                                                                                }
                                                                                                                if (strMN1[strMN1.Length - 1] == ' ')
                                                                                                                {
                                                                                                                    strMN1 = strMN1.Remove(strMN1.Length - 1, 1);
                                                                                                                }
                                                                                                                if (strMN1[strMN1.Length - 1] == '"')
                                                                                                                {
                                                                                                                    strMN1 = strMN1.Remove(strMN1.Length - 1, 1);
                                                                                                                }
                                                                                                                txtTemp = txtTemp.Remove(iLoc6, txtTemp.Length - iLoc6);
                                                                                                            }
                                                                                                            txtTemp = txtTemp.Replace(@"OPFContactEmailAddressAddress=", "");
                                                                                                            if (txtTemp[0] == '"')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(0, 1);
                                                                                                            }
                                                                                                            if (txtTemp[txtTemp.Length - 1] == ' ')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(txtTemp.Length - 1, 1);
                                                                                                            }
                                                                                                            if (txtTemp[txtTemp.Length - 1] == '"')
                                                                                                            {
                                                                                                                txtTemp = txtTemp.Remove(txtTemp.Length - 1, 1);
                                                                                                            }

                                                                                                            string strHA1 = string.Empty;

                                                                                                            // strEmail becomes "N1 <A1>" when a name was found
                                                                                                            // and plain "A1" otherwise. Each match overwrites
                                                                                                            // it, so the last one in the string is kept.
                                                                                                            if (strMN1.Length > 0)
                                                                                                            {
                                                                                                                strHA1 = strHA1 + strMN1 + " " + "<" + txtTemp + ">";
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                strHA1 = strHA1 + txtTemp;
                                                                                                            }
                                                                                                            strEmail = strHA1;
                                                                                                            txtTemp1 = txtTemp1.Remove(0, (iLoc5 + 5));
                                                                                                        }
                                                                                                    }
                                                                                                    catch (Exception ex)
                                                                                                    {
                                                                                                        string strErr = string.Format("{0} exception caught", ex);
                                                                                                        Log.WriteErrorLog(" " + strErr + " in VC.RFS025");
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            catch (Exception ex)
                                                                                            {
                                                                                                string strErr = string.Format("{0} exception caught", ex);
                                                                                                Log.WriteErrorLog(" " + strErr + " in VC.RFS026");
                                                                                                break;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // strLocationName now names this element, so the
                                                                                    // next text node goes to its field.
                                                                                    strLocationName = "<" + xmlFTextReaderObj.Name + ">";
                                                                                    strValue = strValue + "<" + xmlFTextReaderObj.Name + ">";

                                                                                    break;

                                                                                case (XmlNodeType.Text):

                                                                                    // Text is assigned only to the field matching the
                                                                                    // most recently opened tag; text under any other tag
                                                                                    // is ignored.
                                                                                    strValue = strValue + xmlFTextReaderObj.Value;
                                                                                    if (strLocationName == "<OPFGroupCopyDisplayName>")
                                                                                    {
                                                                                        strDispName = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyFirstName>")
                                                                                    {
                                                                                        strGN = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyMiddleName>")
                                                                                    {
                                                                                        strMidName = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyLastName>")
                                                                                    {
                                                                                        strLastName = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyNotesPlain>")
                                                                                    {
                                                                                        strNotes1 = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessCity>")
                                                                                    {
                                                                                        strBusinessCity = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessCountry>")
                                                                                    {
                                                                                        strBusinessCountry = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessState>")
                                                                                    {
                                                                                        strBusinessState = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessStreetAddress>")
                                                                                    {
                                                                                        strBusinessAdd = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessZip>")
                                                                                    {
                                                                                        strBusinessZip = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessDepartment>")
                                                                                    {
                                                                                        strDepartment = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessHomePage>")
                                                                                    {
                                                                                        strBusinessWebPage = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessFax>")
                                                                                    {
                                                                                        strBusinessFaxTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessPhone>")
                                                                                    {
                                                                                        strBusinessWorkTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessOffice>")
                                                                                    {
                                                                                        strOffice = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessCompany>")
                                                                                    {
                                                                                        strCompany = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeCity>")
                                                                                    {
                                                                                        strHomeCity = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeCountry>")
                                                                                    {
                                                                                        strHomeCountry = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeState>")
                                                                                    {
                                                                                        strHomeState = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeStreetAddress>")
                                                                                    {
                                                                                        strHomeAdd = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeZip>")
                                                                                    {
                                                                                        strHomeZip = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeFax>")
                                                                                    {
                                                                                        strHomeFaxTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomeWebPage>")
                                                                                    {
                                                                                        strHomeWebPage = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyHomePhone>")
                                                                                    {
                                                                                        strHomeWorkTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyOtherPhone>")
                                                                                    {
                                                                                        strOtherTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyOtherFax>")
                                                                                    {
                                                                                        strOtherFaxTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyCellPhone>")
                                                                                    {
                                                                                        strCellTel = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyTitle>")
                                                                                    {
                                                                                        strTitle = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyAnniversary>")
                                                                                    {
                                                                                        strANN = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopySetNameSuffix>")
                                                                                    {
                                                                                        strSuffix = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBirthday>")
                                                                                    {
                                                                                        strBdy = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyNickName>")
                                                                                    {
                                                                                        strNickname = xmlFTextReaderObj.Value;
                                                                                    }
                                                                                    else if (strLocationName == "<OPFContactCopyBusinessTitle>")
                                                                                    {
                                                                                        strJT = xmlFTextReaderObj.Value;
                                                                                    }

                                                                                    break;


                                                                                case (XmlNodeType.EndElement):

                                                                                    try
                                                                                    {
                                                                                        // When a group closes, one vCard per member is
                                                                                        // appended to a file named after the group's display
                                                                                        // name.
                                                                                        if (xmlFTextReaderObj.Name == "group")
                                                                                        {
                                                                                            if (bTempSW)
                                                                                            {
                                                                                                try
                                                                                                {
                                                                                                    // Characters that cannot appear in a file name, plus
                                                                                                    // tab and newline, become '_', so "A/B:C" is written
                                                                                                    // as "A_B_C.vcf".
                                                                                                    strDispName = strDispName.Replace(':', '_');
                                                                                                    strDispName = strDispName.Replace('*', '_');
                                                                                                    strDispName = strDispName.Replace('?', '_');
                                                                                                    strDispName = strDispName.Replace('>', '_');
                                                                                                    strDispName = strDispName.Replace('<', '_');
                                                                                                    strDispName = strDispName.Replace('|', '_');
                                                                                                    strDispName = strDispName.Replace('"', '_');
                                                                                                    strDispName = strDispName.Replace('\\', '_');
                                                                                                    strDispName = strDispName.Replace('/', '_');

                                                                                                    strDispName = strDispName.Replace('\t', '_');
                                                                                                    strDispName = strDispName.Replace('\n', '_');
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {
                                                                                                    string strErr = string.Format("{0} exception caught", ex);
                                                                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS034");
                                                                                                }

                                                                                                string strGroupFilePath = folderPath + '/' + strDispName + ".vcf";

                                                                                                for (int i = 0; i < ECList.Count; ++i)
                                                                                                {
                                                                                                    try
                                                                                                    {
                                                                                                        // Trial mode writes at most the first five members
                                                                                                        // of a group.
                                                                                                        if (strProductType == "1" && i >= 5)
                                                                                                        {
                                                                                                            break;
                                                                                                        }

                                                                                                        // Each member card uses the member name for both N
                                                                                                        // and FN. The EMAIL line is left out when the
                                                                                                        // address is empty.
                                                                                                        string strGroupVCard = "BEGIN:VCARD";
                                                                                                        strGroupVCard += '\n';
                                                                                                        strGroupVCard += "VERSION:3.0";
                                                                                                        strGroupVCard += '\n';
                                                                                                        strGroupVCard += "N:";
                                                                                                        strGroupVCard += FNList[i];
                                                                                                        strGroupVCard += '\n';
                                                                                                        strGroupVCard += "FN:";
                                                                                                        strGroupVCard += FNList[i];
                                                                                                        strGroupVCard += '\n';
                                                                                                        if (ECList[i].Length > 0)
                                                                                                        {
                                                                                                            strGroupVCard += "EMAIL;TYPE=PREF,INTERNET:";
                                                                                                            strGroupVCard += ECList[i];
                                                                                                            strGroupVCard += '\n';
                                                                                                        }
                                                                                                        strGroupVCard += "END:VCARD";
                                                                                                        strGroupVCard += '\n';
                                                                                                        strGroupVCard += '\n';

                                                                                                        File.AppendAllText(strGroupFilePath, strGroupVCard);
                                                                                                    }
                                                                                                    catch (Exception ex)
                                                                                                    {
                                                                                                        string strErr = string.Format("{0} exception caught", ex);
                                                                                                        Log.WriteErrorLog(" " + strErr + " in VC.RFS036");
                                                                                                    }
                                                                                                }
                                                                                            }

                                                                                        }
                                                                                        else if (xmlFTextReaderObj.Name == "contact")
                                                                                        {
                                                                                            // When a contact closes, its fields are turned into
                                                                                            // one vCard 3.0 text. Optional lines are written
                                                                                            // only for non-empty values.
                                                                                            string strVCard = "BEGIN:VCARD";
                                                                                            strVCard += '\n';
                                                                                            strVCard += "VERSION:3.0";
                                                                                            strVCard += '\n';
                                                                                            // N is written only when some name part exists, in
                                                                                            // the order last;given;middle;title;suffix, with the
                                                                                            // title in the prefix slot.
                                                                                            if (strLastName.Length > 0 || strGN.Length > 0 || strMidName.Length > 0 || strTitle.Length > 0 || strSuffix.Length > 0)
                                                                                            {
                                                                                                strVCard += "N:";
                                                                                                strVCard += strLastName;
                                                                                                strVCard += ";";
                                                                                                strVCard += strGN;
                                                                                                strVCard += ";";
                                                                                                strVCard += strMidName;
                                                                                                strVCard += ";";
                                                                                                strVCard += strTitle;
                                                                                                strVCard += ";";
                                                                                                strVCard += strSuffix;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            // FN is always written as title, given, middle, last
                                                                                            // and suffix joined by single spaces. A contact with
                                                                                            // only the given name "Ann" gets "FN: Ann   " with
                                                                                            // the empty parts left as spaces.
                                                                                            strVCard += "FN:";
                                                                                            strVCard += strTitle;
                                                                                            strVCard += " ";
                                                                                            strVCard += strGN;
                                                                                            strVCard += " ";
                                                                                            strVCard += strMidName;
                                                                                            strVCard += " ";
                                                                                            strVCard += strLastName;
                                                                                            strVCard += " ";
                                                                                            strVCard += strSuffix;
                                                                                            strVCard += '\n';
                                                                                            // The department is added to ORG only when a company
                                                                                            // exists, as "ORG:company;department".
                                                                                            if (strCompany.Length > 0)
                                                                                            {
                                                                                                strVCard += "ORG:";
                                                                                                strVCard += strCompany;
                                                                                                if (strDepartment.Length > 0)
                                                                                                {
                                                                                                    strVCard += ";";
                                                                                                    strVCard += strDepartment;
                                                                                                }
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strJT.Length > 0)
                                                                                            {
                                                                                                strVCard += "TITLE:";
                                                                                                strVCard += strJT;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strBusinessWorkTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;WORK;VOICE:";
                                                                                                strVCard += strBusinessWorkTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strBusinessFaxTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;WORK;FAX:";
                                                                                                strVCard += strBusinessFaxTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strHomeWorkTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;HOME;VOICE:";
                                                                                                strVCard += strHomeWorkTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strCellTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;CELL;VOICE:";
                                                                                                strVCard += strCellTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strOtherTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;VOICE:";
                                                                                                strVCard += strOtherTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strOtherFaxTel.Length > 0)
                                                                                            {
                                                                                                strVCard += "TEL;FAX:";
                                                                                                strVCard += strOtherFaxTel;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            // The business address is written only when some
                                                                                            // part exists. Newlines become spaces so the value
                                                                                            // stays on one line, giving
                                                                                            // "ADR;WORK;PREF:;;street;city;state;zip;country;".
                                                                                            if (strBusinessAdd.Length > 0 || strBusinessCity.Length > 0 || strBusinessState.Length > 0 || strBusinessZip.Length > 0 || strBusinessCountry.Length > 0)
                                                                                            {
                                                                                                try
                                                                                                {
                                                                                                    strBusinessAdd = strBusinessAdd.Replace("\n", " ");
                                                                                                    strBusinessCity = strBusinessCity.Replace("\n", " ");
                                                                                                    strBusinessZip = strBusinessZip.Replace("\n", " ");
                                                                                                    strBusinessState = strBusinessState.Replace("\n", " ");
                                                                                                    strBusinessCountry = strBusinessCountry.Replace("\n", " ");
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {
                                                                                                    string strErr = string.Format("{0} exception caught", ex);
                                                                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS040");
                                                                                                }

                                                                                                strVCard += "ADR;WORK;PREF:;";
                                                                                                strVCard += ";";
                                                                                                strVCard += strBusinessAdd;
                                                                                                strVCard += ";";
                                                                                                strVCard += strBusinessCity;
                                                                                                strVCard += ";";
                                                                                                strVCard += strBusinessState;
                                                                                                strVCard += ";";
                                                                                                strVCard += strBusinessZip;
                                                                                                strVCard += ";";
                                                                                                strVCard += strBusinessCountry;
                                                                                                strVCard += ";";
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            // The home address follows the same rule without the
                                                                                            // PREF parameter.
                                                                                            if (strHomeAdd.Length > 0 || strHomeCity.Length > 0 || strHomeState.Length > 0 || strHomeZip.Length > 0 || strHomeCountry.Length > 0)
                                                                                            {
                                                                                                try
                                                                                                {
                                                                                                    strHomeAdd = strHomeAdd.Replace("\n", " ");
                                                                                                    strHomeCity = strHomeCity.Replace("\n", " ");
                                                                                                    strHomeZip = strHomeZip.Replace("\n", " ");
                                                                                                    strHomeState = strHomeState.Replace("\n", " ");
                                                                                                    strHomeCountry = strHomeCountry.Replace("\n", " ");
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {
                                                                                                    string strErr = string.Format("{0} exception caught", ex);
                                                                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS041");
                                                                                                }

                                                                                                strVCard += "ADR;HOME:;";
                                                                                                strVCard += ";";
                                                                                                strVCard += strHomeAdd;
                                                                                                strVCard += ";";
                                                                                                strVCard += strHomeCity;
                                                                                                strVCard += ";";
                                                                                                strVCard += strHomeState;
                                                                                                strVCard += ";";
                                                                                                strVCard += strHomeZip;
                                                                                                strVCard += ";";
                                                                                                strVCard += strHomeCountry;
                                                                                                strVCard += ";";
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strBusinessWebPage.Length > 0)
                                                                                            {
                                                                                                strVCard += "URL;WORK:";
                                                                                                strVCard += strBusinessWebPage;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strHomeWebPage.Length > 0)
                                                                                            {
                                                                                                strVCard += "URL;HOME:";
                                                                                                strVCard += strHomeWebPage;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strNickname.Length > 0)
                                                                                            {
                                                                                                strVCard += "NICKNAME:";
                                                                                                strVCard += strNickname;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strEmail.Length > 0)
                                                                                            {
                                                                                                strVCard += "EMAIL;TYPE=PREF,INTERNET:";
                                                                                                strVCard += strEmail;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            // Notes are written only when longer than two
                                                                                            // characters. CRLF and LF become the two characters
                                                                                            // "\n", so "a\r\nb" is written as a\nb.
                                                                                            if (strNotes1.Length > 2)
                                                                                            {
                                                                                                strNotes1 = strNotes1.Replace("\x0d\x0a", "\\n");
                                                                                                strNotes1 = strNotes1.Replace("\x0a", "\\n");
                                                                                                strVCard += "NOTE:";
                                                                                                strVCard += strNotes1;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strANN.Length > 0)
                                                                                            {
                                                                                                strVCard += "X-ANNIVERSARY:";
                                                                                                strVCard += strANN;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            if (strBdy.Length > 0)
                                                                                            {
                                                                                                strVCard += "BDAY:";
                                                                                                strVCard += strBdy;
                                                                                                strVCard += '\n';
                                                                                            }
                                                                                            // REV is written with an empty value before
                                                                                            // END:VCARD.
                                                                                            strVCard += "REV:";
                                                                                            strVCard += '\n';
                                                                                            strVCard += "END:VCARD";
                                                                                            strVCard += '\n';

                                                                                            StreamWriter outputFileS = null;

                                                                                            try
                                                                                            {
                                                                                                outputFileS = new StreamWriter(tempFile);
                                                                                                // For every type except AppleContacts, a mail-style
                                                                                                // header block comes before the card in tempVcf.vcf,
                                                                                                // with a Subject, an optional To, and a text/x-vcard
                                                                                                // content type.
                                                                                                if (iSavingType != (int)SavingTypes.AppleContacts)
                                                                                                {
                                                                                                    outputFileS.Write("From sender@mail.example  Wed Oct 13 00:30:18 2004");
                                                                                                    outputFileS.Write("\n");
                                                                                                    outputFileS.Write("Subject: ");
                                                                                                    // The Subject is "Last, Given" from the name fields;
                                                                                                    // without names it is the email's local part before
                                                                                                    // '@', or the whole email when there is no '@'.
                                                                                                    if (strLastName.Length > 0 || strGN.Length > 0)
                                                                                                    {
                                                                                                        if (strLastName.Length > 0)
                                                                                                        {
                                                                                                            outputFileS.Write(strLastName);
                                                                                                            outputFileS.Write(", ");
                                                                                                        }
                                                                                                        if (strGN.Length > 0)
                                                                                                        {
                                                                                                            outputFileS.Write(strGN);
                                                                                                        }
                                                                                                    }
                                                                                                    else if (strEmail.Length > 0)
                                                                                                    {
                                                                                                        int ik = strEmail.IndexOf('@', 0);
                                                                                                        if (ik != -1)
                                                                                                        {
                                                                                                            outputFileS.Write(strEmail.Substring(0, ik));
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            outputFileS.Write(strEmail);
                                                                                                        }
                                                                                                    }
                                                                                                    outputFileS.Write("\n");
                                                                                                    if (strEmail.Length > 0)
                                                                                                    {
                                                                                                        outputFileS.Write("To: ");
                                                                                                        outputFileS.Write(strEmail);
                                                                                                        outputFileS.Write("\n");
                                                                                                    }
                                                                                                    outputFileS.Write("MIME-Version: 1.0");
                                                                                                    outputFileS.Write("\n");
                                                                                                    outputFileS.Write("Content-Type: text/x-vcard; charset=");
                                                                                                    outputFileS.Write("\"utf-8\"");
                                                                                                    outputFileS.Write("\n");
                                                                                                    outputFileS.Write("\n");
                                                                                                }

                                                                                                outputFileS.Write(strVCard);
                                                                                                outputFileS.Write("\n");
                                                                                                outputFileS.Close();

                                                                                                // In vCard mode the card goes either into its own
                                                                                                // file or into the shared AllContacts.vcf, according
                                                                                                // to singleVCFFlag.
                                                                                                if (iSavingType == (int)SavingTypes.VCard)
                                                                                                {
                                                                                                    if (!singleVCFFlag)
                                                                                                    {
                                                                                                        // One file per contact, named by the first name with
                                                                                                        // '/' replaced by '_'. Any existing file of that
                                                                                                        // name is deleted first, so a later contact with the
                                                                                                        // same first name replaces the earlier one.
                                                                                                        string strVCardFilePath = folderPath + @"/" + strGN.Replace('/', '_') + ".vcf";
                                                                                                        if (File.Exists(strVCardFilePath))
                                                                                                        {
                                                                                                            File.Delete(strVCardFilePath);
                                                                                                        }
                                                                                                        using (StreamWriter outputFile9 = new StreamWriter(strVCardFilePath))
                                                                                                        {
                                                                                                            outputFile9.Write(strVCard);
                                                                                                            outputFile9.Write("\n");
                                                                                                            outputFile9.Close();
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // In single-file mode each card is appended to
                                                                                                        // AllContacts.vcf after a blank line.
                                                                                                        string strVCardFilePath = folderPath + @"/" + "AllContacts" + ".vcf";
                                                                                                        File.AppendAllText(strVCardFilePath, "\n");
                                                                                                        File.AppendAllText(strVCardFilePath, strVCard);
                                                                                                    }
                                                                                                    // Each written contact raises the archive count, the
                                                                                                    // folder count and the trial counter, and the
                                                                                                    // archive count is stored in this row of
                                                                                                    // TotContactCountList.
                                                                                                    count5++;

                                                                                                    counterBG++;
                                                                                                    ++iTotExportedItemCount;


                                                                                                    Tab4CurXMLFileContactUpdateStr = counterBG.ToString();
                                                                                                    TotContactCountList[iFileCount] = count5;

                                                                                                    BeginInvokeOnMainThread(() =>
                                                                                                    {
                                                                                                        UpdateExportStatus();
                                                                                                    });
                                                                                                    IntermediateProgress += IntermediateProgressValue2;
                                                                                                    BeginInvokeOnMainThread(() =>
                                                                                                    {
                                                                                                        UpdateIntermediateProgressBar();
                                                                                                    });
                                                                                                }
                                                                                                else if (iSavingType == (int)SavingTypes.ICloud)
                                                                                                {
                                                                                                    // In iCloud mode cards are appended to
                                                                                                    // AllContactsN.vcf. The size is checked before each
                                                                                                    // append, so once AllContacts0.vcf passes 230400
                                                                                                    // bytes the next card starts AllContacts1.vcf and a
                                                                                                    // file can end slightly over that size.
                                                                                                    string strVCardFilePath = folderPath + @"/" + "AllContacts" + iFileCountICloud.ToString() + ".vcf";
                                                                                                    if (File.Exists(strVCardFilePath))
                                                                                                    {
                                                                                                        FileInfo fInfo1 = new FileInfo(strVCardFilePath);
                                                                                                        if (fInfo1.Length > 230400)
                                                                                                        {
                                                                                                            ++iFileCountICloud;
                                                                                                            strVCardFilePath = folderPath + @"/" + "AllContacts" + iFileCountICloud.ToString() + ".vcf";
                                                                                                        }
                                                                                                    }
                                                                                                    File.AppendAllText(strVCardFilePath, "\n");
                                                                                                    File.AppendAllText(strVCardFilePath, strVCard);
                                                                                                    count5++;

                                                                                                    counterBG++;
                                                                                                    ++iTotExportedItemCount;


                                                                                                    Tab4CurXMLFileContactUpdateStr = counterBG.ToString();
                                                                                                    TotContactCountList[iFileCount] = count5;
                                                                                                    BeginInvokeOnMainThread(() =>
                                                                                                    {
                                                                                                        UpdateExportStatus();
                                                                                                    });
                                                                                                    IntermediateProgress += IntermediateProgressValue2;
                                                                                                    BeginInvokeOnMainThread(() =>
                                                                                                    {
                                                                                                        UpdateIntermediateProgressBar();
                                                                                                    });
                                                                                                }
                                                                                            }
                                                                                            catch (Exception ex)
                                                                                            {
                                                                                                outputFileS.Close();
                                                                                                string strErr = string.Format("{0} exception caught", ex);
                                                                                                Log.WriteErrorLog(" " + strErr + " in VC.RFS043");
                                                                                            }

                                                                                            // The trial limit is checked again after each
                                                                                            // contact, so writing stops right after the 25th
                                                                                            // item.
                                                                                            bTempSW = true;
                                                                                            if (strProductType == "1")
                                                                                            {
                                                                                                if (iTotExportedItemCount >= 25)
                                                                                                {
                                                                                                    bTempSW = false;
                                                                                                }
                                                                                            }

                                                                                            if (bTempSW)
                                                                                            {
                                                                                                intTempVar = intTempVar + 1;
                                                                                                // tempVcf.vcf is read back and each BEGIN to
                                                                                                // END:VCARD span is written to tempCsv.vcf in the
                                                                                                // temp root, which is overwritten on each pass.
                                                                                                string strFileContent = Encoding.UTF8.GetString(File.ReadAllBytes(tempFile));

                                                                                                while (true)
                                                                                                {
                                                                                                    int iIndex = strFileContent.IndexOf("BEGIN:VCARD", 0, StringComparison.CurrentCulture);
                                                                                                    if (iIndex == -1)
                                                                                                    {
                                                                                                        break;
                                                                                                    }
                                                                                                    int iIndex1 = strFileContent.IndexOf("END:VCARD", iIndex, StringComparison.CurrentCulture);
                                                                                                    if (iIndex1 == -1)
                                                                                                    {
                                                                                                        break;
                                                                                                    }
                                                                                                    string strCardText = strFileContent.Substring(iIndex, iIndex1 - iIndex);
                                                                                                    strFileContent = strFileContent.Remove(0, iIndex1);

                                                                                                    string tmpDestPath = Path.GetTempPath();
                                                                                                    if (tmpDestPath.Substring(tmpDestPath.Length - 1, 1) != "/")
                                                                                                    {
                                                                                                        tmpDestPath = tmpDestPath + '/';
                                                                                                    }
                                                                                                    tmpDestPath = tmpDestPath + "tempCsv" + ".vcf";
                                                                                                    if (File.Exists(tmpDestPath))
                                                                                                    {
                                                                                                        File.Delete(tmpDestPath);
                                                                                                    }
                                                                                                    File.WriteAllBytes(tmpDestPath, Encoding.UTF8.GetBytes(strCardText));
                                                                                                }
                                                                                            }
                                                                                            else if (!bTempSW)
                                                                                            {
                                                                                                // This break only leaves the switch. breakFlag ends
                                                                                                // the read loop on its next check.
                                                                                                breakFlag = true;
                                                                                                break;
                                                                                            }
                                                                                        }

                                                                                    }
                                                                                    catch (Exception ex)
                                                                                    {
                                                                                        string strErr = string.Format("{0} exception caught", ex);
                                                                                        Log.WriteErrorLog(" " + strErr + " in VC.RFS097");
                                                                                        break;
                                                                                    }

                                                                                    // strLocationName now holds the closing tag, so text
                                                                                    // that follows goes to no field.
                                                                                    strLocationName = "</" + xmlFTextReaderObj.Name + ">";
                                                                                    strValue = strValue + "</" + xmlFTextReaderObj.Name + ">";
                                                                                    if (StopFlag)
                                                                                    {
                                                                                        breakFlag = true;
                                                                                    }

                                                                                    break;
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            string strErr = string.Format("{0} exception caught", ex);
                                                                            Log.WriteErrorLog(" " + strErr + " in VC.RFS098");
                                                                            break;
                                                                        }
                                                                    }

                                                                    // The reader is closed and the parsed-file counter
                                                                    // is stored in this row of TotExportedCountList.
                                                                    xmlFTextReaderObj.Close();

                                                                    ++iExportedMailCount;
                                                                    TotExportedCountList[iFileCount] = iExportedMailCount;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    string strErr = string.Format("{0} exception caught", ex);
                                                                    Log.WriteErrorLog(" " + strErr + " in VC.RFS099");
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                string strErr = string.Format("{0} exception caught", ex);
                                                                Log.WriteErrorLog(" " + strErr + " in VC.RFS100");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string strErr = string.Format("{0} exception caught", ex);
                                            Log.WriteErrorLog(" " + strErr + " in VC.RFS160");
                                        }

                                        // The temp XML or eml for this entry is deleted whether or
                                        // not parsing succeeded.
                                        if (File.Exists(strEntryFilePath))
                                        {
                                            File.Delete(strEntryFilePath);
                                        }
                                    }
                                }

                                // strFolder remembers the last non-attachment folder, so the
                                // per-folder summary can tell when the folder changes.
                                if (strOrigNameOfFile.IndexOf(@"com.microsoft.__Attachments", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                                {
                                    strFolder = strOrigNameOfFile;
                                }

                                Tab4CurXMLFileContactUpdateStr = count3.ToString();
                                BeginInvokeOnMainThread(() =>
                                {
                                    UpdateExportStatus();
                                });
                                // The streaming reader moves to the next entry here, except for
                                // attachment entries, which advanced earlier.
                                MboxZipEntryObj = MboxInputStream.GetNextEntry();

                            }
                            catch (Exception ex)
                            {
                                string strErr = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + strErr + " in VC.RFS162");
                                // After an error in one entry the loop tries the next one. If even
                                // advancing fails, the archive is abandoned.
                                try
                                {
                                    BeginInvokeOnMainThread(() =>
                                    {
                                        UpdateExportStatus();
                                    });
                                    MboxZipEntryObj = MboxInputStream.GetNextEntry();
                                }
                                catch (Exception ex1)
                                {
                                    string strErr1 = string.Format("{0} exception caught", ex1);
                                    Log.WriteErrorLog(" " + strErr1 + " in VC.RFS163");
                                    break;
                                }
                            }
                        }

                        // The source stream is closed explicitly as well as by its using block.
                        source.Close();
                    }
                    catch (Exception ex)
                    {
                        string strErr = string.Format("{0} exception caught", ex);
                        Log.WriteErrorLog(" " + strErr + " in VC.RFS164");
                        source.Close();
                        BeginInvokeOnMainThread(() =>
                        {
                            HideFirstProgressBar();
                        });
                    }

                }

                // The last folder's totals are logged after the loop, since no folder change
                // follows it. The failed count is written only outside trial mode.
                if (icountContacts != 0)
                {
                    Log.WriteLog("Folder: " + strFolder);
                    Log.WriteLog("Total Contacts Count: " + icountContacts.ToString());
                    Log.WriteLog("Converted Contacts Count: " + counterBG.ToString());
                    int iLd = icountContacts - counterBG;
                    if (strProductType != "1")
                    {
                        Log.WriteLog("Failed Contacts Count: " + iLd.ToString());
                    }
                    Log.WriteLog("\n");
                    icountContacts = 0;
                    counterBG = 0;
                }

                if (TotCalendarFilePaths.Count > 0)
                {
                    for (int i = 0; i < TotCalendarFilePaths.Count; ++i)
                    {
                        try
                        {
                            File.AppendAllText(TotCalendarFilePaths[i], "END:VCALENDAR");
                        }
                        catch (Exception ex)
                        {
                            string strErr = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + strErr + " in VC.RFS165");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                BeginInvokeOnMainThread(() =>
                {
                    HideFirstProgressBar();
                });
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.RFS166");
            }
            // The closing totals come from the scan lists. TotFolderCountList already has an
            // element at iFileCount from the Tab 2 scan, even if the export failed early.
            Log.WriteLog("Total Folders Processed :" + iCurFoldersCountInOLM.ToString() + "/" + TotFolderCountList[iFileCount].ToString());
            Log.WriteLog("Total Files Processed :" + count0.ToString() + "/" + iTotalMailCount.ToString());
            Log.WriteLog("Total Contacts Converted : " + count5.ToString() + "/" + iTotContactsInOLM.ToString());
            // If the counters were never inserted, the archive is logged as failed, matching the
            // Failed row the caller creates.
            if (TotEmailCountList.Count < (iFileCount + 1))
            {
                Log.WriteLog("Conversion Status : Failed");
            }
            Log.WriteLog("\n");
        }

        /// <summary>
        /// Creates the product folder if needed and replaces strFileName in it with a single
        /// encrypted header line. Any failure is only logged.
        /// </summary>
        public void CreateConfigFile(string strFileName)
        {
            try
            {
                if (!System.IO.Directory.Exists(CONFIGFILEPATH))
                {
                    System.IO.Directory.CreateDirectory(CONFIGFILEPATH);
                }
                FileStream strFileStreamObj = new FileStream(CONFIGFILEPATH + @"/" + strFileName, FileMode.Create, FileAccess.ReadWrite);
                StreamWriter strStreamWriterObj = new StreamWriter(strFileStreamObj);
                string text = Security.Encrypt(Constants.PRODUCTNAMEDIR + " config File", Constants.SECURITY_KEY);
                strStreamWriterObj.WriteLine(text);
                strStreamWriterObj.Close();
                strFileStreamObj.Close();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in CreateConfigFile func");
            }
            return;
        }

        /// <summary>
        /// Appends one encrypted line to the config file. The file must already exist at
        /// CONFIGFILENAMEWITHPATH, since it is opened in Append mode.
        /// </summary>
        public void AddEntryInToConfigFile(string strData)
        {
            try
            {
                FileStream strFileStreamObj = new FileStream(CONFIGFILENAMEWITHPATH, FileMode.Append, FileAccess.Write);
                StreamWriter strStreamWriterObj = new StreamWriter(strFileStreamObj);
                string text = Security.Encrypt(strData, Constants.SECURITY_KEY);
                strStreamWriterObj.WriteLine(text);
                strStreamWriterObj.Close();
                strFileStreamObj.Close();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in AddEntryInToConfigFile func");
            }
            return;
        }

        /// <summary>
        /// Decrypts each line in turn and returns the text after strDataToRead from the first line
        /// containing it. Returns "1" when the file is missing or reading fails, and an empty
        /// string when no line matches.
        /// </summary>
        public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
        {
            string strResult = "";
            string strPath = CONFIGFILEPATH + @"/" + strFileName;
            if (!File.Exists(strPath))
            {
                return "1";
            }
            try
            {
                StreamReader strStreamReaderObj = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read));
                string strLine;
                while ((strLine = strStreamReaderObj.ReadLine()) != null)
                {
                    string strFileData = Security.Decrypt(strLine, Constants.ENC_DEC_KEY);
                    if (strFileData.Contains(strDataToRead))
                    {
                        // The key is assumed to start the line: "PType:2" with key "PType:" gives
                        // "2".
                        strResult = strFileData.Substring(strDataToRead.Length);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in RConfig");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "ErrorCode008: Error in reading product config file. ",
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();

                strResult = "1";
            }
            return strResult;
        }

        /// <summary>
        /// Returns 3 when the config file is missing (after an alert and showing the activation
        /// button), 1 or 2 from the "PType:" line, 0 when no line has a valid value, and 1 on an
        /// exception.
        /// </summary>
        public int CheckProductType()
        {
            try
            {
                int iProdType = 0;

                string strPath = CONFIGFILENAMEWITHPATH;
                if (!File.Exists(strPath))
                {
                    NSAlert alert4 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "Product config file is missing. You have to re-activate your product.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                    };
                    alert4.RunModal();
                    this.ActLic.Hidden = false;
                    this.ActLic.Enabled = true;
                    return (3);
                }
                else
                {


                    StreamReader strStreamReaderObj = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read));
                    string strLine;
                    while ((strLine = strStreamReaderObj.ReadLine()) != null)
                    {
                        string strFileData = Security.Decrypt(strLine, Constants.SECURITY_KEY);
                        if (strFileData.Contains("PType:"))
                        {
                            // "PType:" is six characters long, so Substring(6) leaves only the
                            // value.
                            string strTest = strFileData.Substring(6);
                            if (strTest == "1")
                            {
                                iProdType = 1;
                                break;
                            }
                            else if (strTest == "2")
                            {
                                iProdType = 2;
                                break;
                            }
                        }
                    }
                    return (iProdType);

                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in CheckProductType func");
                return (1);
            }
        }

        #endregion

        /// <summary>
        /// Before the license dialog opens, a handler re-reads the product type after activation
        /// and updates the title and the activation button. Both dialogs get this controller as
        /// their presenter.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue(segue, sender);
            switch (segue.Identifier)
            {
                case "LicModalSegue":
                    {
                        ActivateLicDlg licDlg = segue.DestinationController as ActivateLicDlg;
                        licDlg.HideActButton += (s, e) =>
                        {
                            ActLic.Hidden = true;
                            strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
                            if (strProductType == "2")
                            {
                                ActLic.Enabled = false;
                                ActLic.Hidden = true;
                                SetWindowTitle(Constants.PRODUCTNAME);
                            }
                            else if (strProductType == "1")
                            {
                                ActLic.Enabled = true;
                                ActLic.Hidden = false;
                                SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                            }
                        };
                        licDlg.Presentor = this;
                        break;
                    }
                case "AbtModalSegue":
                    {
                        AboutUsDlg aboutDlg = segue.DestinationController as AboutUsDlg;
                        aboutDlg.Presentor = this;
                        break;
                    }
            }
        }


        /// <summary>
        /// Outlet properties are connected by the storyboard when the view loads. Every control
        /// used above is reached through one of them.
        /// </summary>
        [Outlet]
        AppKit.NSButton ActLic { get; set; }

        [Outlet]
        AppKit.NSButton BackButton { get; set; }

        [Outlet]
        AppKit.NSButton CheckPST1 { get; set; }

        [Outlet]
        AppKit.NSButton CheckPst2 { get; set; }

        [Outlet]
        AppKit.NSPopUpButton CheckPST3 { get; set; }

        [Outlet]
        AppKit.NSComboBox ComboExportType { get; set; }

        [Outlet]
        AppKit.NSComboBox ComboNameCon { get; set; }

        [Outlet]
        AppKit.NSTextField DestPathField { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator FirstProgressBar { get; set; }

        [Outlet]
        AppKit.NSButton NextButton { get; set; }

        [Outlet]
        AppKit.NSPopUpButtonCell PopupCellExportType { get; set; }

        [Outlet]
        AppKit.NSPopUpButton PopupExportType { get; set; }

        [Outlet]
        AppKit.NSPopUpButton PopupNameCon { get; set; }

        [Outlet]
        AppKit.NSTextField ProdNameLabelText1 { get; set; }

        [Outlet]
        AppKit.NSTextField ProdNameLabelText2 { get; set; }

        [Outlet]
        AppKit.NSButton StopButton { get; set; }

        [Outlet]
        AppKit.NSTabViewItem Tab1 { get; set; }

        [Outlet]
        AppKit.NSButton Tab1AddFiles { get; set; }

        [Outlet]
        AppKit.NSButton Tab1AddFolder { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator Tab1BusyCursor { get; set; }

        [Outlet]
        AppKit.NSButton Tab1Remove { get; set; }

        [Outlet]
        AppKit.NSButton Tab1RemoveAll { get; set; }

        [Outlet]
        AppKit.NSTableView Tab1Table { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab1TableColumn1 { get; set; }

        [Outlet]
        AppKit.NSTabViewItem Tab2 { get; set; }

        [Outlet]
        AppKit.NSOutlineView Tab2OutlineView { get; set; }

        [Outlet]
        AppKit.NSButton Tab2StopButton { get; set; }

        [Outlet]
        AppKit.NSOutlineView Tab2Table { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab2TableColumn1 { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator Tab2WaitCursor { get; set; }

        [Outlet]
        AppKit.NSTextField Tab2WaitMessage { get; set; }

        [Outlet]
        AppKit.NSTextField Tab2WaitMessage2 { get; set; }

        [Outlet]
        AppKit.NSTabViewItem Tab3 { get; set; }

        [Outlet]
        AppKit.NSBox Tab3Box2 { get; set; }

        [Outlet]
        AppKit.NSButton Tab3Box2DestBrowseButton { get; set; }

        [Outlet]
        AppKit.NSTextField Tab3Box2DestEdit { get; set; }

        [Outlet]
        AppKit.NSTextField Tab3Box2DestText { get; set; }

        [Outlet]
        AppKit.NSButton Tab3SingleVCF { get; set; }

        [Outlet]
        AppKit.NSTabViewItem Tab4 { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4FileCount { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4FileCountStatusText { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4FolderCountStatusText { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4ItemCountStatusText { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator Tab4ProgressBar { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4StatusText { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4StatusText2 { get; set; }

        [Outlet]
        AppKit.NSTextField Tab4StatusText3 { get; set; }

        [Outlet]
        AppKit.NSTableView Tab4Table { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab4TableColumn1 { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab4TableColumn2 { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab4TableColumn3 { get; set; }

        [Outlet]
        AppKit.NSTableColumn Tab4TableColumn4 { get; set; }

        [Outlet]
        AppKit.NSTabView TabView { get; set; }


        [Action("AboutUsButtonClick:")]
        void AboutUsButtonClick(NSObject sender)
        {
        }

        /// <summary>
        /// Moves one tab back. Each tab has its own try block that returns after handling, so only
        /// the current tab's branch runs.
        /// </summary>
        [Action("BackButtonClick:")]
        void BackButtonClick(NSObject sender)
        {
            try
            {
                // Going back from Tab 2 empties the tree and clears the scan stop flag, so the
                // next scan starts fresh.
                if (TabView.Selected == Tab2)
                {
                    NSTabViewItem item = TabView.Item(0);
                    TabView.Select(item);
                    BackButton.Enabled = false;
                    BackButton.Hidden = true;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";

                    Tab2StopButton.Enabled = true;
                    Tab2StopFlag = 0;
                    nodeTree.NodeList.Clear();
					Tab2OutlineView.ReloadData ();

                    return;
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.BackButtonClick01 func");

                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert1.RunModal();
                return;
            }

            try
            {
                // Going back from Tab 3 keeps the tree and the selections made on Tab 2.
                if (TabView.Selected == Tab3)
                {
                    NSTabViewItem item = TabView.Item(1);
                    TabView.Select(item);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";
                    return;
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.BackButtonClick02 func");

                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert1.RunModal();

                return;
            }

            try
            {
                // Going back from Tab 4 brings back "Export" and resets the Stop button's title,
                // which OnExportComplete had changed to "Show Report".
                if (TabView.Selected == Tab4)
                {
                    NSTabViewItem item = TabView.Item(2);
                    TabView.Select(item);
                    NextButton.Title = "Export";
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    StopButton.Title = "Stop";
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                }

            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.BackButtonClick03 func");

                NSAlert alert1 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert1.RunModal();
            }

        }

        /// <summary>
        /// Lets the user pick a single destination folder. A RunModal result of 1 means the panel
        /// was confirmed; cancelling changes nothing.
        /// </summary>
        [Action("BrowseButtonClick:")]
        void BrowseButtonClick(NSObject sender)
        {
            try
            {
                NSOpenPanel tDlg = NSOpenPanel.OpenPanel;
                tDlg.CanChooseFiles = false;
                tDlg.AllowsMultipleSelection = false;
                tDlg.CanChooseDirectories = true;
                if (tDlg.RunModal() == 1)
                {
                    // get the selected folder 
                    string strSelectedPath = tDlg.Url.Path;
                    // The field and the backing string are set together. NextButtonClick checks
                    // the field but builds paths from the string.
                    DestPathField.StringValue = strSelectedPath;
                    strDestFilePathTab3 = strSelectedPath;
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in BrowseButtonClick func");

                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "Error003: Error occured during destination folder selection. " + strErr + " Desktop has been set as a destination folder.",
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();

                // After an error, both go back to the Desktop, the same default initFunc uses.
                DestPathField.StringValue = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strDestFilePathTab3 = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }
        }

        /// <summary>
        /// Opens Constants.BUYURL through the shell.
        /// </summary>
        [Action("BuyButtonClick:")]
        void BuyButtonClick(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Constants.BUYURL) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.BuyBottonClick func");
            }
        }

        /// <summary>
        /// Opens Constants.HELPURL through the shell.
        /// </summary>
        [Action("HelpButtonClick:")]
        void HelpButtonClick(NSObject sender)
        {

            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Constants.HELPURL) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.HelpButtonClick func");
            }
        }

        /// <summary>
        /// Moves forward one tab. Each tab's branch returns after handling, so a click never runs
        /// the next tab's branch right after switching to it.
        /// </summary>
        [Action("NextButtonClick:")]
        void NextButtonClick(NSObject sender)
        {
            try
            {
                if (TabView.Selected == Tab1)
                {
                    // Tab 1 needs at least one file or folder before scanning.
                    if (Tab1DataSourceObj.Tab1TableList.Count == 0)
                    {
                        NSAlert alert = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            MessageText = "You have not selected any files or folders.",
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                        };
                        alert.RunModal();
                        return;
                    }
                    else
                    {

                        // Next is disabled until the scan worker re-enables it, so a second scan
                        // cannot start while one is running.
                        NextButton.Enabled = false;
                        Tab2WaitCursor.Hidden = false;
                        Tab2ShowBusyCursor();


                        NSTabViewItem item = TabView.Item(1);
                        TabView.Select(item);
                        BackButton.Enabled = true;
                        BackButton.Hidden = false;
                        StopButton.Enabled = true;
                        StopButton.Hidden = true;
                        NextButton.Enabled = false;
                        NextButton.Hidden = false;
                        NextButton.Title = "Next";
                        Tab2WaitMessage2.StringValue = "OLM Files scanning is in progress";
                        Tab2WaitMessage.StringValue = " ";

                        // The scan runs on a BackgroundWorker so the UI stays responsive. The
                        // worker reports back only through BeginInvokeOnMainThread.
                        BackgroundWorker bkgndWorker1 = new BackgroundWorker();
                        bkgndWorker1.DoWork += bkThreadTab1Next_DoWork;
                        bkgndWorker1.RunWorkerAsync();
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                Tab2StopBusyCursor();
                NextButton.Enabled = true;
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.NextButtonClick01 func");

                NSAlert alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab2)
                {
                    // inputListFin is cleared because GetSelectedItems only appends.
                    inputListFin.Clear();
                    GetSelectedItems(nodeTree);
                    if (inputListFin.Count > 0)
                    {
                        NSTabViewItem item = TabView.Item(2);
                        TabView.Select(item);
                        BackButton.Enabled = true;
                        BackButton.Hidden = false;
                        StopButton.Hidden = true;
                        NextButton.Enabled = true;
                        NextButton.Hidden = false;
                        NextButton.Title = "Export";
                        return;
                    }
                    else
                    {
                        NSAlert alert4 = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "You have not selected any files or folders.",
                        };
                        alert4.RunModal();
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.NextButtonClick02 func");

                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert4.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab3)
                {
                    // The Tab 4 table is emptied before the new run starts.
                    Tab4DataSourceObj.Tab4TableList.Clear();
                    this.Tab4Table.DataSource = Tab4DataSourceObj;
                    this.Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
                    this.Tab4Table.ReloadData();

                    if (DestPathField.StringValue.Length == 0)
                    {
                        NSAlert alert4 = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "You have not selected destination path.",

                        };
                        alert4.RunModal();
                        return;
                    }

                    // The export tab is shown with Back and Next blocked and Stop enabled until
                    // OnExportComplete restores them.
                    NSTabViewItem item = TabView.Item(3);
                    TabView.Select(item);

                    FirstProgressBar.Hidden = false;
                    FirstProgressBar.StartAnimation(this);
                    BackButton.Enabled = false;
                    BackButton.Hidden = false;
                    StopButton.Hidden = false;
                    StopButton.Enabled = true;
                    NextButton.Enabled = false;
                    NextButton.Hidden = true;


                    iFileCount = 0;
                    Tab4ProgressBar.DoubleValue = 0;
                    Tab4FileCount.DoubleValue = 0;
                    Tab4StatusText.StringValue = "";
                    Progress = 0;
                    IntermediateProgress = 0;


                    // The popup is read here, on the main thread, because the worker only reads
                    // iExportType.
                    GetSelectedExportType();

                    StopFlag = false;
                    // create a folder in destination folder location
                    DateTime dt = DateTime.Now;
                    String[] dt1 = dt.GetDateTimeFormats();
                    // Index 15 of the format list, filled from the current time, names the run
                    // folder. If it cannot be created, the chosen folder itself is used.
                    string foldertocreate = dt1[15];
                    strDestFilePath = strDestFilePathTab3 + '/' + foldertocreate;
                    try
                    {
                        Directory.CreateDirectory(strDestFilePath);
                    }
                    catch (Exception ex)
                    {
                        string strErr = string.Format("{0} exception caught", ex);
                        Log.WriteErrorLog(" " + strErr + " in VC.NextButtonClick03 func");

                        strDestFilePath = strDestFilePathTab3;
                    }

                    strDestFilePathForDisplay = strDestFilePath;

                    iTotContactsInOLM = 0;

                    HideXButton();


                    // The checkbox is read now because the worker must not touch AppKit controls.
                    if (Tab3SingleVCF.State == NSCellStateValue.On)
                    {
                        singleVCFFlag = true;
                    }
                    else
                    {
                        singleVCFFlag = false;
                    }

                    // Starts the export worker, which reads the fields set above.
                    BackgroundWorker bkgndWorker1 = new BackgroundWorker();
                    bkgndWorker1.DoWork += bkThreadTab4Next_DoWork;
                    bkgndWorker1.RunWorkerAsync();
                } 
            }
            catch (Exception ex)
            {
                HideFirstProgressBar();
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.NextButtonClick04 func");

                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,

                };
                alert4.RunModal();
            }
        }


        /// <summary>
        /// The single-file checkbox only applies to vCard output, so other types disable it.
        /// </summary>
        [Action("PopupExportTypeClick:")]
        void PopupExportTypeClick(NSObject sender)
        {
            try
            {
                if (PopupExportType.SelectedItem.Title == "vCard Format")
                {
                    Tab3SingleVCF.Enabled = true;
                }
                else
                {
                    Tab3SingleVCF.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in PopupExportTypeClick func");
            }
        }

        /// <summary>
        /// The button's title selects its action: "Stop" asks for confirmation and then sets
        /// StopFlag, which the worker polls; "Show Report" opens SavingLog.txt.
        /// </summary>
        [Action("StopButtonClick:")]
        void StopButtonClick(NSObject sender)
        {
            try
            {
                if (StopButton.Title == "Stop")
                {
                    NSAlert alert1 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Are you sure, you want to stop ?",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),

                        MessageText = "Aborted",
                    };
                    alert1.AddButton("Ok");
                    alert1.AddButton("Cancel");
                    nint returnValue = alert1.RunModal();
                    if (returnValue == 1000)
                    {
                        StopFlag = true;
                    }
                }
                else if (StopButton.Title == "Show Report")
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/TalsaTix/OLMToVcardConverter/SavingLog.txt") { UseShellExecute = true });
                }

            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.T4StopButtonClick func");
            }
        }

        /// <summary>
        /// Opens Constants.SUPPORTURL through the shell.
        /// </summary>
        [Action("SuportBottonClick:")]
        void SuportBottonClick(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Constants.SUPPORTURL) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.SuportBottonClick func");
            }
        }

        /// <summary>
        /// Adds the chosen files to inputList and the Tab 1 table at the same index, skipping exact
        /// duplicates.
        /// </summary>
        [Action("Tab1AddFilesClick:")]
        void Tab1AddFilesClick(NSObject sender)
        {
            try
            {
                NSOpenPanel open = NSOpenPanel.OpenPanel;
                open.CanChooseFiles = true;
                open.AllowsMultipleSelection = true;
                open.CanChooseDirectories = false;
                if (open.RunModal() == 1)
                {
                    var urls = open.Urls;
                    foreach (NSUrl url in urls)
                    {
                        var path = url.Path;

                        if (!FindFileInInputList(path))
                        {
                            inputList.Add(path);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(path));
                        }
                    }
                    this.Tab1Table.DataSource = Tab1DataSourceObj;
                    this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    this.Tab1Table.ReloadData();
                }

            }
            catch (System.NullReferenceException ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFilesClick01 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert4.RunModal();
            }
            catch (System.ArgumentNullException ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFilesClick02 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert4.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFilesClick03 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strErr,
                };
                alert4.RunModal();
            }
        }

        /// <summary>
        /// Adds chosen folders, storing "/data/Mail_D" in inputList while the table shows
        /// "/data/Mail". The duplicate check uses the suffixed form.
        /// </summary>
        [Action("Tab1AddFolderClick:")]
        void Tab1AddFolderClick(NSObject sender)
        {
            try
            {
                NSOpenPanel open = NSOpenPanel.OpenPanel;
                open.CanChooseFiles = false;
                open.AllowsMultipleSelection = true;
                open.CanChooseDirectories = true;
                if (open.RunModal() == 1)
                {
                    var urls = open.Urls;
                    foreach (NSUrl url in urls)
                    {
                        var path = url.Path;
                        string path1 = path;
                        path = path + "_D";
                        if (!FindFileInInputList(path))
                        {
                            inputList.Add(path);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(path1));
                        }
                    }
                    this.Tab1Table.DataSource = Tab1DataSourceObj;
                    this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    this.Tab1Table.ReloadData();
                }
            }
            catch (System.NullReferenceException ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFolderClick01 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strErr,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();
            }
            catch (System.ArgumentNullException ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFolderClick02 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strErr,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1AddFolderClick03 func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strErr,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();
            }
        }

        /// <summary>
        /// Empties both the table list and inputList, keeping them aligned.
        /// </summary>
        [Action("Tab1RemoveAllClick:")]
        void Tab1RemoveAllClick(NSObject sender)
        {
            try
            {
                Tab1DataSourceObj.Tab1TableList.Clear();
                this.Tab1Table.DataSource = Tab1DataSourceObj;
                this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                this.Tab1Table.ReloadData();

                inputList.Clear();

            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1RemoveAllClick func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strErr,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();
            }
        }

        /// <summary>
        /// NSIndexSet yields the selected rows in ascending order, and each removal shifts the
        /// later rows up by one. Subtracting the removals so far keeps the indexes right: rows {1,
        /// 3} remove index 1, then index 2.
        /// </summary>
        [Action("Tab1RemoveClick:")]
        void Tab1RemoveClick(NSObject sender)
        {
            try
            {
                NSIndexSet rowSet = this.Tab1Table.SelectedRows;
                if (rowSet.Count == 0)
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "You have not selected any files or folders.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                    };
                    alert.RunModal();
                    return;
                }
                int iTot = 0;
                foreach (int iIndex in rowSet)
                {
                    inputList.RemoveAt(iIndex - iTot);
                    Tab1DataSourceObj.Tab1TableList.RemoveAt(iIndex - iTot);
                    iTot++;
                }
                this.Tab1Table.DataSource = Tab1DataSourceObj;
                this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                this.Tab1Table.ReloadData();
            }
            catch (Exception ex)
            {
                string strErr = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strErr + " in VC.Tab1RemoveClick func");
                NSAlert alert4 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strErr,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                alert4.RunModal();
            }
        }


        /// <summary>
        /// After confirmation, sets the flag that FillDataforTab2 and OlmFolderExtraction check
        /// between items. The scan then ends with return code 3.
        /// </summary>
        [Action("Tab2StopButtonClick:")]
        void Tab2StopButtonClick(NSObject sender)
        {
            NSAlert alert1 = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                InformativeText = "Are you sure, you want to stop ?",
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = "Aborted",
            };
            alert1.AddButton("Ok");
            alert1.AddButton("Cancel");
            if (alert1.RunModal() == 1000)
            {
                Tab2StopFlag = 1;
            }
        }

        /// <summary>
        /// Disposes each outlet that is set and clears the reference.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ActLic != null)
            {
                ActLic.Dispose();
                ActLic = null;
            }
            if (BackButton != null)
            {
                BackButton.Dispose();
                BackButton = null;
            }
            if (CheckPST1 != null)
            {
                CheckPST1.Dispose();
                CheckPST1 = null;
            }
            if (CheckPst2 != null)
            {
                CheckPst2.Dispose();
                CheckPst2 = null;
            }
            if (CheckPST3 != null)
            {
                CheckPST3.Dispose();
                CheckPST3 = null;
            }
            if (ComboExportType != null)
            {
                ComboExportType.Dispose();
                ComboExportType = null;
            }
            if (ComboNameCon != null)
            {
                ComboNameCon.Dispose();
                ComboNameCon = null;
            }
            if (DestPathField != null)
            {
                DestPathField.Dispose();
                DestPathField = null;
            }
            if (FirstProgressBar != null)
            {
                FirstProgressBar.Dispose();
                FirstProgressBar = null;
            }
            if (NextButton != null)
            {
                NextButton.Dispose();
                NextButton = null;
            }
            if (PopupCellExportType != null)
            {
                PopupCellExportType.Dispose();
                PopupCellExportType = null;
            }
            if (PopupExportType != null)
            {
                PopupExportType.Dispose();
                PopupExportType = null;
            }
            if (PopupNameCon != null)
            {
                PopupNameCon.Dispose();
                PopupNameCon = null;
            }
            if (ProdNameLabelText1 != null)
            {
                ProdNameLabelText1.Dispose();
                ProdNameLabelText1 = null;
            }
            if (ProdNameLabelText2 != null)
            {
                ProdNameLabelText2.Dispose();
                ProdNameLabelText2 = null;
            }
            if (StopButton != null)
            {
                StopButton.Dispose();
                StopButton = null;
            }
            if (Tab1 != null)
            {
                Tab1.Dispose();
                Tab1 = null;
            }
            if (Tab1AddFiles != null)
            {
                Tab1AddFiles.Dispose();
                Tab1AddFiles = null;
            }
            if (Tab1AddFolder != null)
            {
                Tab1AddFolder.Dispose();
                Tab1AddFolder = null;
            }
            if (Tab1BusyCursor != null)
            {
                Tab1BusyCursor.Dispose();
                Tab1BusyCursor = null;
            }
            if (Tab1Remove != null)
            {
                Tab1Remove.Dispose();
                Tab1Remove = null;
            }
            if (Tab1RemoveAll != null)
            {
                Tab1RemoveAll.Dispose();
                Tab1RemoveAll = null;
            }
            if (this.Tab1Table != null)
            {
                this.Tab1Table.Dispose();
                this.Tab1Table = null;
            }
            if (Tab1TableColumn1 != null)
            {
                Tab1TableColumn1.Dispose();
                Tab1TableColumn1 = null;
            }
            if (Tab2 != null)
            {
                Tab2.Dispose();
                Tab2 = null;
            }
            if (Tab2OutlineView != null)
            {
                Tab2OutlineView.Dispose();
                Tab2OutlineView = null;
            }
            if (Tab2StopButton != null)
            {
                Tab2StopButton.Dispose();
                Tab2StopButton = null;
            }
            if (Tab2Table != null)
            {
                Tab2Table.Dispose();
                Tab2Table = null;
            }
            if (Tab2TableColumn1 != null)
            {
                Tab2TableColumn1.Dispose();
                Tab2TableColumn1 = null;
            }
            if (Tab2WaitCursor != null)
            {
                Tab2WaitCursor.Dispose();
                Tab2WaitCursor = null;
            }
            if (Tab2WaitMessage != null)
            {
                Tab2WaitMessage.Dispose();
                Tab2WaitMessage = null;
            }
            if (Tab2WaitMessage2 != null)
            {
                Tab2WaitMessage2.Dispose();
                Tab2WaitMessage2 = null;
            }
            if (Tab3 != null)
            {
                Tab3.Dispose();
                Tab3 = null;
            }
            if (Tab3SingleVCF != null)
            {
                Tab3SingleVCF.Dispose();
                Tab3SingleVCF = null;
            }
            if (Tab4 != null)
            {
                Tab4.Dispose();
                Tab4 = null;
            }
            if (Tab4FileCount != null)
            {
                Tab4FileCount.Dispose();
                Tab4FileCount = null;
            }
            if (Tab4FileCountStatusText != null)
            {
                Tab4FileCountStatusText.Dispose();
                Tab4FileCountStatusText = null;
            }
            if (Tab4FolderCountStatusText != null)
            {
                Tab4FolderCountStatusText.Dispose();
                Tab4FolderCountStatusText = null;
            }
            if (Tab4ItemCountStatusText != null)
            {
                Tab4ItemCountStatusText.Dispose();
                Tab4ItemCountStatusText = null;
            }
            if (Tab4ProgressBar != null)
            {
                Tab4ProgressBar.Dispose();
                Tab4ProgressBar = null;
            }
            if (Tab4StatusText != null)
            {
                Tab4StatusText.Dispose();
                Tab4StatusText = null;
            }
            if (Tab4StatusText2 != null)
            {
                Tab4StatusText2.Dispose();
                Tab4StatusText2 = null;
            }
            if (Tab4StatusText3 != null)
            {
                Tab4StatusText3.Dispose();
                Tab4StatusText3 = null;
            }
            if (this.Tab4Table != null)
            {
                this.Tab4Table.Dispose();
                this.Tab4Table = null;
            }
            if (Tab4TableColumn1 != null)
            {
                Tab4TableColumn1.Dispose();
                Tab4TableColumn1 = null;
            }
            if (Tab4TableColumn2 != null)
            {
                Tab4TableColumn2.Dispose();
                Tab4TableColumn2 = null;
            }
            if (Tab4TableColumn3 != null)
            {
                Tab4TableColumn3.Dispose();
                Tab4TableColumn3 = null;
            }
            if (Tab4TableColumn4 != null)
            {
                Tab4TableColumn4.Dispose();
                Tab4TableColumn4 = null;
            }
            if (TabView != null)
            {
                TabView.Dispose();
                TabView = null;
            }
            if (Tab3Box2 != null)
            {
                Tab3Box2.Dispose();
                Tab3Box2 = null;
            }
            if (Tab3Box2DestText != null)
            {
                Tab3Box2DestText.Dispose();
                Tab3Box2DestText = null;
            }
            if (Tab3Box2DestEdit != null)
            {
                Tab3Box2DestEdit.Dispose();
                Tab3Box2DestEdit = null;
            }
            if (Tab3Box2DestBrowseButton != null)
            {
                Tab3Box2DestBrowseButton.Dispose();
                Tab3Box2DestBrowseButton = null;
            }
        }
    }
}
