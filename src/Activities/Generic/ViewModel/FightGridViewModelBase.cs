/*
 * Turns a discipline's list of fights into a bracket drawn on a WPF canvas. Assigning Fights finds
 * the final, which is the fight no other fight references as its blue or red fight, with the
 * highest Round winning and third-place fights left out. That final and any third-place fight are
 * wrapped in FightGridNode objects, and the shape list is rebuilt when a canvas is present;
 * assigning Canvas also rebuilds it. BuildShapes lays the nodes out by column and row, giving each
 * a box, two team labels and a connector line, plus one title per level, all sized from
 * application settings. Saving needs both the canvas and a save-dialog service, and Detach clears
 * the fights.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.Activities.Generic.ViewModel;

public abstract partial class FightGridViewModelBase : GaldeDex.MVVM.ViewModel, ICanvasViewModel, IFightGridViewModel, IDetachable, IBracketViewModel {
    private bool flag;
    private IList<IFightModel> fights;
    // Kept as object: the bracket's nodes are built where WPF does not run.
    private object canvas;
    protected abstract LabelViewModel CreateTeamInfoBottomLabelViewModel();
    protected abstract LabelViewModel CreateTeamInfoTopLabelViewModel();
    public FightGridViewModelBase() {
        Init();
    }
    ~FightGridViewModelBase() {
    }

    private void Init() {
        Shapes = new ShapeCollection();
        // Save stays disabled until the view has handed in a canvas, because Save draws from it.
        SaveCommand = new DelegateCommand(Save, () => Canvas != null);
    }

    public ShapeCollection Shapes { get; private set; }
    /// <summary>
    /// The view hands in its canvas; the shapes are drawn for it.
    /// </summary>
    public Canvas Canvas {
        get { return (Canvas)canvas; }
        set {
            // Any assignment rebuilds Shapes, including one that sets the same canvas again.
            canvas = value;
            BuildShapes();
        }
    }
    public ICommand SaveCommand { get; private set; }
    public IFightActivityViewModel ParentViewModel { get; set; }
    public IFightViewModel FightViewModel { get; private set; }
    /// <summary>
    /// The third-place fight, drawn under the final.
    /// </summary>
    public IFightViewModel ThirdPlaceViewModel { get; private set; }
    /// <summary>
    /// This is false while no fights are set; otherwise it is true only when none is done, so an
    /// empty list counts as removable.
    /// </summary>
    public bool CanRemoveFights => fights != null && !fights.Any(f => f.IsDone);
    /// <summary>
    /// The fights are there but no final ties them into one bracket.
    /// </summary>
    public bool HasErrors => FightViewModel == null && fights != null && fights.Count > 0;
    public bool ShowInactive { get; set; }
    public bool ShowLegend { get; set; }
    public bool ShowNumRounds { get; set; }
    public bool ShowThirdPlace => ThirdPlaceViewModel != null;
    public int Round { get; private set; }
    public TeamRole Team1ToWin { get; set; }
    public TeamRole Team2ToWin { get; set; }
    public BracketViewMode ViewMode { get; set; }
    public bool IsDetached { get; private set; }

    /// <summary>
    /// Setting the fights of a discipline builds its bracket: the final is the fight that no other
    /// fight feeds.
    /// </summary>
    public IList<IFightModel> Fights {
        get { return fights; }
        set {
            fights = value;
            // These are all fights that some fight references through FightModelBlue or
            // FightModelRed; any fight in this list cannot be chosen as the final.
            var fed = fights == null ? new List<IFightModel>() : fights.SelectMany(f => new[] { f.FightModelBlue, f.FightModelRed }).ToList();
            // When several fights are unreferenced, the one with the highest Round wins; with none
            // left, FightViewModel stays null.
            var final = fights?.Where(f => !f.ThirdPlace && !fed.Contains(f)).OrderByDescending(f => f.Round).FirstOrDefault();
            var thirdPlace = fights?.FirstOrDefault(f => f.ThirdPlace);
            var finalNode = final == null ? null : new FightGridNode(final);
            FightViewModel = finalNode;
            // The third-place node shares the final's column and sits at one and a half times its
            // row, so a final at Y 4 puts it at Y 6; without a final it is dropped.
            ThirdPlaceViewModel = thirdPlace == null || finalNode == null ? null : new FightGridNode(thirdPlace) { X = finalNode.X, Y = finalNode.Y + finalNode.Y / 2 };
            Round = final?.Round ?? 0;
            // Without a canvas the shapes wait, since the Canvas setter builds them later.
            if (canvas != null)
                BuildShapes();
        }
    }

    /// <summary>
    /// One round box a fight, its two team labels, a line to the fight it feeds and a title over
    /// each round, placed by the Grid* settings; the larger canvases and the smaller text serve
    /// more than 64 teams.
    /// </summary>
    private void BuildShapes() {
        Shapes.Clear();
        if (FightViewModel == null)
            return;
        var settings = Settings.Default;
        var count = FightViewModel.Count;
        // Canvas size steps up past 64 and past 128 for Count, so a Count of 100 takes the Over64
        // width and height.
        double width = count > 128 ? settings.GridCanvasWidthOver128 : count > 64 ? settings.GridCanvasWidthOver64 : settings.GridCanvasWidth;
        double height = count > 128 ? settings.GridCanvasHeightOver128 : count > 64 ? settings.GridCanvasHeightOver64 : settings.GridCanvasHeight;
        var depth = FightViewModel.NodeArray.Length - 1;
        // This gives 2^(depth+1) rows, so three levels (depth 2) give 8 rows.
        var bottom = 2 << depth;
        // Each level gets one column between the two horizontal indents.
        var columnWidth = (width - 2 * settings.GridCanvasIndentX) / (depth + 1);
        var rowHeight = (height - 2 * settings.GridCanvasIndentY) / bottom;
        double fontSize = count > 32 ? settings.GridTextSizeOver32 : settings.GridTextSizeUpTo32;

        var nodes = FightViewModel.NodeArray.SelectMany(l => l).ToList();
        if (ThirdPlaceViewModel != null)
            nodes.Add(ThirdPlaceViewModel);
        foreach (FightGridNode node in nodes) {
            if (!ShowInactive && !node.Fight.IsActive)
                continue;
            // Node.X is a 1-based column, and Node.Y marks the row of the box's centre line, which
            // is why the box starts half a row above y.
            var x = settings.GridCanvasIndentX + (node.X - 1) * columnWidth;
            var y = settings.GridCanvasIndentY + node.Y * rowHeight;
            // The third-place flag wins over the final flag; level 0 is the final.
            var flags = node.Fight.ThirdPlace ? ShapeGroupFlags.IsThirdPlace : node.Level == 0 ? ShapeGroupFlags.IsFinal : ShapeGroupFlags.None;
            var box = new RoundRectViewModel { Fight = node.Fight, Node = node, Parent = this, OwnerCanvas = this, Round = Round, GroupFlags = flags, MemberShapes = new ShapeCollection(), NodeType = FightShapeNodeType.Rect, Stroke = node.GetColor() };
            Place(box, x, y - rowHeight / 2, columnWidth, rowHeight);
            Shapes.Add(box);
            // Index 1 is built first as the top half, with the blue name and the IsTeam1 flag;
            // index 0 fills the bottom half with the red name. Each label goes into the box's
            // MemberShapes as well as the flat Shapes list.
            for (var index = 1; index >= 0; index--) {
                var label = index == 1 ? CreateTeamInfoTopLabelViewModel() : CreateTeamInfoBottomLabelViewModel();
                label.Fight = node.Fight;
                label.Node = node;
                label.Index = index;
                label.Group = box;
                label.Parent = this;
                label.OwnerCanvas = this;
                label.GroupFlags = flags | (index == 1 ? ShapeGroupFlags.IsTeam1 : ShapeGroupFlags.None);
                label.NodeType = FightShapeNodeType.Label | (index == 1 ? FightShapeNodeType.Top : FightShapeNodeType.Bottom);
                label.FontSize = fontSize;
                label.Text = index == 1 ? node.Fight.NameBlue : node.Fight.NameRed;
                Place(label, x, index == 1 ? y - rowHeight / 2 : y, columnWidth, rowHeight / 2);
                box.MemberShapes.Add(label);
                Shapes.Add(label);
            }
            // A node with a parent gets a vertical connector on its right edge, running from its
            // own centre row to its parent's centre row.
            if (node.ParentViewModel != null) {
                var line = new LineViewModel { Fight = node.Fight, Node = node, Parent = this, OwnerCanvas = this, NodeType = FightShapeNodeType.Line, Stroke = node.GetColor() };
                line.X1 = line.X2 = x + columnWidth;
                line.Y1 = y;
                line.Y2 = settings.GridCanvasIndentY + ((FightGridNode)node.ParentViewModel).Y * rowHeight;
                Shapes.Add(line);
            }
        }
        // Titles go in column depth minus level, so level 0 lands in the rightmost column and the
        // deepest level in column 0.
        for (var level = 0; level <= depth; level++) {
            var title = new TitleLabelViewModel { Parent = this, OwnerCanvas = this, NodeType = FightShapeNodeType.Label | FightShapeNodeType.Title, FontSize = fontSize };
            var denominator = ((FightGridNode)FightViewModel.NodeArray[level][0]).Denominator;
            // The first node of each level supplies the denominator, so 4 gives the text 1/4,
            // while 1 or less gives the localized final text.
            title.Text = denominator > 1 ? "1/" + denominator : Resources.Final;
            Place(title, settings.GridCanvasIndentX + (depth - level) * columnWidth, 0, columnWidth, settings.GridCanvasIndentY);
            Shapes.Add(title);
        }
    }

    /// <summary>
    /// Keeps L, T, R, B, Width, Height and Rect in step; for example, left 10 with width 50 gives R
    /// 60.
    /// </summary>
    private static void Place(ShapeViewModel shape, double left, double top, double width, double height) {
        shape.L = left;
        shape.T = top;
        shape.Width = width;
        shape.Height = height;
        shape.R = left + width;
        shape.B = top + height;
        shape.Rect = new System.Windows.Rect(left, top, width, height);
    }

    /// <summary>
    /// Shows the results one round further.
    /// </summary>
    public void MoveUp() {
        // Only the counter moves here; boxes already built keep the Round they were given until
        // the shapes are rebuilt.
        Round++;
    }

    /// <summary>
    /// Saves the drawn canvas as a JPEG picked in the saveCanvasDlg service, in parts when
    /// SaveGridCanvasSplitted is on.
    /// </summary>
    private void Save() {
        var dialog = GetService<ISaveFileDialogService>("saveCanvasDlg");
        // Returns quietly when the view registered no such service or the user cancels the dialog.
        if (dialog == null || !dialog.ShowDialog())
            return;
        if (Settings.Default.SaveGridCanvasSplitted)
            Canvas.Save(dialog.GetFullFileName(), 2, new List<string>());
        else
            Canvas.Save(dialog.GetFullFileName());
    }

    public void Detach() {
        // Going through the Fights setter also clears the final, the third-place node and Round,
        // and it empties Shapes when a canvas is set.
        Fights = null;
        IsDetached = true;
    }

    protected override void InternalInitialize() {
    }
}
