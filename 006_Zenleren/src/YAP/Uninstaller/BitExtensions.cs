/*
 * Sets or clears flag bits in an integer: a true state ORs them in, and a false state masks them
 * out.
 */
namespace Zenleren.Yap.Uninstaller
{
    static class BitExtensions
    {
        public static int Set(this int value, int flag, bool state)
        {
            if (state)
            {
                return value | flag;
            }
            else
            {
                return value & ~flag;
            }
        }
    }
}
