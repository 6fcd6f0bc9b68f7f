using System.Runtime.Serialization;

namespace VALMEVIO.CV
{
    public partial class Cone
    {
        /// <summary>
        /// Gets/Sets the definition points of the cone. Setting copies the points to the native
        /// cone; getting reads the native definition back, so after Calibrate() it holds the
        /// sphere centres.
        /// </summary>
        [DataMember]
        public unsafe PointCollection Definition
        {
            get
            {
                this.suppressUpdate = true;
                this.definition_.Clear();
                for (int i = 0; i < this.cone_->Definition.Count; i++)
                    this.definition_.Add(this.cone_->Definition[i]);
                this.suppressUpdate = false;
                return this.definition_;
            }
            set { this.cone_->Definition.Set(value); }
        }
    }
}
