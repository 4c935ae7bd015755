/*
 * Adds tool-block persistence, editing and a default run to VisionModel. LoadToolBlock reads the
 * .vpp named after the model, or starts an empty tool block when none exists; EditToolBlock opens
 * the editor dialog and tracks whether the block changed or ran; SaveTooBlock writes it back to
 * the same path. Derived models override both Run overloads.
 */
using System;
using System.IO;
using System.Drawing;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ToolBlock;
using System.Windows.Forms;
using System.Drawing.Imaging;
using SamonLib;

namespace VisionKit
{
    public class InspectionModel : VisionModel
    {

 
        public InspectionModel(string name)
            : base()
        {
          this. mName = name;         
        }

        public CogToolBlock LoadToolBlock(String mTemplateDirectory)
        {
            // The directory is concatenated directly, so it needs a trailing separator:
            // "Templates\" and "GlueWidth" give "Templates\GlueWidth.vpp".
            string fileName = mTemplateDirectory + mName + ".vpp";
            if (File.Exists(fileName))
            {
                mToolBlock = (CogToolBlock)CogSerializer.LoadObjectFromFile(fileName, typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter));
                return mToolBlock;
            }
            else
            {
                // Replaces any previously held block even when no file exists.
                mToolBlock = new CogToolBlock();
                return mToolBlock;
            }
        }

        public virtual ICogRecord Run(Bitmap bitImage, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {
            // Base behaviour marks the width as failed and returns no record; thickness fields are
            // left as they were.
            inspectResult.WidthResult = false;
            return null;
        }


        public virtual ICogRecord Run(ICogImage image, double scalePixel, double standard_min, double standard_max, double offset, ref InspectResult inspectResult)
        {
            inspectResult.WidthResult = false;
            return null;
        }

        public void SetInputImage(Bitmap bitImage)
        {
            if (mToolBlock != null && bitImage != null)
            {
                CogImage8Grey cogImage = new CogImage8Grey(bitImage);
                // Always writes the thickness model's image terminal, whatever model this is.
                mToolBlock.Inputs["inputThicknessImage"].Value = cogImage;
            }
        }

        public void EditToolBlock()
        {
            if (mToolBlock != null)
            {
                // Reset before showing the dialog, so IsEdited afterwards reports only changes or
                // runs made during this edit session.
                _isEdited = false;

                mToolBlock.Changed += new CogChangedEventHandler(mToolBlock_Changed);
                mToolBlock.Ran += new EventHandler(mToolBlock_Ran);

                FormToolBlock dlg = new FormToolBlock(this);
          
                dlg.ShowDialog();
                // ShowDialog blocks until the editor closes, so disposing here happens only after
                // editing ends.
                dlg.Dispose();
           
            }
        }

        void mToolBlock_Ran(object sender, EventArgs e)
        {
            _isEdited = true;
        }

        void mToolBlock_Changed(object sender, CogChangedEventArgs e)
        {
            _isEdited = true;
        }

        private double pixelScale;

        public double PixelScale
        {
            get { return pixelScale; }
            set { pixelScale = value; }
        }
        private double offset;

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public void SaveTooBlock(String mTemplateDirectory)
        {
            // Built the same way as in LoadToolBlock, so a saved block is found again by the next
            // load.
            string fileName = mTemplateDirectory + mName + ".vpp";
            if (mToolBlock != null)
            {
                if (!Directory.Exists(mTemplateDirectory))
                {
                    Directory.CreateDirectory(mTemplateDirectory);
                }

              
                   CogSerializer.SaveObjectToFile(mToolBlock, fileName);
            }         
        }

    }           
}
