/*
 * Drives a hosted CamView through its public methods and checks what lands on its display: the
 * image type and size, the interactive and static graphic groups, the live-display flag, the zoom
 * window opened by a double click, and the manual-mark panel and marker. Private controls and the
 * marker are read by field name, so renaming them breaks these tests. Every test builds its own
 * view inside a using block, so no state carries from one test to the next.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Xunit;

namespace VisionKit.Tests
{
    public class CamViewTests
    {
        [Fact]
        public void SetImageShowsAGreyImageOfTheBitmapSizeAndReplacesIt()
        {
            using (Ui.Host(out CamView view))
            {
                var display = Ui.Display(view);
                // The circle is added before SetImage, so the later count of 0 shows that SetImage
                // drops interactive graphics.
                view.AddGraphic(new CogCircle(), "Circle");

                // A 64 by 48 bitmap is expected back as a CogImage8Grey of the same size.
                view.SetImage(new Bitmap(64, 48));

                var image = Assert.IsType<CogImage8Grey>(display.Image);
                Assert.Equal(64, image.Width);
                Assert.Equal(48, image.Height);
                Assert.Equal(0, display.InteractiveGraphics.Count);

                // An ICogImage passed in directly is expected to be shown as the same instance,
                // not converted.
                var other = new CogImage8Grey(new Bitmap(10, 10));
                view.SetImage(other);
                Assert.Same(other, display.Image);
            }
        }

        [Fact]
        public void OverlaysAreAddedAndCleared()
        {
            using (Ui.Host(out CamView view))
            {
                var display = Ui.Display(view);
                view.WriteText(5, 5, "a", CogColorConstants.Green);
                view.WriteText(5, 100, "b", CogColorConstants.Red);
                view.AddGraphic(new CogCircle(), "Circle");
                Assert.Equal(new[] { "a", "b" }, Ui.Labels(view));

                // ClearText removes only labels: the circle stays until ClearAllGraphics.
                view.ClearText();
                Assert.Empty(Ui.Labels(view));
                Assert.Equal(1, display.InteractiveGraphics.Count);
                view.ClearAllGraphics();
                Assert.Equal(0, display.InteractiveGraphics.Count);

                // The "old" graphic is gone afterwards, and only the two lines remain, so
                // SetCrossCenter replaces the static graphics rather than adding to them.
                display.StaticGraphics.Add(new CogCircle(), "old");
                view.SetCrossCenter(640, 480);
                Assert.Equal(2, display.StaticGraphics.Count);
                var h = (CogLine)display.StaticGraphics[0];
                var v = (CogLine)display.StaticGraphics[1];
                // For 640 by 480, the horizontal line runs from x 0 to 640 at y 240 and the
                // vertical one from y 0 to 480 at x 320, half of each size.
                Assert.Equal(new[] { 0, 240, 640, 240.0 }, new[] { h.StartX, h.StartY, h.EndX, h.EndY });
                Assert.Equal(new[] { 320, 0, 320, 480.0 }, new[] { v.StartX, v.StartY, v.EndX, v.EndY });
            }
        }

        [Fact]
        public void StartLiveDisplayTogglesAndIgnoresANullSource()
        {
            using (Ui.Host(out CamView view))
            {
                var display = Ui.Display(view);
                // A null source starts nothing; each call with a source flips the state, on then
                // off.
                view.StartLiveDisplay(null);
                Assert.False(display.LiveDisplayRunning);
                view.StartLiveDisplay(new object());
                Assert.True(display.LiveDisplayRunning);
                view.StartLiveDisplay(new object());
                Assert.False(display.LiveDisplayRunning);
                // StopLiveDisplay turns the display off whatever the toggle state was.
                view.StartLiveDisplay(new object());
                view.StopLiveDisplay();
                Assert.False(display.LiveDisplayRunning);
            }
        }

        [Fact]
        public void DoubleClickMovesTheViewIntoAZoomWindowUntilItCloses()
        {
            using (var form = Ui.Host(out CamView view))
            {
                Control parentWhileOpen = null;
                // The handler records the view's parent while the zoom window is shown and then
                // closes it; the test then expects the view back on its original form.
                Ui.WhenShown<FormZoom>(zoom =>
                {
                    parentWhileOpen = view.Parent;
                    zoom.Close();
                });

                // OnDoubleClick is protected on Control, so reflection raises it on the display
                // itself.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Ui.Display(view), new object[] { EventArgs.Empty });

                Assert.IsType<FormZoom>(parentWhileOpen);
                Assert.Same(form, view.Parent);
            }
        }

        [Fact]
        public void ManualMarkStartsAtTheImageCentreAndMovesToTheTypedPoint()
        {
            using (Ui.Host(out CamView view))
            {
                view.SetImage(new Bitmap(640, 480));
                int calls = 0;
                view.SetManualMark(() => calls++);

                var panel = Ui.Field<Panel>(view, "pnlSetMarkPosition");
                var tbXpos = Ui.Field<NumericUpDown>(view, "tbXpos");
                Assert.True(view.ManualMarkEnable);
                Assert.True(panel.Visible);
                // 640 by 480 puts the mark at the image centre, (320, 240).
                Assert.Equal(320, view.X);
                Assert.Equal(240, view.Y);

                // Reset so that only the callbacks caused by typing and Set are counted.
                calls = 0;
                tbXpos.Value = 100;
                Ui.Field<NumericUpDown>(view, "tbYpos").Value = 50;
                Ui.Field<Button>(view, "btnSet").PerformClick();
                Assert.Equal(100, view.X);
                Assert.Equal(50, view.Y);
                Assert.True(calls > 0);

                // While the marker is dragged the boxes follow it.
                var marker = Ui.Field<CogPointMarker>(view, "_manualMarker");
                tbXpos.Value = 7;
                // The event's delegate is invoked directly because only the declaring class can
                // raise an event; the box going from 7 back to 100 shows it follows the marker's
                // X.
                Ui.Field<CogDraggingEventHandler>(marker, "Dragging").Invoke(marker, new CogDraggingEventArgs());
                Assert.Equal(100, tbXpos.Value);

                view.CancelManualMark();
                Assert.False(view.ManualMarkEnable);
                Assert.False(panel.Visible);
                // Cancelling is expected to remove the "marker" group, so FindItem finds nothing
                // and gives -1.
                Assert.Equal(-1, Ui.Display(view).InteractiveGraphics.FindItem("marker", CogDisplayZOrderConstants.Front));

                // On an image wider than the boxes' range the boxes stop at its end.
                view.SetImage(new Bitmap(12000, 10));
                view.SetManualMark(() => { });
                // 12000 / 2 = 6000 stays in X, while the box shows 5000.
                Assert.Equal(6000, view.X);
                Assert.Equal(5000, tbXpos.Value);
            }
        }
    }
}
