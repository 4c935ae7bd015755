/*
 * Shows images on a Cognex display, either as an ICogImage or as a Bitmap converted to 8-bit grey,
 * and overlays a dotted center cross, text labels and caller-supplied interactive graphics. It can
 * also start or stop live acquisition. For manual marking, SetManualMark shows a draggable point
 * marker and the X/Y boxes. Each Changed event of the marker runs the caller's callback and
 * refreshes the boxes, the Set button moves the marker to the typed values, and CancelManualMark
 * removes it again. Graphics are kept in named groups ("cross_dot", "text", "marker"), so each
 * feature can be cleared on its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cognex.VisionPro.Display;
using Cognex.VisionPro;
using SamonLib;

namespace VisionKit
{
    public partial class CamView : UserControl
    {
        /// <summary>
        /// One marker is reused across every SetManualMark and CancelManualMark cycle; its handlers
        /// are attached once in the constructor, so enabling the mark again does not stack
        /// handlers.
        /// </summary>
        CogPointMarker _manualMarker = new CogPointMarker();
        /// <summary>
        /// Set on the caller's thread before any marshalled UI work, so ManualMarkEnable reports
        /// the request even while that work is still queued.
        /// </summary>
        bool _manualMarkEnable;
        bool _measurementResult;
        public CamView()
        {
            InitializeComponent();
            MeasurementResult = false;
            _manualMarker.Changed += new CogChangedEventHandler(_manualMarker_Changed);
            _manualMarker.Dragging += new CogDraggingEventHandler(_manualMarker_Dragging);
        }

        /// <summary>
        /// Supplied by SetManualMark and left in place by CancelManualMark; it runs on every
        /// Changed event of the marker, before the boxes are refreshed.
        /// </summary>
        System.Action _callBack;
        void _manualMarker_Changed(object sender, CogChangedEventArgs e)
        {
            _callBack?.Invoke();
            DisplayPosition();
        }

        /// <summary>
        /// Dragging only refreshes the boxes, so they follow the marker live; the callback waits
        /// for Changed.
        /// </summary>
        void _manualMarker_Dragging(object sender, Cognex.VisionPro.CogDraggingEventArgs e)
        {
            DisplayPosition();
        }

        public void SetImage(ICogImage image)
        {
            if (cogDisplay0.Image != null)
            {
                cogDisplay0.Image = null;
            }
            cogDisplay0.Image = image;
            cogDisplay0.Fit(false);
        }

        /// <summary>
        /// Replaces every static graphic, not only an earlier cross. For example, 640 by 480 gives
        /// a horizontal line at y=240 from x 0 to 640 and a vertical line at x=320 from y 0 to 480,
        /// both in group "cross_dot".
        /// </summary>
        public void SetCrossCenter(double width, double height)
        {
            cogDisplay0.StaticGraphics.Clear();

            double centerX = width / 2;
            double centerY = height / 2;

            var hLine = new CogLine();
            hLine.LineStyle = CogGraphicLineStyleConstants.Dot;
            hLine.Color = CogColorConstants.Silver;
            hLine.Selected = false;
            var vLine = new CogLine();
            vLine.LineStyle = CogGraphicLineStyleConstants.Dot;
            vLine.Selected = false;
            vLine.Color = CogColorConstants.Silver;

            hLine.SetFromStartXYEndXY(0, centerY, width, centerY);
            vLine.SetFromStartXYEndXY(centerX, 0, centerX, height);

            cogDisplay0.StaticGraphics.Add(hLine, "cross_dot");
            cogDisplay0.StaticGraphics.Add(vLine, "cross_dot");
        }

        /// <summary>
        /// Runs on the UI thread. It clears all interactive graphics, so text, the marker and added
        /// graphics vanish with each new bitmap. Any exception is swallowed, which can leave the
        /// graphics cleared and the previous image shown.
        /// </summary>
        void displayImage(Bitmap image)
        {
            try
            {
                cogDisplay0.InteractiveGraphics.Clear();
                cogDisplay0.Image = new CogImage8Grey(image);
                cogDisplay0.Fit(false);
            }
            catch { }
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread the work is queued with BeginInvoke and
        /// this returns before the image is shown, so the bitmap must stay usable until then.
        /// </summary>
        public void SetImage(Bitmap image)
        {
            if (cogDisplay0.InvokeRequired)
            {
                cogDisplay0.BeginInvoke((Action)(() => displayImage(image)));
            }
            else
            {
                displayImage(image);
            }
        }

        /// <summary>
        /// Graphics added under the same group name accumulate and can be removed together by that
        /// name.
        /// </summary>
        public void AddGraphic(ICogGraphicInteractive graphicInteractive, string groupName)
        {
            cogDisplay0.InteractiveGraphics.Add(graphicInteractive, groupName, true);
        }

        public void SetZoom(float value)
        {
            cogDisplay0.Zoom = value;
        }

        public void SetFit()
        {
            cogDisplay0.Fit(false);
        }

        public bool MeasurementResult
        {
            get => _measurementResult;
            set => _measurementResult = value;
        }

        /// <summary>
        /// Removes the whole "text" group, i.e. every label WriteText added. The FindItem check
        /// skips Remove when no label exists.
        /// </summary>
        public void ClearText()
        {
            int index = cogDisplay0.InteractiveGraphics.FindItem("text", CogDisplayZOrderConstants.Front);

            if (index > -1)
                cogDisplay0.InteractiveGraphics.Remove("text");
        }

        public void ClearAllGraphics()
        {
            cogDisplay0.InteractiveGraphics.Clear();
        }

        /// <summary>
        /// Each call adds a new non-interactive label at (x, y) to the "text" group without
        /// removing earlier ones; ClearText removes them all.
        /// </summary>
        public void WriteText(double x, double y, string text, CogColorConstants fontColor)
        {
            var label = new CogGraphicLabel
            {
                GraphicDOFEnableBase = CogGraphicDOFConstants.None,
                Interactive = false,
                Font = new Font("5", 16),
                Color = fontColor,
                Alignment = CogGraphicLabelAlignmentConstants.TopLeft
            };

            label.SetXYText(x, y, text);

            cogDisplay0.InteractiveGraphics.Add(label, "text", true);
        }

        public void StopLiveDisplay()
        {
            cogDisplay0.StopLiveDisplay();
        }

        /// <summary>
        /// Works as a toggle. If live display is already running, it is only stopped and the given
        /// FIFO is not started. A null FIFO returns without stopping anything.
        /// </summary>
        public void StartLiveDisplay(object AcqFifo)
        {
            if (AcqFifo == null)  return;
            if (cogDisplay0.LiveDisplayRunning)
            {
                cogDisplay0.StopLiveDisplay();
            }
            else
            {
                cogDisplay0.StartLiveDisplay(AcqFifo, false);
            }
        }

        private void cogDisplay0_Resize(object sender, EventArgs e)
        {
            // Rebuilds the display content bitmap after every size change, and releases it.
            cogDisplay0.CreateContentBitmap(CogDisplayContentBitmapConstants.Display, null, 0).Dispose();
        }

        /// <summary>
        /// The zoom form gets the current parent through OldParent before this control is moved
        /// into it. ShowDialog blocks until the form closes, and then the form is disposed.
        /// </summary>
        private void cogDisplay0_DoubleClick(object sender, EventArgs e)
        {
            FormZoom zoom = new FormZoom();
            zoom.OldParent = this.Parent;
            zoom.Content = this;
            this.Parent = zoom;

            zoom.ShowDialog();
            zoom.Dispose();
        }

        /// <summary>
        /// Must run on the UI thread. With an image, the marker is centered using integer division
        /// (641 wide gives X 320); without one, it keeps its last position. Setting X and Y can
        /// raise Changed, so the callback may run during this setup.
        /// </summary>
        void initManualMark()
        {
            _manualMarker.SizeInScreenPixels = 30;
            _manualMarker.Interactive = true;
            _manualMarker.GraphicDOFEnableBase = CogGraphicDOFConstants.All;

            if (cogDisplay0.Image != null)
            {
                _manualMarker.X = cogDisplay0.Image.Width / 2;
                _manualMarker.Y = cogDisplay0.Image.Height / 2;
            }

            _manualMarker.Color = CogColorConstants.Yellow;
            _manualMarker.SelectedColor = CogColorConstants.Red;
            _manualMarker.LineWidthInScreenPixels = 3;

            // The FindItem check keeps a repeated SetManualMark from adding the same marker twice.
            if (cogDisplay0.InteractiveGraphics.FindItem("marker", CogDisplayZOrderConstants.Front) < 0)
                cogDisplay0.InteractiveGraphics.Add(_manualMarker, "marker", false);

            pnlSetMarkPosition.Visible = true;

            DisplayPosition();
        }

        /// <summary>
        /// Calling it again replaces the callback and re-centers the marker on the current image.
        /// </summary>
        public void SetManualMark(System.Action callBack)
        {
            _manualMarkEnable = true;
            _callBack = callBack;

            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => { initManualMark(); }));
            }
            else
            {
                initManualMark();
            }
        }

        /// <summary>
        /// Only removes the marker and hides the boxes. The marker keeps its last position, so X
        /// and Y still return it, and the callback stays set.
        /// </summary>
        public void CancelManualMark()
        {
            _manualMarkEnable = false;

            if (InvokeRequired)
            {
                BeginInvoke((Action)(() =>
                {
                    int index = cogDisplay0.InteractiveGraphics.FindItem("marker", CogDisplayZOrderConstants.Front);
                    if (index > -1) cogDisplay0.InteractiveGraphics.Remove("marker");
                    pnlSetMarkPosition.Visible = _manualMarkEnable;
                }));
            }
            else
            {
                int index = cogDisplay0.InteractiveGraphics.FindItem("marker", CogDisplayZOrderConstants.Front);
                if (index > -1) cogDisplay0.InteractiveGraphics.Remove("marker");
                pnlSetMarkPosition.Visible = _manualMarkEnable;
            }
        }

        /// <summary>
        /// Rounded to three decimals to match the boxes' DecimalPlaces; for example, 123.45678
        /// becomes 123.457.
        /// </summary>
        public double X
        {
            get
            {
                return Math.Round(_manualMarker.X, 3);
            }
        }

        public double Y
        {
            get
            {
                return Math.Round(_manualMarker.Y, 3);
            }
        }

        public bool ManualMarkEnable
        {
            get
            {
                return _manualMarkEnable;
            }
        }

        /// <summary>
        /// A marker coordinate beyond the boxes' range of -5000 to 5000 is shown at the nearest end
        /// of that range.
        /// </summary>
        void DisplayPosition()
        {
            // The clamp matters because NumericUpDown.Value throws ArgumentOutOfRangeException
            // outside Minimum..Maximum. For example, X=6200.5 shows 5000.000.
            tbXpos.Value = Math.Min(Math.Max((decimal)_manualMarker.X, tbXpos.Minimum), tbXpos.Maximum);
            tbYpos.Value = Math.Min(Math.Max((decimal)_manualMarker.Y, tbYpos.Minimum), tbYpos.Maximum);
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Both boxes are read first: moving X raises Changed, which writes the old Y back.
            double y = (double)tbYpos.Value;
            // Each assignment can raise Changed, so one click may run the callback twice.
            _manualMarker.X = (double)tbXpos.Value;
            _manualMarker.Y = y;
        }
    }
}
