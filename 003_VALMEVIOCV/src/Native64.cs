using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VALMEVIO.CV.Native64
{
    /// <summary>
    /// A run of 3D points in unmanaged memory: X, Y and Z of each point in turn.
    /// </summary>
    internal unsafe struct Points
    {
        public int Count;
        public double* Xyz;

        public Point3D this[int index] => new Point3D(Xyz[3 * index], Xyz[3 * index + 1], Xyz[3 * index + 2]);

        /// <summary>Replaces the points held with copies of these.</summary>
        public void Set(IList<Point3D> points)
        {
            Free();
            Xyz = (double*)Module1.@new((ulong)(3 * sizeof(double) * points.Count));
            Count = points.Count;
            for (int i = 0; i < Count; i++)
            {
                Xyz[3 * i] = points[i].X;
                Xyz[3 * i + 1] = points[i].Y;
                Xyz[3 * i + 2] = points[i].Z;
            }
        }

        public void Free()
        {
            Module1.delete(Xyz);
            Xyz = null;
            Count = 0;
        }
    }

    /// <summary>
    /// The native cone: its angle convention first, then its definition and the points observed
    /// for each sphere.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    internal unsafe struct Cone
    {
        public int Convention;
        public Points Definition;
        public int SphereCount;
        public Points* Spheres;

        public void SetSpheres(SphereCollection spheres)
        {
            FreeSpheres();
            Spheres = (Points*)Module1.@new((ulong)(sizeof(Points) * spheres.Count));
            SphereCount = spheres.Count;
            for (int i = 0; i < SphereCount; i++)
                Spheres[i].Set(spheres[i]);
        }

        public void FreeSpheres()
        {
            for (int i = 0; i < SphereCount; i++)
                Spheres[i].Free();
            Module1.delete(Spheres);
            Spheres = null;
            SphereCount = 0;
        }
    }

    /// <summary>
    /// The native reference: target coordinates and reference points.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 160)]
    internal struct Reference
    {
        public Points Targets;
        public Points Refs;
    }
}

namespace VALMEVIO.CV
{
    /// <summary>
    /// The native functions of the library, in unmanaged memory.
    /// </summary>
    internal static unsafe class Module1
    {
        /// <summary>A zeroed block of the given size.</summary>
        public static void* @new(ulong size)
        {
            byte* block = (byte*)Marshal.AllocHGlobal((System.IntPtr)(long)size);
            for (ulong i = 0; i < size; i++)
                block[i] = 0;
            return block;
        }

        public static void delete(void* block)
        {
            Marshal.FreeHGlobal((System.IntPtr)block);
        }

        public static Native64.Cone* aws(Native64.Cone* cone)
        {
            *cone = default(Native64.Cone);
            return cone;
        }

        public static void awr(Native64.Cone* cone)
        {
            cone->Definition.Free();
            cone->FreeSpheres();
        }

        /// <summary>
        /// Each sphere's centre is the mean of the points observed for it; the centres become the
        /// definition.
        /// </summary>
        public static void awq(Native64.Cone* cone)
        {
            var centres = new List<Point3D>();
            for (int s = 0; s < cone->SphereCount; s++)
            {
                Native64.Points sphere = cone->Spheres[s];
                var centre = new Point3D();
                for (int i = 0; i < sphere.Count; i++)
                {
                    centre.X += sphere[i].X / sphere.Count;
                    centre.Y += sphere[i].Y / sphere.Count;
                    centre.Z += sphere[i].Z / sphere.Count;
                }
                centres.Add(centre);
            }
            cone->Definition.Set(centres);
        }

        public static Native64.Reference* awx(Native64.Reference* reference)
        {
            *reference = default(Native64.Reference);
            return reference;
        }

        public static void aww(Native64.Reference* reference)
        {
            reference->Targets.Free();
            reference->Refs.Free();
        }
    }
}
