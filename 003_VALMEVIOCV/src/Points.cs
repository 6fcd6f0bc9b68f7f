using System.ComponentModel;
using System.Runtime.Serialization;

namespace VALMEVIO.CV
{
    /// <summary>A point in the pixel space of an image.</summary>
    [DataContract(Namespace = "")]
    public class Point2D
    {
        [DataMember] public double X { get; set; }
        [DataMember] public double Y { get; set; }

        public Point2D()
        {
        }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>A point in 3D space.</summary>
    [DataContract(Namespace = "")]
    public class Point3D
    {
        [DataMember] public double X { get; set; }
        [DataMember] public double Y { get; set; }
        [DataMember] public double Z { get; set; }

        public Point3D()
        {
        }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>3D points whose ListChanged tells their owner of each addition, change and deletion.</summary>
    [CollectionDataContract(Namespace = "")]
    public class PointCollection : BindingList<Point3D>
    {
    }

    /// <summary>The points observed for each sphere of a cone, one collection a sphere.</summary>
    [CollectionDataContract(Namespace = "")]
    public class SphereCollection : BindingList<PointCollection>
    {
    }
}
