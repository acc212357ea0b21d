using System.Collections.Generic;
using System.Linq;

namespace Belvara.Components.Utility
{
    /// <summary>
    /// The position of a tree node: the child index on each level from the top, e.g. [2, 0, 5]
    /// is the sixth child of the first child of the third top-level node.
    /// </summary>
    public class TreeNodePath
    {
        public TreeNodePath(IEnumerable<int> path)
        {
            Path = path.ToList();
        }

        public IReadOnlyList<int> Path { get; private set; }

        public int Length
        {
            get { return Path.Count; }
        }

        /// <summary>The index of the node within its parent.</summary>
        public int LastIndex
        {
            get { return Path[Path.Count - 1]; }
        }

        /// <summary>The path of the node's parent (empty for a top-level node).</summary>
        public TreeNodePath TreeNodePathByRemovingLastIndex()
        {
            return new TreeNodePath(Path.Take(Path.Count - 1));
        }
    }
}
