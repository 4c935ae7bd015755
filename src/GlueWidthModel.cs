/*
 * Runs a glue-width inspection with the same flow as the thickness model. A public Run overload
 * checks its image, _run sets the width inputs between Enter and Leave, runs the tool block and
 * stores the rounded width and pass flag in InspectResult, and the output-image record of the last
 * run is returned. The Bitmap overload converts to an 8-bit grey image first.
 */
using System;
using System.Drawing;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ToolBlock;

using System.Windows.Forms;
using System.Drawing.Imaging;
using SamonLib;

namespace VisionKit
{
    public class GlueWidthModel : InspectionModel
    {
        SimpleHybirdLock hybirdLock;
        public GlueWidthModel(string name)
            : base(name)
        {
            hybirdLock = new SimpleHybirdLock();
        }
        private void _run(ICogImage image, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {

            hybirdLock.Enter();
            try
            {
                // The image terminal here is InputWidthImage, not the inputThicknessImage that
                // InspectionModel.SetInputImage writes.
                mToolBlock.Inputs["InputWidthImage"].Value = image;
                mToolBlock.Inputs["ScalePixel"].Value = scalePixel;
                mToolBlock.Inputs["Width_Min"].Value = standard_min;
                mToolBlock.Inputs["Width_Max"].Value = standard_max;
                mToolBlock.Inputs["OffsetValue"].Value = offset;
                mToolBlock.Run();

                // As in the thickness model, outputs are read inside the lock, so the results
                // belong to this run.
                inspectResult.Width = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Width_Measure"].Value), 3);
                // Rounding keeps three decimals; a null measure converts to 0 and a null flag to
                // false.
                inspectResult.WidthResult = Convert.ToBoolean(mToolBlock.Outputs["Measurement_Result"].Value);
            }
            finally
            {
                // Released in finally, so a throwing run leaves the lock free for the next call.
                hybirdLock.Leave();
            }
        }
        public override ICogRecord Run(Bitmap bitImage, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {            
            ICogRecord recordWidth = null;           
            if (bitImage == null)
            {
                Logger.Alarm("检测时传入图片无效");
                return recordWidth;
            }
           
            CogImage8Grey image = new CogImage8Grey(bitImage);
            if (mToolBlock != null)
            {
                try
                {
                    _run(image, scalePixel, standard_min, standard_max, offset,ref inspectResult);
                    // The returned record is the image-tool output from the last run, keyed by the
                    // tool's name in the .vpp.
                    recordWidth = mToolBlock.CreateLastRunRecord().SubRecords["CogIPOneImageTool1.OutputImage"];
                }
                catch (Exception ex)
                {
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    // recordWidth is still null here because it is assigned only after _run and
                    // the lookup both succeed.
                    return recordWidth;
                }
            }           
            return recordWidth;
        }

        public override ICogRecord Run(ICogImage image, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {
            ICogRecord recordWidth = null;
            if (image == null)
            {
                Logger.Alarm("检测时传入图片无效");
                return recordWidth;
            }      
            // Without a loaded tool block the method returns null and inspectResult keeps its
            // previous values.
            if (mToolBlock != null)
            {
                try
                {
                    _run(image, scalePixel, standard_min, standard_max, offset, ref inspectResult);
                    recordWidth = mToolBlock.CreateLastRunRecord().SubRecords["CogIPOneImageTool1.OutputImage"];
                }
                catch (Exception ex)
                {
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    return recordWidth;
                }
            }
            return recordWidth;
        }
    }

}
