/*
 * Loads the image named by the first argument, or makes a plain grey 640 by 480 one, calibrates,
 * ties a LocatorModel to the view and calibration, then lays out the form and blocks in the
 * message loop. The Run handler captures the image and form, so every click locates the mark in
 * the same bitmap and writes the result into the title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cognex.VisionPro.CalibFix;
using VisionKit;

namespace VisionKitDemo
{
    /// <summary>
    /// A CamView joined to a LocatorModel and a calibration: Recipe edits the recipe, Run locates
    /// the mark and puts the found flag and machine coordinates in the title.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Bitmap image = args.Length > 0 ? new Bitmap(args[0]) : GreyImage(640, 480);

            var view = new CamView { Dock = DockStyle.Fill };
            var calib = new CogCalibNPointToNPointTool();
            // Image pixel = 10 * machine millimetre + (100, 50).
            calib.Calibration.AddPointPair(100, 50, 0, 0);
            // With pixel = 10 × mm + (100, 50), pixel (150, 100) maps to machine (5, 5); three
            // pairs already fix an affine map, and the fourth agrees with them.
            calib.Calibration.AddPointPair(200, 50, 10, 0);
            calib.Calibration.AddPointPair(100, 150, 0, 10);
            calib.Calibration.AddPointPair(200, 150, 10, 10);
            calib.Calibration.Calibrate();
            var model = new LocatorModel { Name = "Mark" };
            model.SetCamView(view);
            model.SetCalibTool(calib);

            var form = new Form { Text = "VisionKit demo", ClientSize = new Size(800, 600) };
            var recipe = new Button { Text = "Recipe", Dock = DockStyle.Bottom };
            var run = new Button { Text = "Run", Dock = DockStyle.Bottom };
            recipe.Click += (s, e) => model.EditToolBlock();
            run.Click += (s, e) =>
            {
                // Per LocatorModelTests, passing true makes a failed search enter manual mark
                // mode, and a later run then returns 1 with the mark's coordinates without running
                // the recipe.
                int found = model.RunWithCalibation(image, true, out double x, out double y);
                form.Text = "found " + found + ", x " + x + ", y " + y;
            };
            // Added first, so it sits at the front of the z-order and is docked last: it fills
            // whatever the two bottom-docked buttons leave, and Recipe, added last, ends up
            // lowest.
            form.Controls.Add(view);
            form.Controls.Add(run);
            form.Controls.Add(recipe);

            view.SetImage(image);
            // The full width and height are passed, not the centre; per CamViewTests, 640 by 480
            // puts the cross through (320, 240).
            view.SetCrossCenter(image.Width, image.Height);
            Application.Run(form);
        }

        static Bitmap GreyImage(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            // Only the Graphics is disposed; the bitmap is returned to the caller, who owns it.
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Gray);
            }
            return bitmap;
        }
    }
}
