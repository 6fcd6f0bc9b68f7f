using System.ComponentModel;
using System.Runtime.Serialization;

namespace VALMEVIO.CV
{
    /// <summary>
    /// Wraps a native reference object and keeps it in step with the two managed point collections.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Reference : System.IDisposable
    {
        #region Private Variables
        /// <summary>
        /// Controls if the allocated memory has been freed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Pointer to the unmanaged object for this class.
        /// </summary>
        private unsafe Native64.Reference* reference;

        private string name_;
        private string comments_;
        private System.DateTime dateCreated_;
        private System.DateTime dateReferenced_;

        /// <summary>
        /// Collection of three dimensional target coordinates
        /// </summary>
        private PointCollection targetCoords_;

        /// <summary>
        /// Collection of three dimensional reference points
        /// </summary>
        private PointCollection refCoords_;
        #endregion Private Variables

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Reference"/> object.
        /// </summary>
        public unsafe Reference()
        {
            // Cleared before allocation so the finalizer is safe if construction throws later.
            this.disposed = false;

            // The native memory is freed only if its initializer throws; otherwise this object
            // owns it until DisposeObject.
            Native64.Reference* memory = (Native64.Reference*)Module1.@new(160uL);
            Native64.Reference* instance;
            bool constructed = false;
            try
            {
                instance = (memory != null) ? Module1.awx(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
            this.reference = instance;

            //new PointCollection
            this.targetCoords_ = new PointCollection();
            // Each collection is subscribed so that additions and item changes are copied to the
            // native reference.
            this.targetCoords_.ListChanged += new ListChangedEventHandler(this.TargetCoordsListChanged);

            //new PointCollection
            this.refCoords_ = new PointCollection();
            this.refCoords_.ListChanged += new ListChangedEventHandler(this.RefCoordsListChanged);
        }
        #endregion Constructors

        #region Destructors
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="Reference"/> is reclaimed by garbage collection.
        /// </summary>
        ~Reference()
        {
            this.DisposeObject(false);
        }
        #endregion Destructors

        #region Properties
        /// <summary>
        /// Only RefCoords is serialized; TargetCoords is left out of the data contract. A collection
        /// that is set, as the serializer sets RefCoords, gets the ListChanged handler too.
        /// </summary>
        [DataMember]
        public PointCollection RefCoords
        {
            get { return this.refCoords_; }
            set
            {
                if (value != this.refCoords_)
                    value.ListChanged += new ListChangedEventHandler(this.RefCoordsListChanged);
                this.refCoords_ = value;
                unsafe { this.reference->Refs.Set(value); }
            }
        }
        public PointCollection TargetCoords
        {
            get { return this.targetCoords_; }
            set
            {
                if (value != this.targetCoords_)
                    value.ListChanged += new ListChangedEventHandler(this.TargetCoordsListChanged);
                this.targetCoords_ = value;
                unsafe { this.reference->Targets.Set(value); }
            }
        }
        #endregion Properties

        #region Public Methods
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion Public Methods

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
            // The disposed flag makes a second Dispose or the later finalizer a no-op, so the
            // native memory is released exactly once.
            if (!this.disposed)
            {
                //Get the unmanged pointer
                Native64.Reference* instance = this.reference;
                if (instance != null)
                {
                    // The native object is destroyed before its memory is released.
                    Module1.aww(instance);
                    Module1.delete(instance);
                }

                // Set the pointer to unmanaged code to NULL
                this.reference = null;

                //Don't dispose of a second time
                this.disposed = true;
            }
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// The serializer does not call the constructor, so the native object, the collections and
        /// their ListChanged handlers are made here, as the constructor makes them.
        /// </summary>
        [OnDeserializing]
        private unsafe void OnDeserializing(StreamingContext ctx)
        {
            //new_Reference
            Native64.Reference* memory = (Native64.Reference*)Module1.@new(160uL);
            Native64.Reference* instance;
            bool constructed = false;
            try
            {
                instance = (memory != null) ? Module1.awx(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
            this.reference = instance;

            this.targetCoords_ = new PointCollection();
            this.targetCoords_.ListChanged += new ListChangedEventHandler(this.TargetCoordsListChanged);
            this.refCoords_ = new PointCollection();
            this.refCoords_.ListChanged += new ListChangedEventHandler(this.RefCoordsListChanged);
        }

        private void TargetCoordsListChanged(object sender, ListChangedEventArgs e)
        {
            // Deletions are not pushed through, so removing a point leaves the native side
            // unchanged until the next add or item change.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    this.TargetCoords = this.targetCoords_;
                    break;
                case ListChangedType.ItemChanged:
                    this.TargetCoords = this.targetCoords_;
                    break;
            }
        }

        private void RefCoordsListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    this.RefCoords = this.refCoords_;
                    break;
                case ListChangedType.ItemChanged:
                    this.RefCoords = this.refCoords_;
                    break;
            }
        }
        #endregion Private Methods
    }
}
