/*
 * Returns the radius of a bound DControl for the clip-mode curve. A null source gives 0, a source
 * of any other type throws on the cast, and converting back is not supported.
 */
using Model;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Common.Converter
{

    /**
     * clip模式的时候的那个贝塞尔曲线的值的转换
     * */
    public class RadiusConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int v = 0;
            if (value != null)
            {
                DControl dControl = (DControl)value;
                v = dControl.radius;
            }
            return v;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
