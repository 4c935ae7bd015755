/*
 * Checks LocatorModel against a recipe with no vision tools whose Ran handler copies the fields
 * below into its outputs, so each test sets the find count, score and point before a run and reads
 * back what the model made of them. The constructor calibrates pixel = 10 × machine + (100, 50)
 * and joins the model to a hosted view; xUnit builds a fresh instance for every test and calls
 * Dispose after it, so field changes never leak between tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.ToolBlock;
using Xunit;

namespace VisionKit.Tests
{
    public class LocatorModelTests : IDisposable
    {
        readonly Form _form;
        readonly CamView _view;
        readonly LocatorModel _model = new LocatorModel { Name = "Mark" };
        readonly CogCalibNPointToNPointTool _calib = new CogCalibNPointToNPointTool();
        /// <summary>
        /// Counts recipe runs, so a test can show that a manual-mark run skips the recipe.
        /// </summary>
        int _runs;
        // What the recipe finds on its next run.
        double _pointX = 150.12345, _pointY = 100;
        int _findCount = 1;
        double _score = 0.9;

        public LocatorModelTests()
        {
            _form = Ui.Host(out _view);
            // Image pixel = 10 * machine point + (100, 50).
            _calib.Calibration.AddPointPair(100, 50, 0, 0);
            _calib.Calibration.AddPointPair(200, 50, 10, 0);
            _calib.Calibration.AddPointPair(100, 150, 0, 10);
            _calib.Calibration.AddPointPair(200, 150, 10, 10);
            _calib.Calibration.Calibrate();
            // Outputs are rewritten on each run, so a field changed between runs takes effect on
            // the next one.
            _model.ToolBlock = Ui.Recipe(new[] { "Image" }, new[] { "Point_X", "Point_Y", "FindCount", "Score", "LineA", "LineB", "Circle" }, b =>
            {
                _runs++;
                b.Outputs["Point_X"].Value = _pointX;
                b.Outputs["Point_Y"].Value = _pointY;
                b.Outputs["FindCount"].Value = _findCount;
                b.Outputs["Score"].Value = _score;
                b.Outputs["LineA"].Value = new CogLine();
                b.Outputs["LineB"].Value = new CogLine();
                b.Outputs["Circle"].Value = new CogCircle();
            });
            _model.SetCamView(_view);
            _model.SetCalibTool(_calib);
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        [Fact]
        public void RunWithCalibationMapsAFoundMarkToMachineCoordinates()
        {
            Assert.Equal(1, _model.RunWithCalibation(new Bitmap(640, 480), false, out double x, out double y));
            // Pixel (150.12345, 100) maps to ((150.12345 − 100) / 10, (100 − 50) / 10) =
            // (5.012345, 5), expected rounded to 5.012.
            Assert.Equal(5.012, x);
            Assert.Equal(5, y);
            Assert.Contains("OK", Ui.Labels(_view));
            // Besides the labels the display holds three graphics, the two lines and the circle
            // from the outputs.
            Assert.Equal(3, Ui.Display(_view).InteractiveGraphics.Count - Ui.Labels(_view).Length);

            _model.SetCalibTool(null);
            Assert.Equal(1, _model.RunWithCalibation(new Bitmap(640, 480), false, out x, out y));
            // With no calibration the pixel point comes back, rounded to three decimals: 150.12345
            // gives 150.123.
            Assert.Equal(150.123, x);
            Assert.Equal(100, y);
            Assert.Contains("OK", Ui.Labels(_view));
        }

        [Fact]
        public void RunWithCalibationFallsBackToAManualMark()
        {
            _findCount = 0;
            Assert.Equal(0, _model.RunWithCalibation(new Bitmap(640, 480), false, out _, out _));
            Assert.Contains("NG", Ui.Labels(_view));
            // With the manual flag false a failed search leaves manual mark mode off.
            Assert.False(_model.IsManualMarkMode());

            _findCount = 1;
            _score = 0.6;
            // The default minimum rejects a score of 0.6, and a minimum of 0.5 accepts it.
            Assert.Equal(0, _model.RunWithCalibation(new Bitmap(640, 480), false, out _, out _));
            _model.SetScoreMin(0.5f);
            Assert.Equal(1, _model.RunWithCalibation(new Bitmap(640, 480), false, out _, out _));
            _model.SetScoreMin(0.6f);

            // 0.6 against 0.6f still fails; 0.6f widened to double is slightly above 0.6, so this
            // alone does not show whether the limit is inclusive.
            Assert.Equal(0, _model.RunWithCalibation(new Bitmap(640, 480), true, out _, out _));
            Assert.True(_model.IsManualMarkMode());
            _model.ReCallMark();
            // The mark starts at the image centre (320, 240), which maps to ((320 − 100) / 10,
            // (240 − 50) / 10) = (22, 19).
            Assert.Equal(new[] { "手动Mark", "px:320", "py:240", "mx:22", "my:19" }, Ui.Labels(_view));

            int runs = _runs;
            Assert.Equal(1, _model.RunWithCalibation(new Bitmap(640, 480), true, out double x, out double y));
            Assert.Equal(22, x, 6);
            Assert.Equal(19, y, 6);
            // The run count is unchanged, so with a manual mark pending the recipe does not run.
            Assert.Equal(runs, _runs);

            // Without a computed calibration ReCallMark draws nothing and the mark comes back in pixels.
            _model.SetCalibTool(new CogCalibNPointToNPointTool());
            _view.ClearText();
            _model.ReCallMark();
            Assert.Empty(Ui.Labels(_view));
            _model.SetCalibTool(null);
            Assert.Equal(1, _model.RunWithCalibation(new Bitmap(640, 480), true, out x, out y));
            Assert.Equal(320, x);
            Assert.Equal(240, y);

            _model.CancelManualMark();
            Assert.False(_model.IsManualMarkMode());
        }

        [Fact]
        public void RunReturnsThePixelPointOrTheManualMark()
        {
            // Run returns the pixel point rounded to three decimals and never applies the
            // calibration.
            Assert.Equal(1, _model.Run(new Bitmap(640, 480), out double x, out double y));
            Assert.Equal(150.123, x);
            Assert.Equal(100, y);
            Assert.Contains("OK", Ui.Labels(_view));

            _score = 0.6;
            Assert.Equal(0, _model.Run(new Bitmap(640, 480), out _, out _));
            Assert.Contains("NG", Ui.Labels(_view));

            _view.SetManualMark(() => { });
            // A manual mark set straight on the view overrides the failing score and gives its
            // centre (320, 240).
            Assert.Equal(1, _model.Run(new Bitmap(640, 480), out x, out y));
            Assert.Equal(320, x);
            Assert.Equal(240, y);
        }

        static float ScoreMin(LocatorModel model)
        {
            // The minimum has no getter, so the test reads the private field to check it survives
            // copying.
            return Ui.Field<float>(model, "_scoreMin");
        }

        [Fact]
        public void UtilSavesLoadsAndCopiesAModel()
        {
            _model.SetScoreMin(0.8f);
            string file = Path.GetTempFileName();
            Util.SaveObjectToFile(_model, file);
            // Both the file round trip and DeepCopy must keep the name, the recipe's terminals and
            // the minimum score.
            foreach (var copy in new[] { Util.LoadObjectFromFile<LocatorModel>(file), Util.DeepCopy(_model) })
            {
                Assert.Equal("Mark", copy.Name);
                Assert.True(copy.ToolBlock.Inputs.Contains("Image") && copy.ToolBlock.Outputs.Contains("Score"));
                Assert.Equal(0.8f, ScoreMin(copy));
            }

            string missing = file + ".missing";
            // Assert.Throws matches the exact type, so the message must come from a plain
            // Exception.
            Assert.Equal(missing + " does not exist.", Assert.Throws<Exception>(() => Util.LoadObjectFromFile<LocatorModel>(missing)).Message);
            Util.SaveObjectToFile(new CogToolBlock(), file);
            // A file holding another type fails with a cast message instead of returning null.
            Assert.Equal("Unable to cast archived object to LocatorModel", Assert.Throws<Exception>(() => Util.LoadObjectFromFile<LocatorModel>(file)).Message);

            Assert.Throws<ArgumentNullException>(() => Util.DeepCopy<LocatorModel>(null));
            // With the second argument false, a null source gives null instead of throwing.
            Assert.Null(Util.DeepCopy<LocatorModel>(null, false));
        }
    }
}
