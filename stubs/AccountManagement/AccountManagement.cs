// Stand-in for System.DirectoryServices.AccountManagement, the .NET Framework assembly Mono lacks,
// compiled into the service in its place with only the types and members the service calls. The
// machine's accounts are those of /etc/passwd; an account's groups are its primary group and the
// groups in /etc/group that list it.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Machine }

    /// <summary>The local machine's accounts (the only context the service opens).</summary>
    public class PrincipalContext
    {
        public PrincipalContext(ContextType contextType) { }
    }

    /// <summary>An account or group, read from its line in /etc/passwd or /etc/group.</summary>
    public class Principal
    {
        private readonly string primaryGroupId;

        internal Principal(string name, string primaryGroupId)
        {
            Name = name;
            this.primaryGroupId = primaryGroupId;
        }

        public string Name { get; private set; }

        public PrincipalSearchResult<Principal> GetGroups()
        {
            return new PrincipalSearchResult<Principal>(Lines("/etc/group")
                .Where(g => g[2] == primaryGroupId || g[3].Split(',').Contains(Name))
                .Select(g => new Principal(g[0], null)));
        }

        /// <summary>The colon-separated fields of each entry of an account file.</summary>
        internal static IEnumerable<string[]> Lines(string file)
        {
            return File.ReadAllLines(file).Select(l => l.Split(':')).Where(f => f.Length >= 4 && !f[0].StartsWith("#"));
        }
    }

    public class UserPrincipal : Principal
    {
        /// <summary>A query filter that matches every user account of the context.</summary>
        public UserPrincipal(PrincipalContext context) : base(null, null) { }

        internal UserPrincipal(string[] passwd) : base(passwd[0], passwd[3]) { }
    }

    public class PrincipalSearcher
    {
        public PrincipalSearcher(Principal queryFilter) { }

        /// <summary>The user accounts (the service's only filter is an empty UserPrincipal).</summary>
        public PrincipalSearchResult<Principal> FindAll()
        {
            return new PrincipalSearchResult<Principal>(Principal.Lines("/etc/passwd").Select(f => (Principal)new UserPrincipal(f)));
        }
    }

    public class PrincipalSearchResult<T> : IEnumerable<T>
    {
        private readonly List<T> results;

        internal PrincipalSearchResult(IEnumerable<T> results) { this.results = results.ToList(); }

        public IEnumerator<T> GetEnumerator() { return results.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
