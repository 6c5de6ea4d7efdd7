/*
 * A mutable three-float vector; the copy constructor throws ArgumentNullException on null, and the
 * parameterless one leaves x, y and z at zero.
 */
using System;


namespace BCAAdapter
{
    public class FP_float3
    {
        public FP_float3(FP_float3 other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }
            this.x = other.x;
            this.y = other.y;
            this.z = other.z;
        }

		public FP_float3()
		{
		}

		public float x;
		public float y;
		public float z;
    }
}
