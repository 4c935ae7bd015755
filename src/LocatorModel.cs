/*
 * Wraps a Cognex ToolBlock that finds a point in an 8-bit grey image, draws its line and circle
 * results on a CamView and returns pixel or calibrated coordinates. EditToolBlock builds the block
 * with fixed terminals if none exists and opens FormToolBlock, and SaveTooBlock writes it to a
 * .vpp file. Run and RunWithCalibation turn a Bitmap into a grey image. They either run the block
 * or take a point marked by hand on the view. Outside a manual mark they return nonzero only when
 * FindCount is positive and Score beats the minimum.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.ToolBlock;
using SamonLib;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace VisionKit
{
    /// <summary>
    /// The view and calibration tool are NonSerialized, so after deserialization they are null
    /// until SetCamView and SetCalibTool are called again. Of this class's own fields, only the
    /// score minimum is serialized.
    /// </summary>
    [Serializable]
    public class LocatorModel : VisionModel
    {
        [NonSerialized]
        private CamView _view;
        [NonSerialized]
        private CogCalibNPointToNPointTool _calibTool;
        /// <summary>
        /// A score must be strictly greater than this to count as found. With 0.6, a score of
        /// exactly 0.6 is NG.
        /// </summary>
        private float _scoreMin = 0.6f;

        public LocatorModel()
        {
        }

        public void SetCamView(CamView view)
        {
            _view = view;
        }

        public void SetCalibTool(CogCalibNPointToNPointTool calibTool)
        {
            _calibTool = calibTool;
        }

        /// <summary>
        /// 创建ToolBlock
        /// </summary>
        private void CreateToolBlock()
        {
            // An existing block is left as it is, terminals included. The terminal names added
            // here are the keys that Run and RunWithCalibation read back.
            if (mToolBlock == null)
            {
                //ToolBlock
                mToolBlock = new CogToolBlock();
                // The input takes a CogImage8Grey, which is the type both run methods build from
                // the Bitmap. Point_X, Point_Y, FindCount and Score are read as results, and
                // Circle, LineA and LineB are drawn.
                mToolBlock.Inputs.Add(new CogToolBlockTerminal("Image", typeof(Cognex.VisionPro.CogImage8Grey)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("Point_X", typeof(double)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("Point_Y", typeof(double)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("Circle", typeof(Cognex.VisionPro.CogCircle)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("LineA", typeof(Cognex.VisionPro.CogLine)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("LineB", typeof(Cognex.VisionPro.CogLine)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("Score", typeof(double)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("Error", typeof(string)));
                mToolBlock.Outputs.Add(new CogToolBlockTerminal("FindCount", typeof(int)));
            }
        }

        public void ReCallMark()
        {
            // Without a computed calibration nothing is drawn, so a hand-placed mark shows no text.
            if (_calibTool != null && _calibTool.Calibration.Calibrated)
            {
                // The computed transform maps calibrated to uncalibrated space, so its inverse
                // maps the view's marked pixel into calibrated coordinates.
                CogTransform2DLinear trans = _calibTool.Calibration.GetComputedUncalibratedFromCalibratedTransform() as CogTransform2DLinear;
                double x = 0;
                double y = 0;
                trans.Invert().MapPoint(_view.X, _view.Y, out x, out y);
                // Rounding to three decimals is for the text only, since nothing is returned. For
                // example, 12.34567 becomes 12.346.
                x = Math.Round(x, 3);
                y = Math.Round(y, 3);

                // Text rows are 100 apart. Rows px and py show the raw marked pixel, and mx and my
                // show the calibrated point.
                _view.ClearText();
                _view.WriteText(5, 100, "手动Mark", CogColorConstants.Green);
                _view.WriteText(5, 200, "px:" + _view.X.ToString(), CogColorConstants.Green);
                _view.WriteText(5, 300, "py:" + _view.Y.ToString(), CogColorConstants.Green);
                _view.WriteText(5, 400, "mx:" + x.ToString(), CogColorConstants.Green);
                _view.WriteText(5, 500, "my:" + y.ToString(), CogColorConstants.Green);
            }
        }

        public void CancelManualMark()
        {
            _view.CancelManualMark();
        }

        public void SetScoreMin(float score)
        {
            _scoreMin = score;
        }

        public bool IsManualMarkMode()
        {
            return _view.ManualMarkEnable;
        }

        /// <summary>
        /// 处理图片
        /// </summary>
        /// <param name="bitImage"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int RunWithCalibation(Bitmap bitImage, bool canManualMark, out double x, out double y)
        {
            // The outputs are zeroed first, so every early return reports (0, 0) with a result of
            // 0, which means not found.
            x = 0;
            y = 0;
            int foundFlag = 0;
            float score = 0;
            // A null image is logged and returns before the view is touched.
            if (bitImage == null)
            {
                Logger.Alarm("传入图片无效");
                return foundFlag;
            }
            // With no ToolBlock, nothing is drawn or logged, and 0 is returned.
            if (mToolBlock != null)
            {
                try
                {
                    if (bitImage != null)
                    {
                        // The image is shown before the manual mark check, so the frame is
                        // displayed even when the block is skipped.
                        CogImage8Grey cimage = new CogImage8Grey(bitImage);
                        if (_view != null)
                        {
                            _view.SetImage(cimage);
                        }
                        // A pending manual mark skips the ToolBlock completely. The marked pixel
                        // is mapped through a computed calibration without rounding, else it is
                        // returned as it is, and the display is not updated. _view must be set here.
                        if (_view.ManualMarkEnable)
                        {
                            foundFlag = 1;
                            //传入的图像坐标
                            x = _view.X;
                            y = _view.Y;
                            if (_calibTool != null && _calibTool.Calibration.Calibrated)
                            {
                                CogTransform2DLinear trans = _calibTool.Calibration.GetComputedUncalibratedFromCalibratedTransform() as CogTransform2DLinear;
                                double xCalib = 0, yCalib = 0;
                                trans.Invert().MapPoint(_view.X, _view.Y, out xCalib, out yCalib);
                                x = xCalib;
                                y = yCalib;
                            }
                            score = 1.0f;
                            return foundFlag;
                        }

                        // The block's point is rounded to three decimals in pixel space before any
                        // calibration is applied.
                        mToolBlock.Inputs["Image"].Value = cimage;
                        mToolBlock.Run();
                        x = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Point_X"].Value), 3);
                        y = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Point_Y"].Value), 3);
                        foundFlag = ConvertHelper.ToInt(mToolBlock.Outputs["FindCount"].Value);
                        score = ConvertHelper.ToFloat(mToolBlock.Outputs["Score"].Value);
                    }

                    // An "Image" output is not among the terminals CreateToolBlock adds. It is
                    // used only when it was added in the editor, and its value then replaces the
                    // input image on the view.
                    if (mToolBlock.Outputs.Contains("Image"))
                    {
                        if (mToolBlock.Outputs["Image"].Value != null)
                        {
                            if (_view != null)
                            {
                                _view.SetImage(mToolBlock.Outputs["Image"].Value as ICogImage);
                            }
                        }
                    }
                    // Graphics and text are cleared on every run, so the view shows only this
                    // result. The three graphic terminals below are each drawn only if present.
                    _view.ClearAllGraphics();
                    _view.ClearText();
                    if (mToolBlock.Outputs.Contains("LineA"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["LineA"].Value, "LineA");
                        }
                    }

                    if (mToolBlock.Outputs.Contains("LineB"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["LineB"].Value, "LineB");
                        }
                    }

                    if (mToolBlock.Outputs.Contains("Circle"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["Circle"].Value, "Circle");
                        }
                    }

                    // Example: with FindCount 1 and a minimum of 0.6, a score of 0.75 is OK. A
                    // score of 0.6 goes to the NG branch, where the result is reset to 0 even
                    // though the block found something.
                    if (foundFlag > 0 && score > _scoreMin)
                    {
                        _view.WriteText(5, 200, "px:" + x.ToString(), CogColorConstants.Green);
                        _view.WriteText(5, 300, "py:" + y.ToString(), CogColorConstants.Green);
                        // When calibrated, x and y are overwritten with calibrated values, so the
                        // caller gets calibrated coordinates. The pixel values are still shown in
                        // the px and py rows.
                        if (_calibTool != null && _calibTool.Calibration.Calibrated)
                        {
                            CogTransform2DLinear trans = _calibTool.Calibration.GetComputedUncalibratedFromCalibratedTransform() as CogTransform2DLinear;
                            double xCalib = 0, yCalib = 0;
                            // The pixel values mapped here have already been rounded to three
                            // decimals, and the calibrated result is rounded again.
                            trans.Invert().MapPoint(x, y, out xCalib, out yCalib);
                            x = Math.Round(xCalib, 3);
                            y = Math.Round(yCalib, 3);
                            _view.WriteText(5, 400, "mx:" + x.ToString(), CogColorConstants.Green);
                            _view.WriteText(5, 500, "my:" + y.ToString(), CogColorConstants.Green);
                            _view.WriteText(5, 600, "s:" + score.ToString(), CogColorConstants.Green);
                            _view.WriteText(5, 700, "OK", CogColorConstants.Green);
                        }
                        else
                        {
                            _view.WriteText(5, 400, "s:" + score.ToString(), CogColorConstants.Green);
                            _view.WriteText(5, 500, "OK", CogColorConstants.Green);
                        }
                    }
                    else
                    {
                        // The result is forced to 0 so callers see NG. When canManualMark is set,
                        // ReCallMark is handed to the view so it can redraw the mark text.
                        foundFlag = 0;
                        if (canManualMark) _view.SetManualMark(ReCallMark);
                        _view.WriteText(5, 700, "NG", CogColorConstants.Red);
                        _view.WriteText(5, 800, "s:" + score.ToString(), CogColorConstants.Red);
                    }
                    return foundFlag;
                }
                catch (Exception ex)
                {
                    // Any exception thrown while converting, running or drawing gives 0, NG in the
                    // top-left corner, and both an alarm and an error log entry.
                    foundFlag = 0;
                    _view.WriteText(5, 5, "NG", CogColorConstants.Red);
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    return foundFlag;
                }
            }
            return foundFlag;
        }

        /// <summary>
        /// 处理图片
        /// </summary>
        /// <param name="bitImage"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Run(Bitmap bitImage, out double x, out double y)
        {
            // Works like RunWithCalibation but never applies calibration, so coordinates stay in
            // pixels. Its text layout puts OK or NG at the top, followed by X, Y and Score.
            x = 0;
            y = 0;
            int foundFlag = 0;
            if (bitImage == null)
            {
                Logger.Alarm("传入图片无效");
                return foundFlag;
            }
            if (mToolBlock != null)
            {
                try
                {
                    if (bitImage != null)
                    {
                        CogImage8Grey cimage = new CogImage8Grey(bitImage);
                        if (_view != null)
                        {
                            _view.SetImage(cimage);
                        }
                        // The input is assigned before the manual mark check here, unlike
                        // RunWithCalibation. A manual mark still skips running the block.
                        mToolBlock.Inputs["Image"].Value = cimage;
                    }

                    // A manual mark returns the view's X and Y unrounded and draws no text.
                    if (_view.ManualMarkEnable)
                    {
                        foundFlag = 1;
                        x = _view.X;
                        y = _view.Y;
                        return foundFlag;
                    }

                    mToolBlock.Run();
                    x = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Point_X"].Value), 3);
                    y = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Point_Y"].Value), 3);
                    foundFlag = ConvertHelper.ToInt(mToolBlock.Outputs["FindCount"].Value);
                    float score = ConvertHelper.ToFloat(mToolBlock.Outputs["Score"].Value);
                    if (mToolBlock.Outputs.Contains("Image"))
                    {
                        if (mToolBlock.Outputs["Image"].Value != null)
                        {
                            if (_view != null)
                            {
                                _view.SetImage(mToolBlock.Outputs["Image"].Value as ICogImage);
                            }
                        }
                    }
                    // Only graphics are cleared before drawing here. The text is not cleared.
                    _view.ClearAllGraphics();
                    if (mToolBlock.Outputs.Contains("LineA"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["LineA"].Value, "LineA");
                        }
                    }

                    if (mToolBlock.Outputs.Contains("LineB"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["LineB"].Value, "LineB");
                        }
                    }

                    if (mToolBlock.Outputs.Contains("Circle"))
                    {
                        if (_view != null)
                        {
                            _view.AddGraphic((ICogGraphicInteractive)mToolBlock.Outputs["Circle"].Value, "Circle");
                        }
                    }

                    // The same strict comparison as RunWithCalibation applies. A found result at
                    // or below the minimum becomes NG with a result of 0.
                    if (foundFlag > 0 && score > _scoreMin)
                    {
                        _view.WriteText(5, 5, "OK", CogColorConstants.Green);
                        _view.WriteText(5, 200, "X:" + x.ToString(), CogColorConstants.Green);
                        _view.WriteText(5, 300, "Y:" + y.ToString(), CogColorConstants.Green);
                        _view.WriteText(5, 400, "Score:" + score.ToString(), CogColorConstants.Green);
                    }
                    else
                    {
                        foundFlag = 0;
                        _view.WriteText(5, 5, "NG", CogColorConstants.Red);
                        _view.WriteText(5, 200, "Score:" + score.ToString(), CogColorConstants.Red);
                    }
                    return foundFlag;
                }
                catch (Exception ex)
                {
                    foundFlag = 0;
                    _view.WriteText(5, 5, "NG", CogColorConstants.Red);
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    return foundFlag;
                }
            }
            return foundFlag;
        }

        /// <summary>
        /// 编辑ToolBlock
        /// </summary>
        public void EditToolBlock()
        {
            // _isEdited is reset before the dialog opens, so afterwards it shows whether this
            // editing session changed or ran the block. FormToolBlock can also set it through
            // SetIsEdited when the subject is replaced.
            CreateToolBlock();
            if (mToolBlock != null)
            {
                _isEdited = false;
                // The handlers are added on every call and never removed, so repeated edits
                // subscribe the same handlers again.
                mToolBlock.Changed += mToolBlock_Changed;
                mToolBlock.Ran += mToolBlock_Ran;
                // ShowDialog blocks until the form closes. Closing stores the editor's subject
                // into this model, and the form is then disposed.
                FormToolBlock frm = new FormToolBlock(this);
                frm.ShowDialog();
                frm.Dispose();
            }
        }

        private void mToolBlock_Ran(object sender, EventArgs e)
        {
            _isEdited = true;
        }

        private void mToolBlock_Changed(object sender, CogChangedEventArgs e)
        {
            _isEdited = true;
        }

        /// <summary>
        /// 保存ToolBlock
        /// </summary>
        /// <param name="mTemplateDirectory"></param>
        public void SaveTooBlock(string mTemplateDirectory)
        {
            // Example: the directory "Templates" and the name "Mark1" give "Templates/Mark1.vpp".
            // When there is no ToolBlock, neither the directory nor the file is created.
            string filePath = mTemplateDirectory + "/" + mName + ".vpp";
            if (mToolBlock != null)
            {
                if (!Directory.Exists(mTemplateDirectory))
                {
                    Directory.CreateDirectory(mTemplateDirectory);
                }
                CogSerializer.SaveObjectToFile(mToolBlock, filePath);
            }
        }

        /// <summary>
        /// True after the block raised Changed or Ran, or after SetIsEdited was called, since the
        /// last EditToolBlock call reset it.
        /// </summary>
        public bool IsEdited
        {
            get { return _isEdited; }
        }
    }
}
