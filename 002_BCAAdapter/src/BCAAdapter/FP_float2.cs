/*
 * A mutable pair of floats with a cloning constructor; the parameterless constructor leaves both
 * at zero.
 */
using System;


namespace BCAAdapter
{
    public class FP_float2
    {
        public FP_float2(FP_float2 other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }
            this.x = other.x;
            this.y = other.y;
        }

        public FP_float2()
		{
        }

		public float x;
		public float y;
    }
}
