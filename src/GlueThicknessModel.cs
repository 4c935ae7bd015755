/*
 * Runs a glue-thickness inspection through the tool block inherited from InspectionModel. Each
 * public Run overload checks its image, then calls _run, which fills the tool block inputs, runs
 * it and copies the measured thickness and pass flag into the caller's InspectResult. The overload
 * then takes the output-image record from the last run. The Bitmap overload first converts the
 * bitmap to an 8-bit grey image, and the tool block must already be loaded with terminals of the
 * names used here.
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
    public class GlueThicknessModel : InspectionModel
    {
        /// <summary>
        /// Shared by every call to _run on this instance; Enter and Leave bracket the whole
        /// sequence of setting inputs, running and reading outputs.
        /// </summary>
        SimpleHybirdLock hybirdLock;
        public GlueThicknessModel(string name)
            : base(name)
        {
            hybirdLock = new SimpleHybirdLock();
        }
        private void _run(ICogImage image, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {

            hybirdLock.Enter();
            try
            {
                // Input and output names must match the terminals defined in the loaded .vpp; the
                // width model uses different ones.
                mToolBlock.Inputs["inputThicknessImage"].Value = image;
                mToolBlock.Inputs["ScalePixel"].Value = scalePixel;
                mToolBlock.Inputs["Thickness_Min"].Value = standard_min;
                mToolBlock.Inputs["Thickness_Max"].Value = standard_max;
                mToolBlock.Inputs["OffsetValue"].Value = offset;
                mToolBlock.Run();

                // Outputs are read inside the lock, so the results belong to this run. Rounding
                // keeps three decimals, for example 0.12345 becomes 0.123.
                inspectResult.Thickness = Math.Round(Convert.ToDouble(mToolBlock.Outputs["Thickness_Measure"].Value), 3);
                // A null output converts to false, so a missing result reads as a failure.
                inspectResult.ThicknessResult = Convert.ToBoolean(mToolBlock.Outputs["Total_Result"].Value);
            }
            finally
            {
                // Runs in finally, so an exception from the tool block still releases the lock
                // before it reaches the caller's catch.
                hybirdLock.Leave();
            }
        }
        public override ICogRecord Run(Bitmap bitImage, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {
            
            ICogRecord recordGlue = null;
            if (bitImage == null)
            {
                Logger.Alarm("检测时传入图片无效");
                return recordGlue;
            }
            CogImage8Grey image = new CogImage8Grey(bitImage);           
            if (mToolBlock != null)
            {
                try
                {
                    _run(image, scalePixel, standard_min, standard_max, offset,ref inspectResult);
                    // The sub-record key must name an image tool in the .vpp; an exception from
                    // this lookup is caught below like a run failure.
                    recordGlue = mToolBlock.CreateLastRunRecord().SubRecords["CogIPOneImageTool1.OutputImage"];

                }
                catch (Exception ex)
                {
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    // On failure the result may already hold a Thickness written before the
                    // exception.
                    return null;
                }

            }
          
            // Also null when no tool block is loaded, in which case inspectResult is left
            // untouched.
            return recordGlue;
        }

        public override ICogRecord Run(ICogImage image, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {
            ICogRecord recordGlue = null;
            if (image == null)
            {
                Logger.Alarm("检测时传入图片无效");
                return recordGlue;
            }
          
            if (mToolBlock != null)
            {
                try
                {
                    _run(image, scalePixel, standard_min, standard_max, offset,ref inspectResult);
                    recordGlue = mToolBlock.CreateLastRunRecord().SubRecords["CogIPOneImageTool1.OutputImage"];

                }
                catch (Exception ex)
                {
                    Logger.Alarm("图片处理错误:" + ex.Message);
                    Logger.Error("图片处理错误", ex);
                    return null;
                }

            }

            return recordGlue;
        }
    }

}
