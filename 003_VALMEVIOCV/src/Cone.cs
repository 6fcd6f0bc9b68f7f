using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace VALMEVIO.CV
{
    [DataContract(Namespace = "")]
    public partial class Cone : System.IDisposable
    {
        #region Private Variables
        /// <summary>
        /// Controls if the allocated memory has been freed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Pointer to the unmanaged object for this class.
        /// </summary>
        private unsafe Native64.Cone* cone_;

        /// <summary>
        /// Definition points in relation to the space of the Cone.
        /// </summary>
        private PointCollection definition_;

        /// <summary>
        /// Collection of sphere 3D points on the cone.
        /// </summary>
        private SphereCollection spheres_;

        /// <summary>
        /// Image processor used to find the targets within the images.
        /// </summary>
        private ImageProcessor processor_;

        /// <summary>
        /// Region of the image in which the targets are searched.
        /// </summary>
        private Rectangle bigroiA_;
        private Rectangle bigroiB_;

        /// <summary>
        /// Small region of the image about a target.
        /// </summary>
        private Rectangle smallroiA_;
        private Rectangle smallroiB_;

        /// <summary>
        /// Container for all (x,y) points from the last image that was processed.
        /// These points are in the pixel space of the image (i.e. pixel locations).
        /// </summary>
        private List<Point2D> imgPntsA_;
        private List<Point2D> imgPntsB_;

        private string name_;
        private string barcode_;
        private string comments_;
        private System.DateTime dateCreated_;
        private System.DateTime dateCalibrated_;

        /// <summary>
        /// Used to 'hide' the notification of changed point collections for the
        /// cone calibration points to prevent premature updates of the cone properties.
        /// </summary>
        private bool suppressUpdate;
        #endregion Private Variables

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Cone"/> object.
        /// </summary>
        public unsafe Cone()
        {
            // Cleared first so the finalizer can run safely even if the native allocation below
            // throws and construction never completes.
            this.disposed = false;

            //new_Cone
            Native64.Cone* memory = (Native64.Cone*)Module1.@new(104uL);
            // The native block is freed only if the in-place initializer throws, so a failed
            // constructor never leaks it; on success this object owns it until DisposeObject.
            Native64.Cone* instance;
            bool constructed = false;
            try
            {
                // If the allocation returned null the initializer is skipped and cone_ stays null,
                // which DisposeObject tolerates.
                instance = (memory != null) ? Module1.aws(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
            this.cone_ = instance;

            //new ImageProcessor
            this.processor_ = new ImageProcessor();

            // The target search starts over the full frame at these fixed sizes; FindTargets takes
            // the regions by ref, so they can be narrowed after each call.
            this.bigroiA_ = new Rectangle(0, 0, ImageProcessor.FrameWidth, ImageProcessor.FrameHeight);
            this.bigroiB_ = new Rectangle(0, 0, ImageProcessor.FrameWidth, ImageProcessor.FrameHeight);
            // An empty small region is the starting value; FindTargets receives it by ref and may
            // set it.
            this.smallroiA_ = new Rectangle(0, 0, 0, 0);
            this.smallroiB_ = new Rectangle(0, 0, 0, 0);
            this.imgPntsA_ = new List<Point2D>();
            this.imgPntsB_ = new List<Point2D>();

            // Left false so edits to the definition points propagate at once unless a caller
            // suppresses them.
            this.suppressUpdate = false;

            //new PointCollection
            this.definition_ = new PointCollection();
            // Subscribed after the collection is created so every add, change or delete to the
            // definition reaches the native cone through the Definition property.
            this.definition_.ListChanged += new ListChangedEventHandler(this.Definition_ListChanged);

            //new SphereCollection
            this.spheres_ = new SphereCollection();
            this.spheres_.ListChanged += new ListChangedEventHandler(this.Spheres_ListChanged);
        }
        #endregion Constructors

        #region Destructors
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="Cone"/> is reclaimed by garbage collection.
        /// </summary>
        ~Cone()
        {
            this.DisposeObject(false);
        }
        #endregion Destructors

        #region Properties
        /// <summary>
        /// Gets/Sets the name used to describe the Cone
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return this.name_; }
            set { this.name_ = value; }
        }

        /// <summary>
        /// Gets/Sets the convention to use when calculating the Cone Euler angles.
        /// </summary>
        [DataMember]
        public unsafe System.Enum Convention
        {
            // The angle convention lives in the first int of the native cone object, so reading
            // and writing go straight through the pointer; the value must be an AngleConvention or
            // the cast throws.
            get { return (AngleConvention)(*((int*)this.cone_)); }
            set { *((int*)this.cone_) = (int)((AngleConvention)value); }
        }

        /// <summary>
        /// Gets the collection of spheres for the cone.
        /// </summary>
        public SphereCollection Spheres
        {
            get { return this.spheres_; }
            set
            {
                this.spheres_ = value;
                unsafe { this.cone_->SetSpheres(value); }
            }
        }

        public ImageProcessorSettings ProcessorSettings
        {
            get { return this.processor_.Settings; }
            set { this.processor_.Settings = value; }
        }

        public List<Point2D> LastImagePointsA
        {
            get { return this.imgPntsA_; }
            private set { this.imgPntsA_ = value; }
        }

        public List<Point2D> LastImagePointsB
        {
            get { return this.imgPntsB_; }
            private set { this.imgPntsB_ = value; }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Returns false when either image yields no targets; in that case spheres_ is left
        /// untouched but both image point lists have already been cleared.
        /// </summary>
        public bool ExtractPoints(System.IntPtr imgA, System.IntPtr imgB, Calibration calibration)
        {
            this.imgPntsA_.Clear();
            this.imgPntsB_.Clear();

            List<Rectangle> mask = new List<Rectangle>();
            // A single empty rectangle is passed as the mask, and the same mask list is reused for
            // the second image.
            mask.Add(new Rectangle(0, 0, 0, 0));

            //Process the reference images to find the possible targets
            bool extracted = this.processor_.FindTargets(imgA, ref this.imgPntsA_, ref this.bigroiA_, ref this.smallroiA_, ref mask, 1, false);
            if (extracted)
            {
                // Image B is searched only after image A succeeds, so a failure on A leaves
                // LastImagePointsB empty.
                extracted = this.processor_.FindTargets(imgB, ref this.imgPntsB_, ref this.bigroiB_, ref this.smallroiB_, ref mask, 1, false);
                if (extracted)
                {
                    //Calculate the 3D points from the image points
                    PointCollection threeDPoints = calibration.Triangulate(this.imgPntsA_, this.imgPntsB_);

                    //Make sure the collection of spheres is correct
                    if (threeDPoints.Count != this.spheres_.Count)
                    {
                        // When the triangulated count differs from the sphere count, all
                        // accumulated observations are dropped and one empty collection is made
                        // per point; e.g. 5 points against 4 spheres gives 5 fresh spheres.
                        this.spheres_.Clear();
                        for (int i = 0; i < threeDPoints.Count; ++i)
                            this.spheres_.Add(new PointCollection());
                    }

                    // Store the 3D points with their spheres
                    for (int index = 0; index < this.spheres_.Count; ++index)
                    {
                        // Get the 3D point
                        Point3D nominal = threeDPoints[index];
                        // Each call appends one observation per sphere, matched by index, so
                        // spheres keep growing across calls while the count stays the same.
                        this.spheres_[index].Add(nominal);
                    }

                    return true;
                }
            }

            return false;
        }

        public unsafe void Calibrate()
        {
            // Reassigning the collection pushes the accumulated sphere points to the native side
            // before the native calibration runs.
            this.Spheres = this.spheres_;

            Module1.awq(this.cone_);
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion Public Methods

        #region Public Static Methods
        public static Cone LoadFromXml(XElement xCalDot)
        {
            //The element must have the same name as the data contract
            xCalDot.Name = "Cone";

            //Create the types list of the enumerations used by the data contract
            List<System.Type> typesList = new List<System.Type>();
            // Enum types reached through the data contract are registered as known types so that
            // they deserialize.
            typesList.Add(typeof(AngleConvention));
            typesList.Add(typeof(SphereApproxMethod));
            typesList.Add(typeof(BitDepth));
            typesList.Add(typeof(ContourApproximation));
            typesList.Add(typeof(ContourHierarchy));
            typesList.Add(typeof(ThresholdMode));

            //Create a reader to deserialize with
            System.Xml.XmlReader reader = xCalDot.CreateReader();

            //Declare a cone object
            Cone cone;

            //Create a serializer and use it to deserailize the data into the data contract
            System.Runtime.Serialization.DataContractSerializer serializer = new DataContractSerializer(typeof(Cone), typesList);
            // The constructor is not run during deserialization; OnDeserializing allocates the
            // native object instead.
            cone = (Cone)serializer.ReadObject(reader);

            //Close the reader
            reader.Close();

            return cone;
        }
        #endregion Public Static Methods

        #region Protected Methods
        protected virtual void Dispose(bool isDisposing)
        {
            this.DisposeObject(isDisposing);
        }

        /// <summary>
        /// This is the worker method for destroying an instance of the object.
        /// </summary>
        /// <param name="isDisposing">If true, disposes managed objects and
        /// calls releaseObject.</param>
        protected unsafe void DisposeObject([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isDisposing)
        {
            if (!this.disposed)
            {
                // Managed members are touched only on an explicit Dispose, never from the
                // finalizer, where they may already be finalized.
                if (isDisposing)
                    this.processor_.Dispose();

                //Get the unmanged pointer
                Native64.Cone* instance = this.cone_;
                if (instance != null)
                {
                    // The native object is torn down before its memory is freed; reversing the
                    // order would operate on released memory.
                    Module1.awr(instance);
                    Module1.delete(instance);
                }

                // Set the pointer to unmanaged code to NULL
                this.cone_ = null;

                //Don't dispose of a second time
                this.disposed = true;
            }
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// DataContractSerializer skips constructors, so this repeats the native allocation,
        /// processor, image point lists and the definition and sphere collections with their
        /// ListChanged handlers; without it cone_ would be null when members are set.
        /// </summary>
        [OnDeserializing]
        private unsafe void OnDeserializing(StreamingContext ctx)
        {
            //new_Cone
            Native64.Cone* memory = (Native64.Cone*)Module1.@new(104uL);
            Native64.Cone* instance;
            bool constructed = false;
            try
            {
                instance = (memory != null) ? Module1.aws(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
            this.cone_ = instance;

            //new ImageProcessor
            this.processor_ = new ImageProcessor();

            this.imgPntsA_ = new List<Point2D>();
            this.imgPntsB_ = new List<Point2D>();

            // The small regions are not reset here, so they keep their default empty value after
            // loading.
            this.bigroiA_ = new Rectangle(0, 0, ImageProcessor.FrameWidth, ImageProcessor.FrameHeight);
            this.bigroiB_ = new Rectangle(0, 0, ImageProcessor.FrameWidth, ImageProcessor.FrameHeight);

            this.definition_ = new PointCollection();
            this.definition_.ListChanged += new ListChangedEventHandler(this.Definition_ListChanged);
            this.spheres_ = new SphereCollection();
            this.spheres_.ListChanged += new ListChangedEventHandler(this.Spheres_ListChanged);
        }

        private void Definition_ListChanged(object sender, ListChangedEventArgs e)
        {
            // While suppressUpdate is true, edits to the definition collection are not pushed to
            // the native cone.
            if (!this.suppressUpdate)
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        this.Definition = this.definition_;
                        break;
                    case ListChangedType.ItemChanged:
                        this.Definition = this.definition_;
                        break;
                    case ListChangedType.ItemDeleted:
                        this.Definition = this.definition_;
                        break;
                }
            }
        }

        private void Spheres_ListChanged(object sender, ListChangedEventArgs e)
        {
        }
        #endregion Private Methods
    }
}
