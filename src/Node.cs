/*
 * A folder node for the outline view on tab 2, carrying a display name, a full name, numeric ids,
 * a tick state and a parent link. Its children live in the leaf list, which NodeList and
 * HasChildren both read.
 */
using System.Collections.Generic;
using Foundation;

namespace MacMBoxExport
{
    // A folder of the tree on tab 2. State 2 is ticked, 1 unticked.
    public class Node : NSObject
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// The constructor sets this parent id but not Parent, which stays null until it is
        /// assigned.
        /// </summary>
        public long Pid { get; set; }
        public int itemFlag { get; set; }
        public int FileIndex { get; set; }
        /// <summary>
        /// State starts at 0, which shows as unticked but is neither of the two values the checkbox
        /// sets.
        /// </summary>
        public int State { get; set; }
        public Node Parent { get; set; }
        public List<Node> leaf = new List<Node>();

        public Node(string name, string fullName, long id, long parentId, int itemFlag, int fileIndex)
        {
            Name = name;
            FullName = fullName;
            Id = id;
            Pid = parentId;
            this.itemFlag = itemFlag;
            FileIndex = fileIndex;
        }

        // The same children as leaf.
        public List<Node> NodeList
        {
            get
            {
                return leaf;
            }
        }

        public bool HasChildren
        {
            get
            {
                return leaf.Count > 0;
            }
        }
    }
}
