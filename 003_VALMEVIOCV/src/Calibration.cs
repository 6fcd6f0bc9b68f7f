using System.Collections.Generic;
using System.Drawing;

namespace VALMEVIO.CV
{
    /// <summary>
    /// The calibration of a camera pair: the 3 x 4 projection matrix of each camera.
    /// </summary>
    public class Calibration
    {
        public double[,] ProjectionA { get; set; } = new double[3, 4];
        public double[,] ProjectionB { get; set; } = new double[3, 4];

        /// <summary>The calibration grid's columns (Width) and rows (Height).</summary>
        public Size NominalSize { get; set; }

        public CalibrationSettings Settings { get; set; } = new CalibrationSettings();

        /// <summary>
        /// The 3D point of each matched pair of image points, by linear triangulation: the least
        /// squares solution of the four equations u * P3 - P1 = 0, v * P3 - P2 = 0 of both cameras.
        /// </summary>
        public PointCollection Triangulate(List<Point2D> a, List<Point2D> b)
        {
            var points = new PointCollection();
            for (int n = 0; n < a.Count && n < b.Count; n++)
            {
                var rows = new List<double[]>();
                foreach (var (p, point) in new[] { (ProjectionA, a[n]), (ProjectionB, b[n]) })
                    for (int r = 0; r < 2; r++)
                    {
                        double coord = r == 0 ? point.X : point.Y;
                        var row = new double[4];
                        for (int c = 0; c < 4; c++)
                            row[c] = coord * p[2, c] - p[r, c];
                        rows.Add(row);
                    }

                // Normal equations M x = v for x = (X, Y, Z), with the fourth column on the right.
                var m = new double[3, 4];
                foreach (double[] row in rows)
                    for (int i = 0; i < 3; i++)
                        for (int j = 0; j < 4; j++)
                            m[i, j] += row[i] * (j < 3 ? row[j] : -row[3]);

                double[] x = Solve(m);
                points.Add(new Point3D(x[0], x[1], x[2]));
            }
            return points;
        }

        /// <summary>Gauss-Jordan elimination with partial pivoting of a 3 x 3 system, augmented.</summary>
        private static double[] Solve(double[,] m)
        {
            for (int col = 0; col < 3; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 3; r++)
                    if (System.Math.Abs(m[r, col]) > System.Math.Abs(m[pivot, col]))
                        pivot = r;
                for (int c = 0; c < 4; c++)
                {
                    double t = m[col, c];
                    m[col, c] = m[pivot, c];
                    m[pivot, c] = t;
                }
                for (int r = 0; r < 3; r++)
                {
                    if (r == col)
                        continue;
                    double f = m[r, col] / m[col, col];
                    for (int c = col; c < 4; c++)
                        m[r, c] -= f * m[col, c];
                }
            }
            return new[] { m[0, 3] / m[0, 0], m[1, 3] / m[1, 1], m[2, 3] / m[2, 2] };
        }
    }

    /// <summary>The calibration grid to capture: its size and the number of targets on it.</summary>
    public class CalibrationSettings
    {
        public Size NominalSize { get; set; }

        public int Targets { get; set; }
    }
}
