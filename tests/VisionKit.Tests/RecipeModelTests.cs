/*
 * Exercises the recipe models from outside: inspection models save and load their tool block under
 * the model name, open it in a FormToolBlock editor and track edits, and the glue width and
 * thickness models run a recipe on an image and fill an InspectResult. Recipes come from
 * Ui.Recipe, whose Ran handler computes outputs in place of real tools, and editor checks run from
 * Ui.WhenShown while the editor's modal loop is open. InspectResult's text format is checked
 * separately.
 */
using System;
using System.Drawing;
using System.IO;
using Cognex.VisionPro;
using Cognex.VisionPro.ToolBlock;
using SamonLib;
using Xunit;

namespace VisionKit.Tests
{
    public class RecipeModelTests
    {
        /// <summary>
        /// Order matters: Measuring reads index 0 as the image, 2 and 3 as the limits, and the
        /// missing-input check expects index 2 in the log.
        /// </summary>
        static readonly string[] WidthInputs = { "InputWidthImage", "ScalePixel", "Width_Min", "Width_Max", "OffsetValue" };
        static readonly string[] ThicknessInputs = { "inputThicknessImage", "ScalePixel", "Thickness_Min", "Thickness_Max", "OffsetValue" };

        /// <summary>Plays a measuring recipe: image width times scale plus offset, checked against min and max.</summary>
        static CogToolBlock Measuring(string[] inputs, string measure, string pass)
        {
            return Ui.Recipe(inputs, new[] { measure, pass }, b =>
            {
                // With a 100-pixel-wide image, scale 0.0123456 and offset 0.1 this gives 1.33456.
                double value = ((ICogImage)b.Inputs[inputs[0]].Value).Width * (double)b.Inputs["ScalePixel"].Value
                    + (double)b.Inputs["OffsetValue"].Value;
                b.Outputs[measure].Value = value;
                // Both limits are inclusive, so a value equal to the minimum or the maximum still
                // passes.
                b.Outputs[pass].Value = value >= (double)b.Inputs[inputs[2]].Value && value <= (double)b.Inputs[inputs[3]].Value;
            });
        }

