/*
 * String codes for installer failures: download, disconnection and snapshot steps first, then
 * install, launch, cab, cloud-post, dependency, verification and release-mapping steps.
 */
namespace Zenleren.TrueKey.Installer.Library.Support
{
    public static class InstallerErrors
    {
        /// <summary>
        /// Being const, each value is compiled into every caller's assembly, so changing a string
        /// means rebuilding callers too.
        /// </summary>
        public const string ERROR_ON_DOWNLOAD           = "error_on_download";
        public const string ERROR_ON_DISCONNECTION      = "error_on_disconnection";
        public const string ERROR_SNAPSHOT_CREATION     = "error_snapshot_creation";

        public const string ERROR_INSTALL_COLLECTIVES   = "error_install_collectives";
        public const string ERROR_INSTALL_DEPENDENCIES  = "error_install_dependencies";
        public const string ERROR_INSTALL_MTK           = "error_install_mtk";
        public const string ERROR_LAUNCH_DASHBOARD      = "error_launch_dashboard";
        public const string ERROR_CABS_LIST				= "error_cabs_list";
		/// <summary>
		/// The value reads "error_post_cloud", not the field name in lower case, so code matching
		/// on the string must use this exact text.
		/// </summary>
		public const string ERROR_POSTING_CLOUD			= "error_post_cloud";
        public const string ERROR_PRE_DOWNLOAD = "error_pre_download";
        public const string ERROR_FILTER_DEPENDENCIES = "error_filter_dependencies";
        public const string ERROR_CAB_EXTRACT = "error_cab_extract";
        public const string ERROR_VERIFICATION_FAILED = "error_verification_failed";
        /// <summary>
        /// The value ends in "xml", unlike the field name.
        /// </summary>
        public const string ERROR_GET_RELEASEMAPPING = "error_get_releasemappingxml";
    }
}
