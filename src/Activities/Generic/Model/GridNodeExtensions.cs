/*
 * Builds a linked GridNode chain from a count and lays it out in a DataTable. GetNode calls
 * BuildNode to make the chain. ToDataTable walks it from root.Lo and writes each node's number at
 * a cell computed from its Level. VisitAll runs an action down the Lo links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GaldeDex.Activities.Generic.Model
{
    static class GridNodeExtensions
    {
        #region Extension methods

        /// <summary>
        /// Gives parent a Parent-type Hi with Index 2^(maxLevel - Level), and, while Level is above
        /// -1, a LastChild Lo, each one level lower, then recurses into Lo. From level 0 with
        /// maxLevel 2: Hi gets Index 4, Lo gets level -1, Lo.Hi gets Index 8, and the recursion
        /// stops because -1 is not above -1.
        /// </summary>
        static void BuildNode(this GridNode parent, int maxLevel)
        {
            if (parent != null)
            {
                parent.Hi = new GridNode 
                { Type = GridNodeType.Parent, Level = parent.Level - 1, Index = (int)Math.Pow(2, maxLevel - parent.Level) };

                if (parent.Level > -1)
                {
                    parent.Lo = new GridNode { Type = GridNodeType.LastChild, Level = parent.Level - 1 };
                    parent = parent.Lo;
                }
                else
                    parent = null;

                BuildNode(parent, maxLevel);
            }
        }

        /// <summary>
        /// Level of root.Lo, or 0 when there is no root or no Lo; a root built by GetNode gives -1.
        /// </summary>
        internal static int GetMaxLevel(this GridNode root)
        {
            if (root == null) return 0;
            var lc = root.Lo;
            if (lc == null) return 0;
            return lc.Level;
        }

        /// <summary>
        /// Position of the highest set bit: 5 is "101", giving 2.
        /// </summary>
        internal static int GetMaxLevel(int count)
        {
            if (count <= 0) return 0;

            var b = Convert.ToString(count, 2);
            return b.Length-1;
        }

        /// <summary>
        /// A count of zero or less gives null; otherwise the returned node is the root together
        /// with the chain BuildNode made.
        /// </summary>
        internal static GridNode GetNode(int count)
        {
            if (count <= 0) return null;
            var node = new GridNode();

            BuildNode(node, GetMaxLevel(count));

            Stack<GridNode> stack = new Stack<GridNode>();
            var b = Convert.ToString(count, 2);

            int level = node.GetMaxLevel();

            // Bits are read most significant first, so b[0] is always '1' and the first pass
            // pushes the root and then a Player with Index 1. Later passes swap the top for its Lo
            // and Hi, then push a Player with Index i+1 for '1', or replace the top with a Blank
            // for '0'.
            for (int i = 0; i < b.Length; i++)
            {
                if (stack.Count > 0)
                {
                    var prevNode = stack.Pop();
                    stack.Push(prevNode.Lo);
                    stack.Push(prevNode.Hi);
                }
                else
                    stack.Push(node);

                if (b[i] == '1')
                    stack.Push(new GridNode() 
                    {
                        Type = GridNodeType.Player, 
                        Index = (i+1),
                        Level = level
                    });
                else
                {
                    stack.Pop();
                    stack.Push(new GridNode
                    {
                        Type = GridNodeType.Blank,
                        Level = level
                    });
                }
            }

            while (stack.Count > 0)
            {
                var prevNode = stack.Pop();
                if (prevNode == null) continue;
                stack.Push(prevNode.Lo);
                stack.Push(prevNode.Hi);
            }

            return node;
        }

    
        internal static DataTable ToDataTable(this GridNode root)
        {
            if (root == null) return null;

            DataTable dt = new DataTable();

            int maxLevel = root.GetMaxLevel();
            // The (int) cast truncates, so a maxLevel of -1 gives maxX 0: three columns and one
            // starting row.
            int maxX = (int)Math.Pow(2, maxLevel);

            const int Y = 3;
            dt.Columns.AddRange(Enumerable.Range(1, Y * (maxX + 1)).Select(i => new DataColumn()).ToArray());
            DataRow row = null;

            for (int i = 1; i <= Y * (maxX + 1); i += Y)
            {
                row = dt.NewRow();
                dt.Rows.Add(row);
            }

            var node = root.Lo;
            while (node != null)
            {
                // A node d levels below maxLevel gets x = 2^d and y = 3x/2 + 1 with integer
                // division. For d 0 that is x 1, y 2, which is cell row 1, column 0; d 1 gives x
                // 2, y 4; d 2 gives x 4, y 7.
                int x = (int)Math.Pow(2, maxLevel - node.Level);
                int y = ((3 * x) / 2)+1;

                node.X = x;
                node.Y = y;
                // A node deeper than the first rows gets rows down to the one two below it.
                while (dt.Rows.Count <= node.Y + 1)
                    dt.Rows.Add(dt.NewRow());

                var cell = dt.Rows[node.Y - 1][node.X - 1];

                if (node.Type == GridNodeType.LastChild)
                {
                    // Sum of the Index of Lo.Hi and Lo.Hi.Hi; a missing Lo or Lo.Hi gives 0, which
                    // is shown as an empty cell.
                    node.Index = (node.Lo != null && node.Lo.Hi != null) ?
                        node.Lo.Hi.Index + node.Lo.Hi.Hi.Index : 0;
                    cell = node.Index == 0 ? "" : node.Index.ToString();
                }
                else if (node.Type == GridNodeType.Parent)
                {
                    // A Parent with Index below 1 ends the walk and writes no cell.
                    if (node.Index < 1) 
                        node = null;
                    else
                    {
                        cell = node.Index.ToString();
                        // The loop covers only column X-1, copying the Index two rows below the
                        // node, or blanking it for Index 1.
                        var lastRow = dt.Rows[node.Y + 1];
                        var n = 0;
                        for (int i = node.X - 1; i < node.X; i++)
                        {
                            lastRow[i] = node.Index == 1 ? "" : node.Index.ToString();
                            n++;
                            if (n > 5) break;
                        }                        
                    }
                }
                else if (node.Type == GridNodeType.Player)
                    cell = node.Index.ToString();
                else
                    cell = "";

                if (node != null)
                    dt.Rows[node.Y - 1][node.X - 1] = cell;

                // A Player follows Hi; other nodes prefer Lo, then Hi, so a LastChild without Lo
                // moves on to its Hi.
                if (node == null)
                    break;
                else if (node.Hi != null && node.Type == GridNodeType.Player)
                    node = node.Hi;
                else if (node.Lo != null)
                    node = node.Lo;
                else if (node.Hi != null)
                    node = node.Hi;
                else
                    node = null;
            }
            return dt;
        }

        /// <summary>
        /// Calls action with each node and its Lo down the Lo chain; Hi nodes are never visited.
        /// </summary>
        internal static void VisitAll(this GridNode parent, Action<GridNode, GridNode> action)
        {
            if (parent != null)
            {
                action(parent, parent.Lo);

                if (parent.Lo != null)
                    VisitAll(parent.Lo, action);
            }
        }

        #endregion
    }
}
