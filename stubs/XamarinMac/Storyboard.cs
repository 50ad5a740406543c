// Stand-in for the storyboard loading of Xamarin.Mac's AppKit: reads Xcode's storyboard XML,
// makes the views, the controllers (by their [Register] name) and their outlets, actions and
// segues, and prints a controller's shown controls as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    class Storyboard
    {
        readonly XElement document;
        readonly Dictionary<string, XElement> elements;
        readonly Dictionary<NSObject, List<string>> names = new Dictionary<NSObject, List<string>>();
        readonly Dictionary<NSControl, (XElement Segue, NSViewController Source)> segues = new Dictionary<NSControl, (XElement, NSViewController)>();

        internal Storyboard(string path)
        {
            document = XDocument.Load(path).Root;
            elements = document.Descendants().Where(e => e.Attribute("id") != null).ToDictionary(e => (string)e.Attribute("id"));
        }

        // The initial window controller's content controller, through AppKit's lifecycle.
        internal NSViewController Start()
        {
            XElement windowController = elements[(string)document.Attribute("initialViewController")];
            XElement content = windowController.Descendants("segue").First(s => (string)s.Attribute("kind") == "relationship");
            NSViewController controller = Make(elements[(string)content.Attribute("destination")]);
            controller.View.Window = new NSWindow { Title = (string)windowController.Element("window").Attribute("title") };
            controller.ViewWillAppear();
            return controller;
        }

        NSViewController Make(XElement scene)
        {
            Type type = Assembly.GetEntryAssembly().GetTypes()
                .First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == (string)scene.Attribute("customClass"));
            var controller = (NSViewController)Activator.CreateInstance(type, IntPtr.Zero);
            // Here AwakeFromNib runs before the view, its outlets and its actions exist, unlike
            // AppKit, which sends it only after the loaded objects are connected.
            controller.AwakeFromNib();
            var objects = new Dictionary<string, NSObject> { [(string)scene.Attribute("id")] = controller };
            controller.View = (NSView)Build(scene.Element("view"), null, objects);
            foreach (XElement connection in scene.Descendants("connections").Elements())
            {
                NSObject source = objects[(string)connection.Parent.Parent.Attribute("id")];
                switch (connection.Name.LocalName)
                {
                    case "outlet":
                        string name = (string)connection.Attribute("property");
                        NSObject view = objects[(string)connection.Attribute("destination")];
                        type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(controller, view);
                        if (!names.ContainsKey(view))
                        {
                            names[view] = new List<string>();
                        }
                        names[view].Add(name);
                        break;
                    case "action":
                        ((NSControl)source).Action = (string)connection.Attribute("selector");
                        ((NSControl)source).Target = objects[(string)connection.Attribute("target")];
                        break;
                    case "segue":
                        segues[(NSControl)source] = (connection, controller);
                        break;
                }
            }
            controller.ViewDidLoad();
            return controller;
        }

        static NSObject Build(XElement element, NSObject owner, Dictionary<string, NSObject> objects)
        {
            XElement cell = element.Elements().FirstOrDefault(c => (string)c.Attribute("key") == "cell");
            string title = (string)cell?.Attribute("title") ?? "";
            NSObject made = element.Name.LocalName switch
            {
                "view" or "scrollView" or "clipView" => new NSView(),
                "box" => new NSBox(),
                "button" => new NSButton
                {
                    Title = title,
                    IsCheckbox = (string)cell?.Attribute("type") == "check",
                    State = (string)cell?.Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off,
                },
                "textField" => new NSTextField { StringValue = title },
                "comboBox" => new NSComboBox { StringValue = title },
                "popUpButton" => new NSPopUpButton(),
                "progressIndicator" => new NSProgressIndicator(),
                "tabView" => new NSTabView(),
                "tabViewItem" => new NSTabViewItem { Label = (string)element.Attribute("label") },
                "tableView" => new NSTableView(),
                "outlineView" => new NSOutlineView(),
                "tableColumn" => new NSTableColumn { Identifier = (string)element.Attribute("identifier") },
                _ => null,
            };
            if (made != null)
            {
                objects[(string)element.Attribute("id") ?? Guid.NewGuid().ToString()] = made;
                if (owner is NSTabViewItem item)
                {
                    item.View = (NSView)made;
                }
                else if (owner is NSTabView tabs && made is NSTabViewItem tab)
                {
                    tabs.Items.Add(tab);
                    if (tabs.Selected == null)
                    {
                        tabs.Select(tab);
                    }
                }
                else if (owner is NSTableView table && made is NSTableColumn column)
                {
                    table.Columns.Add(column);
                }
                else if (owner is NSView parent && made is NSView child)
                {
                    parent.Children.Add(child);
                }
                owner = made;
            }
            foreach (XElement child in element.Elements())
            {
                Build(child, owner, objects);
            }
            return made;
        }

        // Makes the destination controller, runs PrepareForSegue on the source and shows the dialog.
        internal bool PerformSegue(NSControl sender)
        {
            if (!segues.TryGetValue(sender, out var segue))
            {
                return false;
            }
            NSViewController destination = Make(elements[(string)segue.Segue.Attribute("destination")]);
            // Here the destination's view is already built and ViewDidLoad has already run when
            // PrepareForSegue is called, whereas AppKit usually loads the destination's view after
            // it.
            segue.Source.PrepareForSegue(new NSStoryboardSegue((string)segue.Segue.Attribute("identifier"), destination), sender);
            // The dialog is only printed: its controller never gets ViewWillAppear, unlike AppKit,
            // which sends it as the dialog appears, and nothing stays open for later commands.
            Print(destination, "dialog " + destination.GetType().Name, false);
            return true;
        }

        internal bool HasName(NSObject view, string name) => names.TryGetValue(view, out var list) && list.Contains(name);

        // The views a click can reach: not hidden, and of a tab view only the selected tab.
        internal IEnumerable<NSView> Shown(NSView view)
        {
            if (view == null || view.Hidden)
            {
                yield break;
            }
            yield return view;
            IEnumerable<NSView> children = view is NSTabView tabs ? new[] { tabs.Selected?.View } : view.Children;
            foreach (NSView child in children)
            {
                foreach (NSView shown in Shown(child))
                {
                    yield return shown;
                }
            }
        }

        // The heading, then each control not hidden with its state; every tab's controls under it.
        internal void Print(NSViewController controller, string heading, bool window)
        {
            var text = new StringBuilder(heading + "\n");
            Append(text, controller.View, "");
            Console.Write(text + (window ? "end window\n" : ""));
        }

        void Append(StringBuilder text, NSView view, string indent)
        {
            if (view == null || view.Hidden)
            {
                return;
            }
            string name = names.TryGetValue(view, out var list) ? list[0] : (view as NSButton)?.Title;
            string state = view switch
            {
                NSTabView tabs => "tab " + names[tabs.Selected][0] + " \"" + tabs.Selected.Label + "\"",
                NSTableView table => "table" + (table.Selection.Count > 0 ? ", selected " + string.Join(" ", table.Selection) : ""),
                NSPopUpButton popup => "pop-up \"" + popup.SelectedItem?.Title + "\" of " + string.Join(", ", popup.Items.Select(i => "\"" + i.Title + "\"")),
                NSProgressIndicator bar => "progress " + bar.DoubleValue.ToString(CultureInfo.InvariantCulture) + (bar.Animating ? " animating" : ""),
                _ => Cell(view),
            };
            if (name != null && state != null)
            {
                text.Append(indent + name + ": " + state + ((view as NSControl)?.Enabled == false ? " (disabled)" : "") + "\n");
            }
            if (view is NSTableView shownTable)
            {
                var rows = shownTable.Rows();
                for (int row = 0; row < rows.Count; row++)
                {
                    text.Append(indent + "  row " + row + ": " + new string(' ', 2 * rows[row].Level) + string.Join(" | ", rows[row].Cells.Select(Cell)) + "\n");
                }
            }
            else if (view is NSTabView tabView)
            {
                foreach (NSTabViewItem item in tabView.Items)
                {
                    text.Append(indent + "  " + names[item][0] + " \"" + item.Label + "\"" + (item == tabView.Selected ? " (selected)" : "") + ":\n");
                    Append(text, item.View, indent + "    ");
                }
            }
            else
            {
                foreach (NSView child in view.Children)
                {
                    Append(text, child, indent);
                }
            }
        }

        static string Cell(NSView view) => view switch
        {
            NSButton { IsCheckbox: true } check => (check.State == NSCellStateValue.On ? "[x] \"" : "[ ] \"") + check.Title + "\"",
            NSButton button => "button \"" + button.Title + "\"",
            NSControl control => "\"" + control.StringValue + "\"",
            _ => null,
        };
    }
}
