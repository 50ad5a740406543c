// Stand-in for Xamarin.Mac's AppKit: only the types and members that src/ calls, with
// Xamarin.Mac's names and shapes. Controls keep their state; nothing is drawn. Dialogs
// print what they show and take the answers queued by the typed command "answer".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Foundation;

namespace AppKit
{
    public enum NSWindowButton
    {
        CloseButton,
    }

    public enum NSCellStateValue
    {
        Off = 0,
        On = 1,
    }

    public enum NSAlertStyle
    {
        Warning = 0,
        Informational = 1,
        Critical = 2,
    }

    public enum NSImageName
    {
        Caution,
        InfoTemplate,
    }

    public enum NSButtonType
    {
        Switch = 3,
    }

    public class NSImage : NSObject
    {
        /// <summary>
        /// Any name gives a new, empty image in this stub, unlike AppKit, which returns the named
        /// system image.
        /// </summary>
        public static NSImage ImageNamed(NSImageName name) => new NSImage();
    }

    public class NSView : NSObject
    {
        internal readonly List<NSView> Children = new List<NSView>();

        public bool Hidden { get; set; }

        public NSWindow Window { get; internal set; }
    }

    public class NSControl : NSView
    {
        internal string Action;
        internal NSObject Target;

        public bool Enabled { get; set; } = true;

        public string StringValue { get; set; } = "";

        public double DoubleValue
        {
            get => double.Parse(StringValue, CultureInfo.InvariantCulture);
            set => StringValue = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class NSTextField : NSControl
    {
    }

    public class NSComboBox : NSTextField
    {
    }

    public class NSButton : NSControl
    {
        internal bool IsCheckbox;

        public string Title { get; set; } = "";

        public NSCellStateValue State { get; set; }

        public event EventHandler Activated;

        public void SetButtonType(NSButtonType type)
        {
            IsCheckbox = type == NSButtonType.Switch;
        }

        // A click: a checkbox flips first, then the segue or the action runs.
        internal void Press()
        {
            if (IsCheckbox)
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            NSApplication.SendAction(this);
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSMenuItem : NSObject
    {
        public string Title { get; set; }
    }

    public class NSPopUpButton : NSButton
    {
        internal readonly List<NSMenuItem> Items = new List<NSMenuItem>();
        internal int Index = -1;

        public NSMenuItem SelectedItem => Index >= 0 && Index < Items.Count ? Items[Index] : null;

        public void RemoveAllItems()
        {
            Items.Clear();
            Index = -1;
        }

        public void AddItem(string title)
        {
            Items.Add(new NSMenuItem { Title = title });
            if (Index < 0)
            {
                Index = 0;
            }
        }

        public void SelectItem(nint index)
        {
            Index = (int)index;
        }
    }

    public class NSPopUpButtonCell : NSObject
    {
    }

    public class NSProgressIndicator : NSView
    {
        internal bool Animating;

        public double DoubleValue { get; set; }

        public void StartAnimation(NSObject sender)
        {
            Animating = true;
        }

        public void StopAnimation(NSObject sender)
        {
            Animating = false;
        }
    }

    public class NSBox : NSView
    {
    }

    public class NSTabViewItem : NSObject
    {
        internal string Label;
        internal NSView View;
    }

    public class NSTabView : NSView
    {
        internal readonly List<NSTabViewItem> Items = new List<NSTabViewItem>();

        public NSTabViewItem Selected { get; private set; }

        public NSTabViewItem Item(nint index) => Items[(int)index];

        public void Select(NSTabViewItem item)
        {
            Selected = item;
        }
    }

    public class NSTableColumn : NSObject
    {
        public string Identifier { get; set; }
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView) => 0;
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
    }

    public class NSOutlineViewDataSource : NSObject
    {
        public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item) => 0;

        public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item) => null;

        public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item) => false;
    }

    public class NSOutlineViewDelegate : NSObject
    {
        public virtual NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
    }

    public class NSTableView : NSControl
    {
        internal readonly List<NSTableColumn> Columns = new List<NSTableColumn>();
        internal SortedSet<nuint> Selection = new SortedSet<nuint>();

        public NSTableViewDataSource DataSource { get; set; }

        public NSTableViewDelegate Delegate { get; set; }

        public NSIndexSet SelectedRows => new NSIndexSet(Selection);

