/*
 * Pairs a pose (FP_location) with a list of 2D points, and offers a deep copy so that edits to a
 * copy never reach its source.
 */
using System;
using System.Collections.Generic;

namespace BCAAdapter
{
    public class AnimationData
    {
        /// <summary>
        /// Throws ArgumentNullException on null; null members stay null, otherwise the pose and
        /// every point are cloned in list order.
        /// </summary>
        public AnimationData(AnimationData other)
        {
            this.avatar = null;
            this.motion = null;
            if (other == null)
            {
                throw new ArgumentNullException();
            }
            if (other.avatar != null)
            {
                this.avatar = new FP_location(other.avatar);
            }
            if (other.motion != null)
            {
                this.motion = new List<FP_float2>();
                foreach (FP_float2 float2 in other.motion)
                {
                    this.motion.Add(new FP_float2(float2));
                }
            }
        }

        /// <summary>
        /// Stores both references as given, without cloning them.
        /// </summary>
        public AnimationData(FP_location avatar, List<FP_float2> motion)
        {
            this.avatar = null;
            this.motion = null;
            this.avatar = avatar;
            this.motion = motion;
        }

        public FP_location avatar;
        public List<FP_float2> motion;
    }
}
