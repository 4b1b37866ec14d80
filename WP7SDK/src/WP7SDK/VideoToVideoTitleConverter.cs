/*
 * Turns a bound Videos item into its VideoName for display, and shows "Introduction" when no item
 * is bound.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace wellaLin
{
    class VideoToVideoTitleConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return (value as Videos).VideoName;
            }
            else
                return "Introduction";
        }

        /// <summary>
        /// Binding back from the title is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
