#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;

#endregion


namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    #region ShapeViewModel

    /// <summary>
    /// Base for a bracket shape. It keeps position, size, styling and the bout it stands for, and
    /// exposes mouse commands whose handlers subclasses override.
    /// </summary>
    public abstract class ShapeViewModel : GaldeDex.MVVM.ViewModel, IShape
    {
        #region Fields

        private ShapeCollection owner;

        #endregion


        #region Constructor

        public ShapeViewModel()
        {
            Init();
        }

        private void Init()
        {
        }

        #endregion


        #region Commands

        /// <summary>
        /// Commands stay null unless assigned. Binding a null command makes the input do nothing
        /// rather than throw.
        /// </summary>
        public ICommand MouseDownCommand
        {
            get; set;
        }

        public ICommand MouseLeftButtonDownCommand
        {
            get; set;
        }

        public ICommand MouseLeftButtonUpCommand
        {
            get; set;
        }

        public ICommand MouseMoveCommand
        {
            get; set;
        }

        #endregion


        #region Properties

        public IFightModel Fight
        {
            get { return GetValue<IFightModel>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The group shape this one belongs to, and the shapes of the group it leads.
        /// </summary>
        public ShapeViewModel Group
        {
            get; set;
        }

        public ShapeCollection MemberShapes
        {
            get; set;
        }

        public ShapeGroupFlags GroupFlags
        {
            get; set;
        }

        public IFightGridViewModel GridViewModel
        {
            // Only this class can set it, and the shown code never does, so it stays null unless a
            // subclass assigns it.
            get; private set;
        }

        public double Height
        {
            get; set;
        }

        public Boolean IsVisible
        {
            get; set;
        }

        public IFightViewModel Node
        {
            get; set;
        }

        public FightShapeNodeType NodeType
        {
            get; set;
        }

        /// <summary>
        /// Owner is a plain reference. Adding the shape to a collection does not set it here.
        /// </summary>
        public ShapeCollection Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// The grid that draws this shape; OwnerCanvas is the same grid seen as a bracket.
        /// </summary>
        public GaldeDex.MVVM.ViewModel Parent
        {
            get; set;
        }

        public IBracketViewModel OwnerCanvas
        {
            get; set;
        }

        /// <summary>
        /// Values the subclasses keep by name, such as the line ends and the path data.
        /// </summary>
        protected IDictionary<string, object> Model { get; } = new Dictionary<string, object>();

        public double Opacity
        {
            get; set;
        }

        /// <summary>
        /// Rect is stored separately from L, T, R, B, Width and Height. Nothing here keeps them in
        /// step, so set each one that a view binds.
        /// </summary>
        public Rect Rect
        {
            get; set;
        }

        public String Stroke
        {
            get; set;
        }

        public double StrokeThickness
        {
            get; set;
        }

        public Boolean ThirdPlace
        {
            get; set;
        }

        public int Round
        {
            get; set;
        }

        public Visibility Visibility
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public double Width
        {
            get; set;
        }

        /// <summary>
        /// Left
        /// </summary>
        public double L
        {
            get; set;
        }

        /// <summary>
        /// Top
        /// </summary>
        public double T
        {
            get; set;
        }

        /// <summary>
        /// Right
        /// </summary>
        public double R
        {
            get; set;
        }

        /// <summary>
        /// Bottom
        /// </summary>
        public double B
        {
            get; set;
        }

        /// <summary>
        /// Z-index
        /// </summary>
        public Int32 Z
        {
            // Shapes with a higher Z draw above those with a lower Z.
            get; set;
        }

        #endregion


        #region Event Handlers

        protected virtual void MouseDown(MouseButtonEventArgs e)
        {
        }

        protected virtual void MouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        protected virtual void MouseLeftButtonUp(MouseButtonEventArgs e)
        {
        }

        protected virtual void MouseMove(MouseEventArgs e)
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Hook for subclasses. The base does nothing and the Fight setter never calls it; a
        /// subclass calls it when the Fight property reports its change.
        /// </summary>
        protected virtual void OnFightChanged(IFightModel oldFight)
        {
        }

        protected virtual void OnMouseDoubleClick()
        {
        }

        #endregion


        #region Overridable Methods

        protected override void InternalInitialize()
        {
        }

        #endregion
    }

    #endregion
}
