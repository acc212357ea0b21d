/*
 * Node of a display tree, holding a text, an icon kind from ItemType, child nodes, an expanded
 * flag and an attached JobStatus.
 */
using System.Collections.Generic;

namespace cytarel.elm.transmitter.gui.views.data
{
    public class TreeNode
    {
        public enum ItemType
        {
            None,
            Info,
            Accepted,
            Exclamation,
            IE,
            Key,
            Keys,
            Lock,
            Question,
            Stop,
            Dialog
        }

        public ItemType Image { get; set; } = ItemType.None;

        public string Text { get; set; }

        /// <summary>
        /// Get-only and created empty, so children are added to this list and never swapped for
        /// another.
        /// </summary>
        public List<TreeNode> Items { get; } = new List<TreeNode>();

        public JobStatus JobStatus { get; set; }

        public bool IsExpanded { get; set; }
    }
}
