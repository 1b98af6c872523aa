/*
 * A linked grid node: Lo and Hi lead to further nodes, Level and Type place it, and X and Y hold
 * the cell ToDataTable gives it.
 */
using System;
using System.Diagnostics;

namespace GaldeDex.Activities.Generic.Model
{
    [DebuggerDisplay("Index={Index}, Level={Level}, Type={Type}")]
    class GridNode : IGridNode
    {
        internal GridNode Hi { get; set; }

        internal int X;
        internal int Y;

        public int Index { get; set; }

        internal int Level { get; set; }

        internal GridNode Lo { get; set; }

        internal GridNodeType Type { get; set; }
    }
}
