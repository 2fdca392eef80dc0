using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Annotation;
using DravoTec.WinForms.Internal;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Annotation.Tests
{
    // Annotation objects and the Annotations component without a chart: a list hit-test paints the
    // object's shape into a 1x1 bitmap through GraphicsEx, and the toolbar's commands and the mouse
    // and keyboard routes run on the list. (The list's own painting needs the chart's plot area.)
    public class AnnotationTests
    {
        static AnnotationObject Make(string kind)
        {
            AnnotationObject o;
            switch (kind)
            {
                case "Circle": o = new AnnotationCircle(); break;
                case "Arrow": o = new AnnotationArrow(); break;
                case "Polygon": o = new AnnotationPolygon(new[] { new Point(0, 0), new Point(40, 0), new Point(0, 40) }); break;
                default: o = new AnnotationRectangle(); break;
            }
            if (kind != "Polygon")
                o.ObjectBounds = new Rectangle(0, 0, 40, 40);
            if (kind != "Hollow" && kind != "Arrow")
                o.Color = Color.Red;
            return o;
        }

        static void Press(Annotations annotations, AnnCommandID id)
        {
            ICommandCollection commands = annotations.Commands;
            int index = commands.GetCommandIndexFromID((int)id);
            commands.PushCommand(null, index, commands.GetCommandFromIndex(index), true, (ICommandContext)null);
        }

        static void Click(Annotations annotations, int x, int y)
        {
            IMouseX mouse = annotations;
            mouse.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            mouse.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        // Drawing tool + click: the annotation toolbar's job. A rectangle is already there; the
        // circle tool and a click at (100,100) create a circle there, selected, with the list's
        // default colors (transparent fill, black border), and report it. The tool is used once:
        // a second click creates nothing. With the UI off, clicks create nothing at all.
        [Theory]
        [InlineData(true, 2)]
        [InlineData(false, 1)]
        public void ToolAndClick_CreateOneSelectedObject(bool enableUI, int expectedCount)
        {
            Annotations annotations = new Annotations();
            annotations.List.Add(Make("Rectangle"));
            annotations.EnableUI = enableUI;
            AnnotationObject created = null;
            annotations.ObjectCreated += (sender, e) => created = e.Object;

            Press(annotations, AnnCommandID.NewCircle);
            Click(annotations, 100, 100);
            Click(annotations, 200, 200);

            Assert.Equal(expectedCount, annotations.List.Count);
            if (!enableUI)
                return;
            AnnotationCircle circle = Assert.IsType<AnnotationCircle>(annotations.List[1]);
            Assert.Same(circle, created);
            Assert.Same(circle, annotations.SelectionList[0]);
            Assert.Equal(new Point(100, 100), circle.ObjectBounds.Location);
            Assert.Equal(Color.Transparent, circle.Color);
            Assert.Equal(Color.Black, circle.Border.Color);
        }

        // A point is on an object where its shape paints, not merely inside its bounds (0,0,40,40).
        // By hand: the circle of radius 20 round (20,20) leaves the corner (3,3) out (distance
        // 23.3); the triangle (0,0),(40,0),(0,40) leaves (35,35) out; a transparent shape is hit
        // only on its outline, widened to 5 pixels inside the edge; the arrow runs (0,0)-(40,40),
        // so (30,10) is 14 pixels off it.
        [Theory]
        [InlineData("Rectangle", 35, 35, true)]
        [InlineData("Circle", 20, 20, true)]
        [InlineData("Circle", 3, 3, false)]
        [InlineData("Polygon", 5, 5, true)]
        [InlineData("Polygon", 35, 35, false)]
        [InlineData("Hollow", 20, 20, false)]
        [InlineData("Hollow", 1, 20, true)]
        [InlineData("Arrow", 20, 20, true)]
        [InlineData("Arrow", 30, 10, false)]
        [InlineData("Rectangle", 45, 20, false)]
        public void HitWhereTheShapePaints(string kind, int x, int y, bool hit)
        {
            AnnotationList list = new AnnotationList();
            AnnotationObject obj = Make(kind);
            list.Add(obj);
            HitFlag flags = HitFlag.NoHit;

            Assert.Equal(hit ? obj : null, list.HitTest(new Point(x, y), ref flags));
            Assert.Equal(hit, (flags & HitFlag.Select) != 0);
        }

        // Later objects paint on top, so where two overlap the later one is hit; the toolbar's
        // Send to Back / Bring to Front reorder the selected (just created) object, Delete
        // removes it.
        [Theory]
        [InlineData(null, "Circle", 2)]
        [InlineData(AnnCommandID.SendToBack, "Rectangle", 2)]
        [InlineData(AnnCommandID.BringToFront, "Circle", 2)]
        [InlineData(AnnCommandID.Delete, "Rectangle", 1)]
        public void TopmostIsHit_ToolbarReordersSelection(AnnCommandID? command, string expectedHit, int expectedCount)
        {
            Annotations annotations = new Annotations();
            annotations.List.Add(Make("Rectangle"));
            annotations.EnableUI = true;
            Press(annotations, AnnCommandID.NewCircle);
            Click(annotations, 10, 10);
            AnnotationObject circle = annotations.List[1];
            circle.Width = 20;
            circle.Height = 20;
            circle.Color = Color.Blue;

            if (command != null)
                Press(annotations, command.Value);

            Assert.Equal(expectedCount, annotations.List.Count);
            Assert.Equal("Annotation" + expectedHit, annotations.HitTest(20, 20).GetType().Name);
        }

        // The owner sees every toolbar command first; marking it handled keeps the built-in one
        // from running. The Delete key removes the selection and reports it.
        [Fact]
        public void HandledCommandIsSkipped_DeleteKeyRemovesSelection()
        {
            Annotations annotations = new Annotations();
            annotations.EnableUI = true;
            Press(annotations, AnnCommandID.NewRectangle);
            Click(annotations, 10, 10);
            int reported = 0, deleted = 0;
            annotations.InternalCommand += (sender, e) => { reported = e.Command; e.Handled = true; };
            annotations.SelectionDeleted += (sender, e) => deleted++;

            Press(annotations, AnnCommandID.Delete);
            Assert.Equal((int)AnnCommandID.Delete, reported);
            Assert.Single(annotations.List);

            Assert.True(((IKeyboardX)annotations).KeyDown(new KeyEventArgs(Keys.Delete)));
            Assert.Empty(annotations.List);
            Assert.Equal(1, deleted);
        }

        // Rotation turns the shape a quarter round its centre; a group carries its members round
        // the group's centre. By hand: (10,10,40,30), centre (30,25) rounded up, turns to
        // (15,5,30,40). Members (0,0,10,10) and (30,20,10,10) of the group (0,0,40,30), centre
        // (20,15): clockwise (x,y)->(-y,x) about it takes their centres (5,5),(35,25) to
        // (30,0),(10,30); flipping left-right about x=20 takes the centres to (35,5),(5,25).
        [Theory]
        [InlineData("Rotate", 25, -5, 5, 25)]
        [InlineData("Flip", 30, 0, 0, 20)]
        public void GroupMovesItsMembers(string operation, int x1, int y1, int x2, int y2)
        {
            AnnotationObject single = Make("Rectangle");
            single.ObjectBounds = new Rectangle(10, 10, 40, 30);
            single.Rotate(true);
            Assert.Equal(new Rectangle(15, 5, 30, 40), new Rectangle(single.Left, single.Top, single.Width, single.Height));

            AnnotationObject first = Make("Rectangle"), second = Make("Rectangle");
            first.ObjectBounds = new Rectangle(0, 0, 10, 10);
            second.ObjectBounds = new Rectangle(30, 20, 10, 10);
            AnnotationGroup group = new AnnotationGroup(new[] { first, second });
            Assert.Equal(new Rectangle(0, 0, 40, 30), group.ObjectBounds);

            if (operation == "Rotate")
                group.Rotate(true);
            else
                group.Flip(false);

            Assert.Equal(new Point(x1, y1), new Point(first.Left, first.Top));
            Assert.Equal(new Point(x2, y2), new Point(second.Left, second.Top));
        }

        // An annotation attached before it is in a chart's list has nothing to solve the
        // attachment against yet: Refresh keeps its bounds as they are.
        [Fact]
        public void RefreshBeforeTheObjectIsInAListKeepsItsBounds()
        {
            AnnotationObject obj = Make("Rectangle");
            obj.Attach(5.0, 10.0);
            obj.Refresh();
            Assert.Equal(new Rectangle(0, 0, 40, 40), obj.ObjectBounds);
        }

        // A group is hit through its members' shapes only, not in the gap between them.
        [Theory]
        [InlineData(35, 25, true)]
        [InlineData(20, 15, false)]
        public void GroupIsHitThroughItsMembers(int x, int y, bool hit)
        {
            AnnotationObject first = Make("Rectangle"), second = Make("Circle");
            first.ObjectBounds = new Rectangle(0, 0, 10, 10);
            second.ObjectBounds = new Rectangle(30, 20, 10, 10);
            AnnotationList list = new AnnotationList();
            AnnotationGroup group = new AnnotationGroup(new[] { first, second });
            list.Add(group);
            HitFlag flags = HitFlag.NoHit;

            Assert.Equal(hit ? group : null, list.HitTest(new Point(x, y), ref flags));
        }

        // The balloon's tail corner goes round with the shape: a clockwise quarter turn takes the
        // top-left corner to the top right; flipping top-bottom (Flip(true)) to the bottom left.
        [Theory]
        [InlineData("RotateRight", BalloonTailCorner.TopRight)]
        [InlineData("RotateLeft", BalloonTailCorner.BottomLeft)]
        [InlineData("FlipTopBottom", BalloonTailCorner.BottomLeft)]
        [InlineData("FlipLeftRight", BalloonTailCorner.TopRight)]
        public void BalloonTailFollowsRotationAndFlip(string operation, BalloonTailCorner expected)
        {
            AnnotationBalloon balloon = new AnnotationBalloon();
            balloon.ObjectBounds = new Rectangle(0, 0, 120, 60);
            Assert.Equal(BalloonTailCorner.TopLeft, balloon.TailCorner);

            switch (operation)
            {
                case "RotateRight": balloon.Rotate(true); break;
                case "RotateLeft": balloon.Rotate(false); break;
                case "FlipTopBottom": balloon.Flip(true); break;
                default: balloon.Flip(false); break;
            }

            Assert.Equal(expected, balloon.TailCorner);
        }
    }
}
