/*
 * Turns a binding's ConverterParameter into a localized string, so XAML can show uninstaller text
 * by resource key. Each converter instance builds its own resource manager in the constructor
 * through the static factory, which can also be called on its own. The bound value, target type
 * and culture are ignored, and binding only runs from source to target.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZenleRen.YAP.UI.Common.Resources;

namespace ZenleRen.YAP.Uninstaller.Common.Resources.Converters
{
    internal class UninstallerResourceConverter : IValueConverter
    {
        private readonly ResourceManagerBase<string> _resourceManager;

        public UninstallerResourceConverter()
        {
            _resourceManager = CreateResourceManager();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value looked up depends only on the parameter. A key with no resource gives an
            // empty string rather than null, and a parameter that is not a string fails the cast.
            return _resourceManager.GetResource((string) parameter) ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back from the view is not supported, so bindings that use this converter
            // must be one-way.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates resource manager class for UI resources
        /// </summary>
        /// <returns>Resource manager</returns>
        public static ResourceManagerBase<string> CreateResourceManager()
        {
            // Two assembly file names and two localization base names are passed, with the
            // affiliate entries before the core ones.
            return new ResourceManagerBase<string>(
                "ZenleRen.Truekey.Uninstaller.Affiliate.Resources.dll",
                "ZenleRen.Truekey.Uninstaller.Core.Resources.dll",
                "ZenleRen.Truekey.Uninstaller.Affiliate.Resources.Localization",
                "ZenleRen.Truekey.Uninstaller.Core.Resources.Localization"
                );
        }
    }
}
