// Stand-in for Xamarin.Mac's NSApplication: Main loads Main.storyboard from beside the program,
// shows its window and then takes typed commands from standard input, one a line, instead of
// clicks, printing the window after each (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        static readonly object uiLock = new object();
        static readonly Queue<string> answers = new Queue<string>();
        static volatile bool commandWaiting;
        static Storyboard storyboard;
        static NSViewController window;

        public static void Init()
        {
        }

        public static void Main(string[] args)
        {
            storyboard = new Storyboard(Path.Combine(AppContext.BaseDirectory, "Main.storyboard"));
            RunOnUi(() => window = storyboard.Start());
            RunOnUi(PrintWindow);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string command = line.Trim();
                commandWaiting = true;
                lock (uiLock)
                {
                    commandWaiting = false;
                    RunOnUi(() => Run(command));
                }
            }
        }

        // Every command and every update from a background worker runs under the one UI lock;
        // a worker's update lets a waiting command go first, as a Mac's main thread takes events between them.
        internal static void RunOnUi(Action action)
        {
            while (commandWaiting)
            {
                Thread.Sleep(1);
            }
            lock (uiLock)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.GetBaseException().Message);
                }
            }
        }

        internal static string NextAnswer()
        {
            lock (uiLock)
            {
                return answers.Count > 0 ? answers.Dequeue() : null;
            }
        }

        // A control's segue, else its action: the [Action] method with its selector, on its target.
        internal static void SendAction(NSControl control)
        {
            if (storyboard.PerformSegue(control) || control.Action == null)
            {
                return;
            }
            MethodInfo method = control.Target.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttribute<ActionAttribute>()?.Selector == control.Action);
            method.Invoke(control.Target, new object[] { control });
        }

        static void Run(string command)
        {
            string[] words = command.Split(' ', 3);
            switch (words[0])
            {
                case "show":
                    break;
                case "click":
                    Click(command.Substring(words[0].Length).Trim());
                    break;
                case "type":
                    if (Find(words[1]) is NSControl field)
                    {
                        field.StringValue = words.Length > 2 ? words[2] : "";
                    }
                    break;
                case "pick":
                    if (Find(words[1]) is NSPopUpButton popup)
                    {
                        popup.Index = popup.Items.FindIndex(item => item.Title == words[2]);
                        SendAction(popup);
                    }
                    break;
                case "select":
                    if (Find(words[1]) is NSTableView table)
                    {
                        table.Selection = new SortedSet<nuint>(command.Split(' ').Skip(2).Select(nuint.Parse));
                    }
                    break;
                case "answer":
                    answers.Enqueue(command.Substring(words[0].Length).Trim());
                    break;
                case "close":
                    NSButton close = window.View.Window.StandardWindowButton(NSWindowButton.CloseButton);
                    if (close.Hidden)
                    {
                        Console.WriteLine("refused: the close button is hidden");
                        break;
                    }
                    close.State = NSCellStateValue.On;
                    window.ViewWillDisappear();
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
            PrintWindow();
        }

        static void PrintWindow()
        {
            storyboard.Print(window, "window \"" + window.View.Window.Title + "\"", true);
        }

        // "click NAME" presses a button; "click NAME ROW" the checkbox shown in that row of a table.
        static void Click(string target)
        {
            int row = -1;
            int space = target.LastIndexOf(' ');
            if (space > 0 && int.TryParse(target.Substring(space + 1), out int parsed))
            {
                row = parsed;
                target = target.Substring(0, space);
            }
            NSControl control = Find(target);
            if (control is NSTableView table && row >= 0)
            {
                table.Rows()[row].Cells.OfType<NSButton>().First().Press();
            }
            else if (control is NSButton button)
            {
                button.Press();
            }
        }

        // A shown control by outlet name or title; a hidden or disabled one refuses.
        static NSControl Find(string name)
        {
            NSControl control = storyboard.Shown(window.View).OfType<NSControl>()
                .FirstOrDefault(c => storyboard.HasName(c, name) || (c as NSButton)?.Title == name);
            if (control == null || !control.Enabled)
            {
                Console.WriteLine("refused: " + name + (control == null ? " is not shown" : " is disabled"));
                return null;
            }
            return control;
        }
    }
}
