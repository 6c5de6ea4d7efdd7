// Stand-in for the synchronous Apache Thrift C# library: Thrift.Collections.THashSet.
using System.Collections.Generic;

namespace Thrift.Collections
{
    public class THashSet<T> : HashSet<T>
    {
    }
}
