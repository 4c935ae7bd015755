// Stand-in for Cognex VisionPro's display control (namespace Cognex.VisionPro.Display).
// It holds an image, a zoom and the graphics handed to it, but draws nothing and drives no camera:
// live display only sets LiveDisplayRunning.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cognex.VisionPro.Display
{
    public enum CogDisplayColorMapPredefinedConstants { None }
    public enum CogDisplayMouseWheelModeConstants { Zoom1 }
    public enum CogDisplayZOrderConstants { Front }
    public enum CogDisplayContentBitmapConstants { Display }

    /// <summary>Graphics in named groups, in the order they were added.</summary>
    public class CogGraphicCollection
    {
        private readonly List<ICogGraphic> _graphics = new List<ICogGraphic>();
        private readonly List<string> _groups = new List<string>();

        public int Count
        {
            get { return _graphics.Count; }
        }

        public ICogGraphic this[int index]
        {
            get { return _graphics[index]; }
        }

        /// <summary>A null graphic is not added.</summary>
        public void Add(ICogGraphic graphic, string groupName)
        {
            if (graphic == null)
                return;
            _graphics.Add(graphic);
            _groups.Add(groupName);
        }

        public void Add(ICogGraphicInteractive graphic, string groupName, bool checkForDuplicates)
        {
            if (checkForDuplicates && _graphics.Contains(graphic))
                return;
            Add(graphic, groupName);
        }

        /// <summary>The index of the front-most (last added) graphic of the group, or -1.</summary>
        public int FindItem(string groupName, CogDisplayZOrderConstants zOrder)
        {
            return _groups.LastIndexOf(groupName);
        }

        public void Remove(string groupName)
        {
            for (int i = _groups.Count - 1; i >= 0; i--)
            {
                if (_groups[i] == groupName)
                {
                    _groups.RemoveAt(i);
                    _graphics.RemoveAt(i);
                }
            }
        }

        public void Clear()
        {
            _graphics.Clear();
            _groups.Clear();
        }
    }

    public class CogDisplay : Control, ISupportInitialize
    {
        public Color ColorMapLowerClipColor { get; set; }
        public double ColorMapLowerRoiLimit { get; set; }
        public CogDisplayColorMapPredefinedConstants ColorMapPredefined { get; set; }
        public Color ColorMapUpperClipColor { get; set; }
        public double ColorMapUpperRoiLimit { get; set; }
        public CogDisplayMouseWheelModeConstants MouseWheelMode { get; set; }
        public double MouseWheelSensitivity { get; set; }
        public AxHost.State OcxState { get; set; }
        public ICogImage Image { get; set; }
        public double Zoom { get; set; } = 1;
        public CogGraphicCollection StaticGraphics { get; } = new CogGraphicCollection();
        public CogGraphicCollection InteractiveGraphics { get; } = new CogGraphicCollection();
        public bool LiveDisplayRunning { get; private set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>Sets Zoom so that the whole image fits the control.</summary>
        public void Fit(bool onlyShrink)
        {
            if (Image == null || Image.Width == 0 || Image.Height == 0)
                return;
            double zoom = Math.Min((double)Width / Image.Width, (double)Height / Image.Height);
            Zoom = onlyShrink ? Math.Min(zoom, 1) : zoom;
        }

        public void StartLiveDisplay(object acqFifo, bool ownAcqFifo)
        {
            LiveDisplayRunning = true;
        }

        public void StopLiveDisplay()
        {
            LiveDisplayRunning = false;
        }

        /// <summary>A blank bitmap of the display's size, at least 1 by 1.</summary>
        public Bitmap CreateContentBitmap(CogDisplayContentBitmapConstants content, object region, int maxSize)
        {
            return new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
        }
    }
}
