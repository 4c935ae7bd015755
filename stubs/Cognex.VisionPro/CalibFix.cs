// Stand-in for Cognex VisionPro's N-point calibration (namespace Cognex.VisionPro.CalibFix):
// a real least-squares affine fit from point pairs.
using System;
using System.Collections.Generic;

namespace Cognex.VisionPro.CalibFix
{
    [Serializable]
    public class CogCalibNPointToNPoint
    {
        private readonly List<double[]> _pairs = new List<double[]>();
        private CogTransform2DLinear _calibratedToUncalibrated;

        public bool Calibrated
        {
            get { return _calibratedToUncalibrated != null; }
        }

        public void AddPointPair(double uncalibratedX, double uncalibratedY, double calibratedX, double calibratedY)
        {
            _pairs.Add(new[] { calibratedX, calibratedY, uncalibratedX, uncalibratedY });
            _calibratedToUncalibrated = null;
        }

        /// <summary>Fits the affine map from calibrated to uncalibrated points by least squares.</summary>
        public void Calibrate()
        {
            if (_pairs.Count < 3)
                throw new InvalidOperationException("At least three point pairs are needed.");
            // Normal equations: M * p = r for p = (a, b, c) of x' and (d, e, f) of y'.
            var m = new double[3, 3];
            var rx = new double[3];
            var ry = new double[3];
            foreach (var p in _pairs)
            {
                double[] v = { p[0], p[1], 1 };
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                        m[i, j] += v[i] * v[j];
                    rx[i] += v[i] * p[2];
                    ry[i] += v[i] * p[3];
                }
            }
            double[] px = Solve(m, rx);
            double[] py = Solve(m, ry);
            _calibratedToUncalibrated = new CogTransform2DLinear(px[0], px[1], px[2], py[0], py[1], py[2]);
        }

        public CogTransform2DLinear GetComputedUncalibratedFromCalibratedTransform()
        {
            if (!Calibrated)
                throw new InvalidOperationException("Not calibrated.");
            return _calibratedToUncalibrated;
        }

        // Cramer's rule for a 3 by 3 system.
        private static double[] Solve(double[,] m, double[] r)
        {
            double det = Det(m, null, -1);
            if (det == 0)
                throw new InvalidOperationException("The point pairs are collinear.");
            return new[] { Det(m, r, 0) / det, Det(m, r, 1) / det, Det(m, r, 2) / det };
        }

        // The determinant of m with column col replaced by r (none when col is -1).
        private static double Det(double[,] m, double[] r, int col)
        {
            Func<int, int, double> a = (i, j) => j == col ? r[i] : m[i, j];
            return a(0, 0) * (a(1, 1) * a(2, 2) - a(1, 2) * a(2, 1))
                 - a(0, 1) * (a(1, 0) * a(2, 2) - a(1, 2) * a(2, 0))
                 + a(0, 2) * (a(1, 0) * a(2, 1) - a(1, 1) * a(2, 0));
        }
    }

    [Serializable]
    public class CogCalibNPointToNPointTool
    {
        public CogCalibNPointToNPoint Calibration { get; set; } = new CogCalibNPointToNPoint();
    }
}
