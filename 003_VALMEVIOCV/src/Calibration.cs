using System.Collections.Generic;
using System.Drawing;
using System.Linq;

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
        /// The 3D point of each target of image A that has a partner in image B, in image A's order.
        /// Of all the A-B pairs the one whose point projects back closest to both image points is
        /// matched first, then the next best of the unused targets, so each target is used once.
        /// </summary>
        public PointCollection Triangulate(List<Point2D> a, List<Point2D> b)
        {
            var pairs = new List<(double error, int i, int j, Point3D point)>();
            for (int i = 0; i < a.Count; i++)
                for (int j = 0; j < b.Count; j++)
                {
                    Point3D point = Triangulate(a[i], b[j]);
                    pairs.Add((Reprojection(ProjectionA, point, a[i]) + Reprojection(ProjectionB, point, b[j]), i, j, point));
                }

            var matched = new Point3D[a.Count];
            var usedB = new bool[b.Count];
            foreach (var pair in pairs.OrderBy(p => p.error))
                if (matched[pair.i] == null && !usedB[pair.j])
                {
                    matched[pair.i] = pair.point;
                    usedB[pair.j] = true;
                }

            var points = new PointCollection();
            foreach (Point3D point in matched.Where(p => p != null))
                points.Add(point);
            return points;
        }

        /// <summary>
        /// The 3D point of a matched pair of image points, by linear triangulation: the least
        /// squares solution of the four equations u * P3 - P1 = 0, v * P3 - P2 = 0 of both cameras.
        /// </summary>
        private Point3D Triangulate(Point2D a, Point2D b)
        {
            var rows = new List<double[]>();
            foreach (var (p, point) in new[] { (ProjectionA, a), (ProjectionB, b) })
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
            return new Point3D(x[0], x[1], x[2]);
        }

        /// <summary>The squared distance in pixels from the image of a 3D point to an image point.</summary>
        private static double Reprojection(double[,] p, Point3D point, Point2D image)
        {
            double[] h = new double[3];
            for (int r = 0; r < 3; r++)
                h[r] = p[r, 0] * point.X + p[r, 1] * point.Y + p[r, 2] * point.Z + p[r, 3];
            double du = h[0] / h[2] - image.X;
            double dv = h[1] / h[2] - image.Y;
            return du * du + dv * dv;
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