        public void ReloadData()
        {
            int count = Rows().Count;
            Selection.RemoveWhere(row => row >= (nuint)count);
        }

        /// <summary>
        /// Does nothing in this stub, unlike AppKit, which scrolls the enclosing view to bring the
        /// row into sight.
        /// </summary>
        public void ScrollRowToVisible(nint row)
        {
        }

        // Each row's level and the delegate's view for each column, as the table would show them.
        internal virtual List<(int Level, NSView[] Cells)> Rows()
        {
            var rows = new List<(int, NSView[])>();
            nint count = DataSource == null ? 0 : DataSource.GetRowCount(this);
            for (nint row = 0; row < count; row++)
            {
                rows.Add((0, Columns.Select(column => Delegate?.GetViewForItem(this, column, row)).ToArray()));
            }
            return rows;
        }
    }

    public class NSOutlineView : NSTableView
    {
        public new NSOutlineViewDataSource DataSource { get; set; }

        public new NSOutlineViewDelegate Delegate { get; set; }

        // The stand-in shows every level, so expanding changes nothing.
        public void ExpandItem(NSObject item, bool expandChildren)
        {
        }

        internal override List<(int Level, NSView[] Cells)> Rows()
        {
            var rows = new List<(int, NSView[])>();
            AddRows(rows, null, 0);
            return rows;
        }

        void AddRows(List<(int, NSView[])> rows, NSObject item, int level)
        {
            nint count = DataSource == null ? 0 : DataSource.GetChildrenCount(this, item);
            for (nint index = 0; index < count; index++)
            {
                NSObject child = DataSource.GetChild(this, index, item);
                rows.Add((level, Columns.Select(column => Delegate?.GetView(this, column, child)).ToArray()));
                if (DataSource.ItemExpandable(this, child))
                {
                    AddRows(rows, child, level + 1);
                }
            }
        }
    }

    public class NSWindow : NSObject
    {
        readonly NSButton closeButton = new NSButton();

        public string Title { get; set; } = "";

        /// <summary>
        /// In this stub the same button comes back for any kind asked, unlike AppKit, which returns
        /// the window's button of that kind.
        /// </summary>
        public NSButton StandardWindowButton(NSWindowButton button) => closeButton;
    }

    public class NSViewController : NSObject
    {
        public NSViewController(IntPtr handle) : base(handle)
        {
        }

        public NSView View { get; internal set; }

        public virtual NSObject RepresentedObject { get; set; }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        public virtual void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
        }
    }

    public class NSStoryboardSegue : NSObject
    {
        internal NSStoryboardSegue(string identifier, NSObject destination)
        {
            Identifier = identifier;
            DestinationController = destination;
        }

        public string Identifier { get; }

        public NSObject DestinationController { get; }
    }

    public class NSAlert : NSObject
    {
        readonly List<string> buttons = new List<string>();

        public NSAlertStyle AlertStyle { get; set; }

        public NSImage Icon { get; set; }

        public string MessageText { get; set; } = "";

        public string InformativeText { get; set; } = "";

        public NSButton AddButton(string title)
        {
            buttons.Add(title);
            return new NSButton { Title = title };
        }

        // Answers 1000 + the index of the button named by the queued answer; else the first button.
        public nint RunModal()
        {
            if (buttons.Count == 0)
            {
                buttons.Add("OK");
            }
            int index = Math.Max(0, buttons.IndexOf(NSApplication.NextAnswer() ?? buttons[0]));
            Console.WriteLine("alert " + AlertStyle + ": \"" + MessageText + "\" \"" + InformativeText + "\" -> " + buttons[index]);
            return 1000 + index;
        }
    }

    public class NSOpenPanel : NSObject
    {
        public static NSOpenPanel OpenPanel => new NSOpenPanel();

        public bool CanChooseFiles { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public bool CanChooseDirectories { get; set; }

        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        public NSUrl Url => Urls.FirstOrDefault();

        // Answers 1 with the queued paths (separated by '|'), or 0 (cancelled) when none is queued.
        public nint RunModal()
        {
            string answer = NSApplication.NextAnswer();
            Console.WriteLine("open panel -> " + (answer ?? "cancelled"));
            if (answer == null)
            {
                return 0;
            }
            Urls = answer.Split('|').Select(path => new NSUrl(path)).ToArray();
            return 1;
        }
    }
}
