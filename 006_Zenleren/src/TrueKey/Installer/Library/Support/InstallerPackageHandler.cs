/*
 * Enums for the Windows release, the processor platform and the configuration source.
 */
namespace Zenleren.TrueKey.Installer.Library.Support
{
    public enum WindowsVersion
    {
        Windows7,
        Windows8,
        Windows8_1,
        Windows10,
        /// <summary>
        /// Numbered 4, after the four named releases.
        /// </summary>
        Windows_Not_Supported
    }

    public enum Platform
    {
        x86,
        x64
    }

    public enum InstallerConfigurationMode
    {
        EMBEDDED_CONFIGURATION,
        FILE_CONFIGURATION
    }
}
