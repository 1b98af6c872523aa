using System;
using System.Collections.Generic;
using System.Linq;
using GaldeDex.Data.Model;
using System.Windows;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// Bit flags, for example Red | Left = 6; Root is zero, so test it with equality, not HasFlag.
    /// </summary>
    [Flags]
    public enum FightGridNodeType
    {
        Root = 0,
        Blue = 1,
        Red = 2,
        Left = 4,
        Right = 8,
        /// <summary>
        /// Use NodeType &amp; DirectionMask to get only Left or Right.
        /// </summary>
        DirectionMask = Left | Right
    };

    /// <summary>
    /// Node of the fight bracket tree; Blue and Red are the two child nodes that feed this fight.
    /// </summary>
    public interface IFightViewModel
    {
        IFightViewModel Blue { get; set; }
        int Count { get; }
        int Denominator { get; }
        int Index { get; }
        bool IsBlue { get; }
        bool IsInverted { get; }
        bool IsLeft { get; }
        bool IsRed { get; }
        bool IsRight { get; }
        int Level { get; }
        /// <summary>
        /// Nodes grouped as a jagged array, one inner array per level.
        /// </summary>
        IFightViewModel[][] NodeArray { get; }
        FightGridNodeType NodeType { get; }
        IFightViewModel ParentViewModel { get; }
        IFightViewModel Red { get; set; }
        int Round { get; }
        int YIndex { get; }

        string GetColor();
        string GetColorPrefix();
    }

    /// <summary>
    /// A fight in the bracket, a GridNode whose Hi and Lo are the fights that feed its blue and
    /// red corners (FightModelBlue and FightModelRed); a corner a team enters directly has none.
    /// Index is the node's place in its level of a full bracket, so a bye leaves its slot empty;
    /// X and Y are its column (first round 1) and its row in half slots.
    /// </summary>
    class FightGridNode : GridNode, IFightViewModel
    {
        IFightViewModel[][] nodeArray;

        public FightGridNode(IFightModel fight, FightGridNode parent = null, GridNodeType type = GridNodeType.Root, int index = 0)
        {
            Fight = fight;
            ParentViewModel = parent;
            Type = type;
            Index = index;
            Level = parent == null ? 0 : parent.Level + 1;

            // The root's corners split the bracket into its left and right halves.
            var direction = parent == null ? GridNodeType.Left : type & GridNodeType.DirectionMask;
            if (fight.FightModelBlue != null)
                Hi = new FightGridNode(fight.FightModelBlue, this, GridNodeType.Hi | direction, 2 * index);
            direction = parent == null ? GridNodeType.Right : direction;
            if (fight.FightModelRed != null)
                Lo = new FightGridNode(fight.FightModelRed, this, GridNodeType.Lo | direction, 2 * index + 1);
            if (parent == null)
                foreach (FightGridNode node in NodeArray.SelectMany(l => l))
                {
                    node.X = NodeArray.Length - node.Level;
                    node.Y = node.YIndex;
                }
        }

        public IFightModel Fight { get; }

        public IFightViewModel Blue { get => Hi as IFightViewModel; set => Hi = (GridNode)value; }

        public IFightViewModel Red { get => Lo as IFightViewModel; set => Lo = (GridNode)value; }

        /// <summary>
        /// The teams that enter this part of the bracket.
        /// </summary>
        public int Count => (Blue?.Count ?? (Fight.TeamModelBlue != null ? 1 : 0)) + (Red?.Count ?? (Fight.TeamModelRed != null ? 1 : 0));

        public int Denominator => Fight.Denominator;

        public bool IsBlue => NodeType.HasFlag(FightGridNodeType.Blue);

        public bool IsInverted { get; set; }

        public bool IsLeft => NodeType.HasFlag(FightGridNodeType.Left);

        public bool IsRed => NodeType.HasFlag(FightGridNodeType.Red);

        public bool IsRight => NodeType.HasFlag(FightGridNodeType.Right);

        int IFightViewModel.Level => Level;

        /// <summary>
        /// The whole bracket's nodes, one array per level from the final down.
        /// </summary>
        public IFightViewModel[][] NodeArray
        {
            get
            {
                if (ParentViewModel != null)
                    return ParentViewModel.NodeArray;
                if (nodeArray == null)
                {
                    var level = new List<IFightViewModel> { this };
                    var levels = new List<IFightViewModel[]>();
                    while (level.Count > 0)
                    {
                        levels.Add(level.ToArray());
                        level = level.SelectMany(n => new[] { n.Blue, n.Red }).Where(n => n != null).ToList();
                    }
                    nodeArray = levels.ToArray();
                }
                return nodeArray;
            }
        }

        /// <summary>
        /// Hi, Lo, Left and Right have the bits of Blue, Red, Left and Right.
        /// </summary>
        public FightGridNodeType NodeType => (FightGridNodeType)(Type & (GridNodeType.Hi | GridNodeType.Lo | GridNodeType.DirectionMask));

        public IFightViewModel ParentViewModel { get; }

        public int Round => Fight.Round;

        /// <summary>
        /// Row of the node's middle, counted in half slots of the deepest level: with three levels
        /// the first round sits on rows 1, 3, 5 and 7, the semi-finals on 2 and 6, the final on 4.
        /// </summary>
        public int YIndex => (2 * Index + 1) << (NodeArray.Length - 1 - Level);

        public string GetColor()
        {
            if (!IsBlue && !IsRed)
                return "Black";
            return IsBlue != IsInverted ? "Blue" : "Red";
        }

        public string GetColorPrefix()
        {
            return GetColor().Substring(0, 1);
        }
    }
}
