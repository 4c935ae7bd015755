// Stand-in for Cognex VisionPro (namespace Cognex.VisionPro): images, graphics, records,
// serialization and a 2-D linear transform, with only the members that VisionKit calls.
// Plain data and arithmetic do the real work; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Cognex.VisionPro
{
    public interface ICogImage
    {
        int Width { get; }
        int Height { get; }
    }

    /// <summary>An 8-bit grey image; the stand-in keeps the size only.</summary>
    [Serializable]
    public class CogImage8Grey : ICogImage
    {
        public CogImage8Grey(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public enum CogColorConstants { Silver, Green, Red, Yellow }
    public enum CogGraphicLineStyleConstants { Dot }
    public enum CogGraphicLabelAlignmentConstants { TopLeft }
    public enum CogGraphicDOFConstants { None, All }
    public enum CogSerializationOptionsConstants { None }

    public class CogChangedEventArgs : EventArgs { }
    public class CogDraggingEventArgs : EventArgs { }
    public delegate void CogChangedEventHandler(object sender, CogChangedEventArgs e);
    public delegate void CogDraggingEventHandler(object sender, CogDraggingEventArgs e);

    public interface ICogGraphic { }
    public interface ICogGraphicInteractive : ICogGraphic { }

    [Serializable]
    public class CogLine : ICogGraphicInteractive
    {
        public CogGraphicLineStyleConstants LineStyle { get; set; }
        public CogColorConstants Color { get; set; }
        public bool Selected { get; set; }
        public double StartX { get; private set; }
        public double StartY { get; private set; }
        public double EndX { get; private set; }
        public double EndY { get; private set; }

        public void SetFromStartXYEndXY(double startX, double startY, double endX, double endY)
        {
            StartX = startX;
            StartY = startY;
            EndX = endX;
            EndY = endY;
        }
    }

    /// <summary>
    /// This circle carries no centre or radius, unlike VisionPro's CogCircle, which holds both.
    /// </summary>
    [Serializable]
    public class CogCircle : ICogGraphicInteractive { }

    [Serializable]
    public class CogGraphicLabel : ICogGraphicInteractive
    {
        public CogGraphicDOFConstants GraphicDOFEnableBase { get; set; }
        public bool Interactive { get; set; }
        public Font Font { get; set; }
        public CogColorConstants Color { get; set; }
        public CogGraphicLabelAlignmentConstants Alignment { get; set; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public string Text { get; private set; }

        public void SetXYText(double x, double y, string text)
        {
            X = x;
            Y = y;
            Text = text;
        }
    }

    /// <summary>A point marker; setting X or Y raises Changed. Dragging is raised by a display,
    /// which this stand-in does not draw.</summary>
    [Serializable]
    public class CogPointMarker : ICogGraphicInteractive
    {
        private double _x;
        private double _y;

        [field: NonSerialized]
        public event CogChangedEventHandler Changed;
        [field: NonSerialized]
        public event CogDraggingEventHandler Dragging;

        public double X
        {
            get { return _x; }
            set { _x = value; Changed?.Invoke(this, new CogChangedEventArgs()); }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; Changed?.Invoke(this, new CogChangedEventArgs()); }
        }

        public int SizeInScreenPixels { get; set; }
        public bool Interactive { get; set; }
        public CogGraphicDOFConstants GraphicDOFEnableBase { get; set; }
        public CogColorConstants Color { get; set; }
        public CogColorConstants SelectedColor { get; set; }
        public int LineWidthInScreenPixels { get; set; }
    }

    public interface ICogRecord
    {
        /// <summary>Indexed by key; a missing key throws KeyNotFoundException.</summary>
        IReadOnlyDictionary<string, ICogRecord> SubRecords { get; }
    }

    public static class CogSerializer
    {
        public static void SaveObjectToFile(object obj, string path)
        {
            SaveObjectToFile(obj, path, typeof(BinaryFormatter), CogSerializationOptionsConstants.None);
        }

        /// <summary>
        /// The options argument is ignored here, whereas VisionPro's serializer uses it to leave
        /// chosen parts out of the saved file.
        /// </summary>
        public static void SaveObjectToFile(object obj, string path, Type formatterType, CogSerializationOptionsConstants options)
        {
            using (var stream = File.Create(path))
            {
                ((IFormatter)Activator.CreateInstance(formatterType)).Serialize(stream, obj);
            }
        }

        public static object LoadObjectFromFile(string path)
        {
            return LoadObjectFromFile(path, typeof(BinaryFormatter));
        }

        public static object LoadObjectFromFile(string path, Type formatterType)
        {
            using (var stream = File.OpenRead(path))
            {
                return ((IFormatter)Activator.CreateInstance(formatterType)).Deserialize(stream);
            }
        }
    }

    /// <summary>The affine map x' = a*x + b*y + c, y' = d*x + e*y + f.</summary>
    [Serializable]
    public class CogTransform2DLinear
    {
        private readonly double _a, _b, _c, _d, _e, _f;

        public CogTransform2DLinear(double a, double b, double c, double d, double e, double f)
        {
            _a = a; _b = b; _c = c; _d = d; _e = e; _f = f;
        }

        public CogTransform2DLinear Invert()
        {
            double det = _a * _e - _b * _d;
            if (det == 0)
                throw new InvalidOperationException("The transform is singular.");
            return new CogTransform2DLinear(_e / det, -_b / det, (_b * _f - _e * _c) / det,
                                            -_d / det, _a / det, (_d * _c - _a * _f) / det);
        }

        public void MapPoint(double x, double y, out double mappedX, out double mappedY)
        {
            mappedX = _a * x + _b * y + _c;
            mappedY = _d * x + _e * y + _f;
        }
    }
}
