/*
 * Draws each folder row of tab 2 as a checkbox bound to its Node. A press pushes the new tick
 * state down the whole subtree, then reloads the outline view so every row is redrawn from the
 * nodes.
 */
using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // Each row of the folder tree is a checkbox; pressing it ticks or unticks the node and all below it.
    public class Tab2TableDelegate : NSOutlineViewDelegate
    {
        private Tab2TableDataSource DataSource;

        public Tab2TableDelegate(Tab2TableDataSource datasource)
        {
            DataSource = datasource;
        }

        public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            Node node = (Node)item;
            NSButton check = new NSButton();
            check.SetButtonType(NSButtonType.Switch);
            check.Title = node.Name;
            // Only state 2 shows as ticked; 1 and the initial 0 both show as unticked.
            check.State = node.State == 2 ? NSCellStateValue.On : NSCellStateValue.Off;
            check.Activated += (sender, e) =>
            {
                try
                {
                    // By the time Activated fires the button has already flipped, so its new state
                    // decides: On gives 2 and Off gives 1. For example, pressing an unticked
                    // parent that has two children sets all three nodes to 2.
                    SetState(node, check.State == NSCellStateValue.On ? 2 : 1);
                    // Reloading is needed because the child checkboxes that were already built
                    // still show their old state.
                    outlineView.ReloadData();
                }
                catch (Exception ex)
                {
                    string strErr = string.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strErr + " in Tab2TableDelegate.GetView func");
                }
            };
            return check;
        }

        /// <summary>
        /// Recursion depth follows tree depth. Ancestors are left unchanged, so a parent stays
        /// ticked after one of its children is unticked.
        /// </summary>
        private void SetState(Node node, int state)
        {
            node.State = state;
            foreach (Node child in node.leaf)
            {
                SetState(child, state);
            }
        }
    }
}
