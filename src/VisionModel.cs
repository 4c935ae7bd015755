/*
 * Base state shared by the vision models: a name, the CogToolBlock that derived classes load, run
 * and save, and an edit flag.
 */
using System;

using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ToolBlock;
using Cognex.VisionPro.CalibFix;



namespace VisionKit
{
    [Serializable]
    public class VisionModel    //支持序列化
    {


        /// <summary>
        /// Set by SetIsEdited or by InspectionModel's change and run handlers; only EditToolBlock
        /// clears it.
        /// </summary>
        protected bool _isEdited = false;

        public bool IsEdited
        {
            get { return _isEdited; }
        }

        protected string mName = "";    //ＶＰＰ名称
        public string Name
        {
            get { return mName; }
            set { mName = value; }

        }
        public void SetIsEdited()
        {
            _isEdited = true;
        }

        protected CogToolBlock mToolBlock = null;    //工具块
        public CogToolBlock ToolBlock
        {
            get { return mToolBlock; }
            set { mToolBlock = value; }
        }

        public VisionModel() { }


    }
}