        static string TempDir()
        {
            // The trailing separator lets a name be appended directly, as dir + "sub" does, to
            // give a path inside this folder.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void RecipeFilesSaveAndLoadByModelName()
        {
            string dir = TempDir();
            var model = new InspectionModel("A") { ToolBlock = Measuring(WidthInputs, "Width_Measure", "Measurement_Result") };
            // Model A is saved into dir, so a later load by name A finds it.
            model.SaveTooBlock(dir);

            var loaded = new InspectionModel("A").LoadToolBlock(dir);
            Assert.True(Array.TrueForAll(WidthInputs, loaded.Inputs.Contains));
            Assert.True(loaded.Outputs.Contains("Width_Measure") && loaded.Outputs.Contains("Measurement_Result"));
            // Only A was saved, so B loads a block without A's recipe inputs.
            Assert.False(new InspectionModel("B").LoadToolBlock(dir).Inputs.Contains("ScalePixel"));

            var locator = new LocatorModel { Name = "L", ToolBlock = new CogToolBlock() };
            // The folder is passed without a trailing separator, yet the file is expected inside
            // it, named after the locator.
            locator.SaveTooBlock(dir + "sub");
            Assert.True(File.Exists(Path.Combine(dir + "sub", "L.vpp")));
        }

        [Fact]
        public void InspectionModelEditFlagsChangesAndAdoptsASwappedSubject()
        {
            var model = new InspectionModel("A") { ToolBlock = new CogToolBlock() };
            var original = model.ToolBlock;
            bool editorOnBlock = false, editedByChange = false;
            // The callback runs inside EditToolBlock's modal loop, so it sees the editor while the
            // model is being edited.
            Ui.WhenShown<FormToolBlock>(f =>
            {
                // The editor shows the model's own block, and opening it does not mark the model
                // as edited.
                editorOnBlock = Ui.Field<CogToolBlockEditV2>(f, "cogToolBlockEdit").Subject == original && !model.IsEdited;
                original.Inputs.Add(new CogToolBlockTerminal("Extra", typeof(double)));
                editedByChange = model.IsEdited;
                f.Close();
            });
            model.EditToolBlock();
            Assert.True(editorOnBlock);
            Assert.True(editedByChange);
            Assert.Same(original, model.ToolBlock);

            var swapped = new CogToolBlock();
            bool editedBySwap = false;
            Ui.WhenShown<FormToolBlock>(f =>
            {
                bool before = model.IsEdited;
                // Assigning a new subject is taken up by the model at once and flags it as edited.
                Ui.Field<CogToolBlockEditV2>(f, "cogToolBlockEdit").Subject = swapped;
                editedBySwap = !before && model.IsEdited && model.ToolBlock == swapped;
                f.Close();
            });
            model.EditToolBlock();
            Assert.True(editedBySwap);
            Assert.Same(swapped, model.ToolBlock);
        }

        [Fact]
        public void LocatorModelEditGivesDefaultTerminalsFlagsRunsAndCopiesTheSubjectBackOnClose()
        {
            var model = new LocatorModel { Name = "L" };
            var other = new CogToolBlock();
            CogToolBlock edited = null;
            bool editedByRun = false;
            // The model starts with no block, so the editor must be given one with the default
            // locator terminals.
            Ui.WhenShown<FormToolBlock>(f =>
            {
                var editor = Ui.Field<CogToolBlockEditV2>(f, "cogToolBlockEdit");
                edited = editor.Subject;
                bool before = model.IsEdited;
                // Running the block alone, with no terminal change, is enough to flag the model as
                // edited.
                edited.Run();
                editedByRun = !before && model.IsEdited;
                // With no block in the model a swapped subject is not adopted, only copied back on close.
                model.ToolBlock = null;
                editor.Subject = other;
                f.Close();
            });
            model.EditToolBlock();

            Assert.True(edited.Inputs.Contains("Image"));
            foreach (var name in new[] { "Point_X", "Point_Y", "Circle", "LineA", "LineB", "Score", "Error", "FindCount" })
                Assert.True(edited.Outputs.Contains(name), name);
            Assert.True(editedByRun);
            Assert.Same(other, model.ToolBlock);
        }

        static void AssertMeasures(InspectionModel model, Func<InspectResult, double> value, Func<InspectResult, bool> pass)
        {
            var result = new InspectResult();
            // Arguments are image, scale, min, max, offset: 100 × 0.0123456 + 0.1 = 1.33456,
            // reported as 1.335 and within 1.0 to 2.0.
            model.Run(new Bitmap(100, 10), 0.0123456, 1.0, 2.0, 0.1, ref result);
            Assert.Equal(1.335, value(result));
            Assert.True(pass(result));

            // 200 × 0.0123456 + 0.1 = 2.56912 gives 2.569, above the maximum of 2.0, so it fails.
            model.Run(new CogImage8Grey(new Bitmap(200, 10)), 0.0123456, 1.0, 2.0, 0.1, ref result);
            Assert.Equal(2.569, value(result));
            Assert.False(pass(result));

            Assert.Null(model.Run((Bitmap)null, 0.0123456, 0, 9, 0.1, ref result));
            Assert.Null(model.Run((ICogImage)null, 0.0123456, 0, 9, 0.1, ref result));
            // A null image returns null and leaves the earlier result untouched.
            Assert.Equal(2.569, value(result));
        }

        static void AssertMissingInputIsLogged(InspectionModel model, string[] inputs)
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // The length read here lets the later check look only at text logged by this run.
            int logged = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            var result = new InspectResult();
            // The recipe lacks the limit and offset inputs, so the model's attempt to set them
            // must fail and be logged.
            model.ToolBlock = Ui.Recipe(new[] { inputs[0], "ScalePixel" }, new string[0], b => { });
            Assert.Null(model.Run(new Bitmap(10, 10), 1, 0, 9, 0, ref result));
            // inputs[2] is the minimum terminal, the first missing one the model is expected to
            // report.
            Assert.Contains("No terminal named " + inputs[2], File.ReadAllText(log).Substring(logged));
        }

        [Fact]
        public void GlueWidthModelRunsTheRecipe()
        {
            var model = new GlueWidthModel("W") { ToolBlock = Measuring(WidthInputs, "Width_Measure", "Measurement_Result") };
            AssertMeasures(model, r => r.Width, r => r.WidthResult);
            AssertMissingInputIsLogged(model, WidthInputs);
        }

        [Fact]
        public void GlueThicknessModelRunsTheRecipe()
        {
            var model = new GlueThicknessModel("T") { ToolBlock = Measuring(ThicknessInputs, "Thickness_Measure", "Total_Result") };
            AssertMeasures(model, r => r.Thickness, r => r.ThicknessResult);
            AssertMissingInputIsLogged(model, ThicknessInputs);
        }

        [Fact]
        public void InspectResultReportsTheSelectedContentAfterTheSide()
        {
            var thickness = new InspectResult { Side = "L", Content = InspectContent.GlueThickness, ThicknessResult = true, Thickness = 0.123 };
            // Side comes first, then the content's label with OK or NG and the measured value.
            Assert.Equal("L胶厚OK,厚度:0.123", thickness.ToString());
            thickness.ThicknessResult = false;
            thickness.Bubble = true;
            thickness.Overflow = true;
            // For thickness, defect flags follow after a full-width comma, with bubble before
            // overflow.
            Assert.Equal("L胶厚NG,厚度:0.123，气泡，缺胶、溢胶", thickness.ToString());

            var width = new InspectResult { Side = "R", Content = InspectContent.GlueWidth, WidthResult = true, Width = 1.5 };
            Assert.Equal("R胶宽OK,宽度:1.5", width.ToString());
            width.WidthResult = false;
            width.Wave = true;
            // For width, the wave flag is appended after an ASCII comma.
            Assert.Equal("R胶宽NG,宽度:1.5,波浪", width.ToString());
        }
    }
}
