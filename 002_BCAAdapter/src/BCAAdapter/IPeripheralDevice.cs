using System;

namespace BCAAdapter
{
    public partial class IPeripheralDevice : IDisposable
    {
        // Fields
        // Managed handles
        readonly PeripheralDeviceNative m_device;

        // methods
        //************************************************************************
        /// Method:    Equals
        /// Remarks:   This method allows to compare an IPeripheralDevice object
        ///            to any other IPeripheralDevice object. The comparison is done
        ///            by comparing GetName() of both these objects. This will 
        ///            return true if both these strings match and false otherwise.
        public override bool Equals(Object o)
        {
            // Requires an exact type match, so a derived-type instance never equals a plain
            // IPeripheralDevice, even with the same name.
            if (o != null && this.GetType() == o.GetType())
            {
                IPeripheralDevice d = (IPeripheralDevice)o;
                // String equality is ordinal and case-sensitive, and two null names count as
                // equal.
                return GetName() == d.GetName();
            }
            return false;
        }

        //************************************************************************
        /// Method:    GetHashCode
        /// Remarks:   This method allows the use of IPeripheralDevice objects in hash-based collections.
        ///            The GetName() method is used to compute the hash value of this object.
        /// Returns:   The hash code of the name of the IPeripheralDevice object.
        public override int GetHashCode()
        {
            // Matches Equals, which compares names only. The name must not change while the device
            // sits in a hash-based collection.
            return GetName().GetHashCode();
        }

        // Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_device.Dispose();   
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
