/*
 * Tests the cone pipeline on synthetic stereo frames. Spheres are placed in 3D, projected through
 * two known camera matrices, drawn as bright discs into pinned byte frames, and passed to Cone,
 * ImageProcessor and Calibration. The checks cover triangulation back to 3D within a few
 * millimetres, pairing targets across cameras by geometry, region and mask handling, calibration
 * as a per-sphere mean, edits to Definition reaching the cone, and serializer round trips. xUnit
 * disposes the class after each test, which frees that test's pinned frames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using VALMEVIO.CV;
using Xunit;

namespace Tests.VisionCV
{
    public class ConeTests : IDisposable
    {
        // Two cameras with a focal length of 1000 pixels, the second 200 mm to the right of the first.
        static readonly double[,] ProjectionA = { { 1000, 0, 624, 0 }, { 0, 1000, 541, 0 }, { 0, 0, 1, 0 } };
        /// <summary>
        /// The -200000 is -1000 × 200, which puts camera B's centre at x = 200 mm. The sphere at
        /// (0, 0, 2000) lands at u = 624 in A and u = 524 in B, a disparity of 100 pixels.
        /// </summary>
        static readonly double[,] ProjectionB = { { 1000, 0, 624, -200000 }, { 0, 1000, 541, 0 }, { 0, 0, 1, 0 } };
        static readonly Calibration Calibration = new Calibration { ProjectionA = ProjectionA, ProjectionB = ProjectionB };
        // Listed in the order a frame is scanned: by image row.
        static readonly Point3D[] Spheres = { new Point3D(-100, -150, 1900), new Point3D(0, 0, 2000), new Point3D(150, 100, 2100) };

        /// <summary>
        /// The returned pointers stay valid only while their arrays are pinned, so the handles are
        /// kept until Dispose.
        /// </summary>
        readonly List<GCHandle> _pinned = new List<GCHandle>();

        public void Dispose() => _pinned.ForEach(h => h.Free());

        /// <summary>A pinned frame with a bright disc of radius 5 at each point's image.</summary>
        IntPtr Frame(double[,] projection, IEnumerable<Point3D> points)
        {
            // One byte per pixel, with rows of FrameWidth bytes.
            var frame = new byte[ImageProcessor.FrameWidth * ImageProcessor.FrameHeight];
            foreach (Point2D image in points.Select(p => Project(projection, p)))
            {
                double u = image.X;
                double v = image.Y;
                // Scans a 13 × 13 box around the projected point and sets to 255 each pixel within
                // distance 5 (squared distance at most 25) that lies inside the frame.
                for (int y = (int)v - 6; y <= (int)v + 6; y++)
                    for (int x = (int)u - 6; x <= (int)u + 6; x++)
                        if ((x - u) * (x - u) + (y - v) * (y - v) <= 25 && x >= 0 && y >= 0 && x < ImageProcessor.FrameWidth && y < ImageProcessor.FrameHeight)
                            frame[y * ImageProcessor.FrameWidth + x] = 255;
            }
            // Pinning keeps the array from moving, so its address can be handed on.
            GCHandle handle = GCHandle.Alloc(frame, GCHandleType.Pinned);
            _pinned.Add(handle);
            return handle.AddrOfPinnedObject();
        }

        static Point2D Project(double[,] projection, Point3D p)
        {
            // Multiplies by the 3 × 4 matrix and divides by w, which is the depth Z for these
            // matrices. For example, (0, 0, 2000) in A gives u = 624 · 2000 / 2000 = 624 and v =
            // 541.
            double w = projection[2, 0] * p.X + projection[2, 1] * p.Y + projection[2, 2] * p.Z + projection[2, 3];
            return new Point2D((projection[0, 0] * p.X + projection[0, 1] * p.Y + projection[0, 2] * p.Z + projection[0, 3]) / w,
                               (projection[1, 0] * p.X + projection[1, 1] * p.Y + projection[1, 2] * p.Z + projection[1, 3]) / w);
        }

        /// <summary>
        /// Both frames show the same points, one through each camera.
        /// </summary>
        bool Extract(Cone cone, params Point3D[] points) =>
            cone.ExtractPoints(Frame(ProjectionA, points), Frame(ProjectionB, points), Calibration);

        static Point3D Shifted(Point3D p, double dx) => new Point3D(p.X + dx, p.Y, p.Z);

        static void Near(Point3D expected, Point3D actual)
        {
            Assert.InRange(actual.X, expected.X - 3, expected.X + 3);
            Assert.InRange(actual.Y, expected.Y - 3, expected.Y + 3);
            // Depth is allowed twice the tolerance of X and Y. With f = 1000, a 200 mm baseline
            // and a disparity of 100 at Z = 2000, Z = 1000 · 200 / d, so a disparity of 99 gives
            // about 2020: a tenth of a pixel moves Z by about 2 mm.
            Assert.InRange(actual.Z, expected.Z - 6, expected.Z + 6);
        }

        [Fact]
        public void ExtractPoints_TriangulatesEachSphere()
        {
            using (var cone = new Cone())
            {
                // The first extraction gives one point per sphere, in the order of Spheres.
                Assert.True(Extract(cone, Spheres));
                Assert.Equal(3, cone.Spheres.Count);
                for (int i = 0; i < 3; i++)
                    Near(Spheres[i], Assert.Single(cone.Spheres[i]));
                Assert.Equal(3, cone.LastImagePointsA.Count);

                // Extracting the same spheres again adds a second point to each sphere.
                Assert.True(Extract(cone, Spheres));
                Assert.All(cone.Spheres, sphere => Assert.Equal(2, sphere.Count));

                // With one sphere fewer, the lists start over with two spheres of one point each.
                Assert.True(Extract(cone, Spheres.Take(2).ToArray()));
                Assert.Equal(2, cone.Spheres.Count);
                Assert.All(cone.Spheres, sphere => Assert.Single(sphere));

                // A frame with no spheres returns false and keeps the earlier spheres, but the
                // last image points are emptied.
                Assert.False(Extract(cone));
                Assert.Equal(2, cone.Spheres.Count);
                Assert.Empty(cone.LastImagePointsB);
            }
        }

        [Fact]
        public void Triangulate_PairsTheTargetsByGeometryNotByOrder()
        {
            // Camera B is rolled, so it sees the two spheres in the other row order; it also sees a stray spot.
            var rolled = new Calibration
            {
                ProjectionA = ProjectionA,
                ProjectionB = new double[,] { { 1000, 100, 624, -200000 }, { -100, 1000, 541, 0 }, { 0, 0, 1, 0 } }
            };
            // In camera A these land at u = 574 and 674, with v = 541 and 543.5.
            Point3D left = new Point3D(-100, 0, 2000), right = new Point3D(100, 5, 2000);
            var a = new List<Point2D> { Project(ProjectionA, left), Project(ProjectionA, right) };
            // Through the rolled matrix the right sphere's row is 538.5 and the left's is 546, so
            // B lists them in reverse; the stray spot at (900, 100) has no partner.
            var b = new List<Point2D> { new Point2D(900, 100), Project(rolled.ProjectionB, right), Project(rolled.ProjectionB, left) };

            // The points come back in A's order, with the unmatched spot dropped.
            PointCollection points = rolled.Triangulate(a, b);

            Assert.Equal(2, points.Count);
            foreach (var (expected, actual) in new[] { (left, points[0]), (right, points[1]) })
                Assert.True(Math.Abs(expected.X - actual.X) < 1 && Math.Abs(expected.Y - actual.Y) < 1 && Math.Abs(expected.Z - actual.Z) < 1);
        }

        [Fact]
        public void FindTargets_KeepsToTheRegionAndOutOfTheMask()
        {
            var processor = new ImageProcessor();
            IntPtr frame = Frame(ProjectionA, Spheres);
            var points = new List<Point2D>();
            // The region covers rows 500 to 1081. The first sphere's image is at row about 462,
            // outside it; the middle one is at 541 and the third at about 588.6.
            var bigRoi = new Rectangle(0, 500, 1248, 582);
            var smallRoi = Rectangle.Empty;
            // Next to an empty rectangle, the mask covers x 690 to 710 and y 580 to 600, which
            // holds the third sphere's disc near (695.4, 588.6). Only the middle sphere is left.
            var mask = new List<Rectangle> { new Rectangle(0, 0, 0, 0), new Rectangle(690, 580, 20, 20) };

            // With 1 as the count, the call succeeds and sets smallRoi to a box around the target
            // it found.
            Assert.True(processor.FindTargets(frame, ref points, ref bigRoi, ref smallRoi, ref mask, 1, false));
            Point2D found = Assert.Single(points);
            Assert.Equal((624, 541), ((int)Math.Round(found.X), (int)Math.Round(found.Y)));
            // 11 × 11 from (619, 536) spans 624 ± 5 and 541 ± 5, the disc's pixels.
            Assert.Equal(new Rectangle(619, 536, 11, 11), smallRoi);

            // With 2 as the count, the single target left in the region is too few.
            Assert.False(processor.FindTargets(frame, ref points, ref bigRoi, ref smallRoi, ref mask, 2, false));

            var outside = new Rectangle(0, 0, 1248, 400);
            // A region above all the discs finds nothing, and points is left empty.
            Assert.False(processor.FindTargets(frame, ref points, ref outside, ref smallRoi, ref mask, 1, true));
            Assert.Empty(points);
        }

        [Fact]
        public void Calibrate_DefinesTheConeByTheMeanOfEachSphere()
        {
            using (var cone = new Cone())
            {
                Extract(cone, Spheres);
                // Extracting with the spheres shifted 0, 10 and 20 mm in x gives each sphere three
                // points, whose mean is the 10 mm shift.
                Extract(cone, Spheres.Select(p => Shifted(p, 10)).ToArray());
                Extract(cone, Spheres.Select(p => Shifted(p, 20)).ToArray());

                cone.Calibrate();

                Assert.Equal(3, cone.Definition.Count);
                for (int i = 0; i < 3; i++)
                {
                    Near(Shifted(Spheres[i], 10), cone.Definition[i]);
                    // The definition's X equals the mean of the measured X to nine decimal places,
                    // not just a value near the true point.
                    Assert.Equal(cone.Spheres[i].Average(p => p.X), cone.Definition[i].X, 9);
                }
            }
        }

        [Fact]
        public void Definition_EditsReachTheNativeCone()
        {
            using (var cone = new Cone())
            {
                // This is the live collection, and each edit below shows up when Definition is
                // read again.
                PointCollection definition = cone.Definition;
                definition.Add(new Point3D(1, 2, 3));
                // The Z change is followed by ResetItem, which raises a notice for index 0 before
                // Definition is read again.
                definition[0].Z = 4;
                definition.ResetItem(0);
                Assert.Equal(4, Assert.Single(cone.Definition).Z);

                definition.RemoveAt(0);
                Assert.Empty(cone.Definition);
            }
        }

        /// <summary>
        /// The serializer is told about the convention enum as a known type.
        /// </summary>
        static readonly Type[] KnownTypes = { typeof(AngleConvention) };

        [Fact]
        public void ConeAndReference_ReadBackWhatTheSerializerWrote()
        {
            var cone = new Cone { Name = "Front left", Convention = AngleConvention.ZYX };
            Assert.Equal(AngleConvention.ZYX, cone.Convention);
            Extract(cone, Spheres);
            cone.Calibrate();

            var xml = new XDocument();
            using (var writer = xml.CreateWriter())
                new DataContractSerializer(typeof(Cone), KnownTypes).WriteObject(writer, cone);
            // The root is renamed to "CalDot" before LoadFromXml reads it.
            xml.Root.Name = "CalDot";
            using (Cone loaded = Cone.LoadFromXml(xml.Root))
            {
                Assert.Equal("Front left", loaded.Name);
                Assert.Equal(AngleConvention.ZYX, loaded.Convention);
                // The calibrated definition survives the round trip.
                Assert.Equal(cone.Definition.Select(p => p.Z), loaded.Definition.Select(p => p.Z));

                // The loaded cone can still measure: one frame of spheres shifted 20 mm, then
                // Calibrate, gives those positions.
                Assert.True(Extract(loaded, Spheres.Select(p => Shifted(p, 20)).ToArray()));
                loaded.Calibrate();
                for (int i = 0; i < 3; i++)
                    Near(Shifted(Spheres[i], 20), loaded.Definition[i]);
            }

            var reference = new Reference();
            reference.RefCoords.Add(new Point3D(1, 2, 3));
            reference.TargetCoords.Add(new Point3D(4, 5, 6));
            var stream = new MemoryStream();
            new DataContractSerializer(typeof(Reference)).WriteObject(stream, reference);
            stream.Position = 0;
            // Reference makes its own round trip through a memory stream.
            var read = (Reference)new DataContractSerializer(typeof(Reference)).ReadObject(stream);
            Assert.Equal((1.0, 2.0, 3.0), (read.RefCoords[0].X, read.RefCoords[0].Y, read.RefCoords[0].Z));
            // TargetCoords comes back empty, unlike RefCoords, so after this Add it holds one
            // point.
            read.TargetCoords.Add(new Point3D(4, 5, 6));
            Assert.Single(read.TargetCoords);

            // Dispose can be called twice on each object without throwing.
            cone.Dispose();
            cone.Dispose();
            reference.Dispose();
            reference.Dispose();
            read.Dispose();
        }
    }
}
