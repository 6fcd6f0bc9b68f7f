using System;
using System.Collections.Generic;
using System.Drawing;

namespace VALMEVIO.CV
{
    /// <summary>What FindTargets reads of its settings.</summary>
    public class ImageProcessorSettings
    {
        /// <summary>A pixel brighter than this belongs to a target.</summary>
        public byte Threshold { get; set; } = 128;
    }

    /// <summary>
    /// Finds the bright targets in an 8-bit grey frame of 1248 x 1082 pixels, one byte a pixel.
    /// </summary>
    public class ImageProcessor : IDisposable
    {
        public const int FrameWidth = 1248;
        public const int FrameHeight = 1082;

        public ImageProcessorSettings Settings { get; set; } = new ImageProcessorSettings();

        /// <summary>
        /// Each connected blob of pixels inside bigRoi (or inside smallRoi too, with
        /// searchSmallRoi), outside the mask rectangles and brighter than the threshold is one
        /// target at its centroid, in frame pixels, listed in the order the frame is scanned. The
        /// small region becomes the box about the targets found.
        /// </summary>
        /// <returns>Whether at least minTargets targets were found.</returns>
        public unsafe bool FindTargets(IntPtr image, ref List<Point2D> points, ref Rectangle bigRoi, ref Rectangle smallRoi,
                                       ref List<Rectangle> mask, int minTargets, bool searchSmallRoi)
        {
            byte* pixels = (byte*)image;
            Rectangle region = Rectangle.Intersect(bigRoi, new Rectangle(0, 0, FrameWidth, FrameHeight));
            if (searchSmallRoi)
                region.Intersect(smallRoi);

            var seen = new bool[FrameWidth * FrameHeight];
            var targets = new List<Point2D>();
            Rectangle box = Rectangle.Empty;
            var stack = new Stack<int>();
            for (int y = region.Top; y < region.Bottom; y++)
                for (int x = region.Left; x < region.Right; x++)
                {
                    if (!Passes(pixels, x, y, region, mask, seen))
                        continue;

                    // Flood fill of the blob, four-connected.
                    double sumX = 0, sumY = 0;
                    int count = 0, left = x, top = y, right = x, bottom = y;
                    seen[y * FrameWidth + x] = true;
                    stack.Push(y * FrameWidth + x);
                    while (stack.Count > 0)
                    {
                        int p = stack.Pop(), px = p % FrameWidth, py = p / FrameWidth;
                        sumX += px;
                        sumY += py;
                        count++;
                        left = Math.Min(left, px);
                        right = Math.Max(right, px);
                        top = Math.Min(top, py);
                        bottom = Math.Max(bottom, py);
                        foreach (var (nx, ny) in new[] { (px - 1, py), (px + 1, py), (px, py - 1), (px, py + 1) })
                            if (Passes(pixels, nx, ny, region, mask, seen))
                            {
                                seen[ny * FrameWidth + nx] = true;
                                stack.Push(ny * FrameWidth + nx);
                            }
                    }

                    targets.Add(new Point2D(sumX / count, sumY / count));
                    var blob = Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
                    box = box.IsEmpty ? blob : Rectangle.Union(box, blob);
                }

            points = targets;
            if (targets.Count > 0)
                smallRoi = box;
            return targets.Count >= minTargets;
        }

        private unsafe bool Passes(byte* pixels, int x, int y, Rectangle region, List<Rectangle> mask, bool[] seen)
        {
            if (!region.Contains(x, y) || seen[y * FrameWidth + x] || pixels[y * FrameWidth + x] <= Settings.Threshold)
                return false;
            foreach (Rectangle masked in mask)
                if (masked.Contains(x, y))
                    return false;
            return true;
        }

        public void Dispose()
        {
        }
    }
}
