/*
 * Looks up a localized string for a WPF binding. The key comes from the converter parameter, not
 * the bound value, and is resolved through the shared string resource manager. An empty string is
 * returned when no resource is found.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using ZenleRen.YAP.UI.Common.Resources;

namespace ZenleRen.YAP.UI.Common.Resources.Converters
{
  internal class StringResourceConverter : IValueConverter
  {
    private readonly ResourceManagerBase<string> _resourceManager;

    public StringResourceConverter()
    {
      _resourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
    }
    
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return _resourceManager.GetResource((string) parameter) ?? string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
