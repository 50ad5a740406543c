/*
 * Serves the tab 2 outline view from a Node tree. Every callback maps a null item to the root
 * node, so the root itself is never a row and its children form the top level.
 */
using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // The folder tree of tab 2: the root node's children are the top rows.
    public class Tab2TableDataSource : NSOutlineViewDataSource
    {
        private Node RootNode;

        public Tab2TableDataSource(Node rootNode)
        {
            RootNode = rootNode;
        }

        public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            return NodeOf(item).leaf.Count;
        }

        public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            // An index past the child list throws ArgumentOutOfRangeException, so it relies on
            // indexes staying below GetChildrenCount.
            return NodeOf(item).leaf[(int)childIndex];
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return NodeOf(item).HasChildren;
        }

        private Node NodeOf(NSObject item)
        {
            // A non-null item that is not a Node throws InvalidCastException.
            return item == null ? RootNode : (Node)item;
        }
    }
}
