using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ToolBlock;
using Xunit;

// Windows Forms under Mono wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VisionKit.Tests
{
    internal static class Ui
    {
        /// <summary>A shown form holding a docked CamView, as a station holds it.</summary>
        public static Form Host(out CamView view)
        {
            var form = new Form { Width = 800, Height = 600 };
            view = new CamView { Dock = DockStyle.Fill };
            form.Controls.Add(view);
            form.Show();
            return form;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static CogDisplay Display(CamView view)
        {
            return Field<CogDisplay>(view, "cogDisplay0");
        }

        public static string[] Labels(CamView view)
        {
            var graphics = Display(view).InteractiveGraphics;
            return Enumerable.Range(0, graphics.Count).Select(i => graphics[i]).OfType<CogGraphicLabel>().Select(l => l.Text).ToArray();
        }

        /// <summary>Runs act on the next open form of type T, from inside its modal loop.</summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>A recipe with the named terminals; play computes its outputs on each run, as its tools would.</summary>
        public static CogToolBlock Recipe(string[] inputs, string[] outputs, Action<CogToolBlock> play)
        {
            var block = new CogToolBlock();
            foreach (var name in inputs)
                block.Inputs.Add(new CogToolBlockTerminal(name, typeof(object)));
            foreach (var name in outputs)
                block.Outputs.Add(new CogToolBlockTerminal(name, typeof(object)));
            block.Ran += (s, e) => play(block);
            return block;
        }
    }
}
