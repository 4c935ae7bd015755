/*
 * Holds the outcome of one glue inspection. The inspection models write the measured width or
 * thickness and their pass flags, and the station, product, date string, side and defect flags are
 * plain properties for the caller to fill. ToString turns the fields that belong to Content into
 * one readable line.
 */
using System.Collections.Generic;

namespace VisionKit
{
    public class InspectResult
    {
        /// <summary>
        /// Created once in the constructor; the Values property exposes this same list, so callers
        /// add to and clear it rather than replace it.
        /// </summary>
        private List<double> _values;

        /// <summary>
        /// Chooses which branch of ToString runs; any value other than GlueThickness or GlueWidth
        /// yields only Side.
        /// </summary>
        private SamonLib.InspectContent _content;

        public SamonLib.InspectContent Content
        {
            get { return _content; }
            set { _content = value; }
        }
        private int _StationNo;

        public int StationNo
        {
            get { return _StationNo; }
            set { _StationNo = value; }
        }
        private string _CurrentProductNo;
        public string CurrentProductNo
        {
            get { return _CurrentProductNo; }
            set { _CurrentProductNo = value; }
        }

        private string _yyMMdd;

        public string yyMMdd
        {
            get { return _yyMMdd; }
            set { _yyMMdd = value; }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; }
        }

        private string _Side;
        public string Side
        {
            get { return _Side; }
            set { _Side = value; }
        }

        private bool _WidthResult;

        public bool WidthResult
        {
            get { return _WidthResult; }
            set { _WidthResult = value; }
        }
       

        private bool _ThicknessResult;

        public bool ThicknessResult
        {
            get { return _ThicknessResult; }
            set { _ThicknessResult = value; }
        }
        private bool _IsPreCheck;

        public bool IsPreCheck
        {
            get { return _IsPreCheck; }
            set { _IsPreCheck = value; }
        }       

        /// <summary>
        /// Filled by GlueWidthModel, rounded to three decimals.
        /// </summary>
        private double _Width;

        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private double _Thickness;

        public double Thickness
        {
            get { return _Thickness; }
            set { _Thickness = value; }
        }

        private double _OriginThickness;

        public double OriginThickness
        {
            get { return _OriginThickness; }
            set { _OriginThickness = value; }
        }
        private bool _Bubble;
        public bool Bubble
        {
            get { return _Bubble; }
            set { _Bubble = value; }
        }


        private bool _Overflow;

        public bool Overflow
        {
            get { return _Overflow; }
            set { _Overflow = value; }
        }

        private bool _Wave;

        public bool Wave
        {
            get { return _Wave; }
            set { _Wave = value; }
        }


        public List<double> Values
        {
            get { return _values; }
        }

        public InspectResult()
        {
            _values = new List<double>();
        }

        /// <summary>
        /// Starts from Side and appends the section for Content. Example: Side "L", Content
        /// GlueThickness, ThicknessResult true, Thickness 0.123 and Bubble true give
        /// "L胶厚OK,厚度:0.123，气泡". Bubble and Overflow are printed only for thickness, Wave only for
        /// width.
        /// </summary>
        public override string ToString()
        {
            // If Side is null and Content matches neither branch, null is returned; otherwise a
            // null Side is treated as empty by the concatenation.
            string r = Side;
            if (this.Content == SamonLib.InspectContent.GlueThickness)
            {
                if (this.ThicknessResult)
                    r += "胶厚OK";
                else
                    r += "胶厚NG";

                // The number uses the current culture's default double formatting.
                r += ",厚度:" + this.Thickness;
                if (this.Bubble)
                {
                    r += "，气泡";
                }

                if (this.Overflow)
                {
                    r += "，缺胶、溢胶";
                }

            }
            if (this.Content == SamonLib.InspectContent.GlueWidth)
            {
                if (this.WidthResult)
                    r += "胶宽OK";
                else
                    r += "胶宽NG";

                r += ",宽度:" + this.Width;

                if (this.Wave)
                {
                    r += ",波浪";
                }


            }
            return r;
        }
    }
}
