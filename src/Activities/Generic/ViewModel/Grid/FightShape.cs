/*
 * Declares flag values that classify the shapes of a bracket drawing. It also declares the IShape
 * contract each shape meets: its fight, node view model, owning ShapeCollection, bounding
 * rectangle, stroke, third-place flag and visibility.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using GaldeDex.Model;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using System.Windows.Controls;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    [Flags]
    public enum FightShapeNodeType
    {
        None = 0,
        //LinkType
        Line = 1 << 0,
        //ShapeType
        Label = 1 << 1,
        //ShapeType
        Rect = 1 << 2,
        //ShapeType
        Path = 1 << 3,
        Top = 1 << 4,
        Bottom = 1 << 5,
        Final = 1 << 6,
        // Заголовок раунда
        Title = 1 << 7,
        /// <summary>
        /// Jumps to bit 10, so no value uses bits 8 and 9. Each following value shifts one bit
        /// further: Round 2048, NumRound 4096, Legend 8192, Places 16384, Main 32768.
        /// </summary>
        EndOfGraph = 1 << 10,
        /// <summary>
        /// Маркер раунда
        /// </summary>    
        Round = EndOfGraph << 1,
        NumRound = Round << 1,
        Legend = NumRound << 1,
        Places = Legend << 1,
        Main = Places << 1
    };

    public interface IShape
    {
        IFightModel Fight { get; set; }
        FightShapeNodeType NodeType { get; set; }
        ShapeGroupFlags GroupFlags { get; }
        IFightViewModel Node { get; }
        ShapeCollection Owner { get; set; }
        System.Windows.Rect Rect { get; }
        string Stroke { get; }
        bool ThirdPlace { get; }
        Visibility Visibility { get; set; }
    }

}
