using System.Runtime.CompilerServices;

// The uninstaller (006) builds its string managers through ResourceManagerBase's protected internal constructor.
[assembly: InternalsVisibleTo("Uninstaller")]
