/*
 * A pose made of translation and rotation vectors plus a confidence score, used as the pose in
 * AnimationData.
 */
using System;


namespace BCAAdapter
{
    public class FP_location
    {
		public FP_location(FP_location other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }
            // Each vector is cloned, so the two poses never share one; a null vector in the source
            // stays null in the copy.
            this.translation = (other.translation != null) ? new FP_float3(other.translation) : null;
            this.rotation = (other.rotation != null) ? new FP_float3(other.rotation) : null;
            this.confidence = other.confidence;
        }
        public FP_location()
		{
			this.translation = new FP_float3();
			this.rotation = new FP_float3();
			this.confidence = 0f;
        }

		public FP_float3 translation;
		public FP_float3 rotation;
		public float confidence;
    }
}
