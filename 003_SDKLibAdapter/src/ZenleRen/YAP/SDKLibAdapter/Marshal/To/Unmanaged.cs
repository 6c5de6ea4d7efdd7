/*
 * Empty internal class in the Marshal.To namespace that declares no members.
 */
using System.Runtime.InteropServices;


namespace ZenleRen.YAP.SDKLibAdapter.Marshal.To
{
    internal class Unmanaged
    {
    }
}
