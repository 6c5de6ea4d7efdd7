/*
 * Computes a size for a multi-binding from two measured dimensions, two divisors and an optional
 * padding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Linq;

namespace ZenleRen.YAP.UI.Common
{
  public class WidthAndHeightComparisonConverter : IMultiValueConverter

  {
    public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
    {
       if (value.Any(e => e == DependencyProperty.UnsetValue))
       {
         return 300;
       }

       double padding = 0;
      if (value.Count() == 5) 
      {
        padding = (double)value[4];
      }

      // The smaller of value[0] and value[1] picks its divisor. For example, 800, 600, 4, 3 with
      // padding 10 gives 600 / 3 + 10 = 210. Each value must be a boxed double.
      double result = (double)value[0] < (double)value[1] ? ((double)value[0] / (double)value[2]) + padding
                                                          : ((double)value[1] / (double)value[3]) + padding;
      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
