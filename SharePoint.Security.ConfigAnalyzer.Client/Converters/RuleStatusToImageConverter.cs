/*
 * Turns a rule's status text into its status icon for a one-way binding. Matching is on
 * value.ToString(), exact and case-sensitive: "Fail", "Pass" and "InConclusive" load images from
 * the application's Images folder by pack URI, and any other text, including an empty Status,
 * yields an empty BitmapImage. There are two pairs of methods, one taking a CultureInfo and one a
 * language string, and they differ only in the image loaded for InConclusive.
 */
using System;
using System.Windows.Data;

using System.Windows.Media.Imaging;

namespace SharePoint.Security.ConfigAnalyzer.Client.Converters
{
    public class RuleStatusToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value.ToString())
            {
                case "Fail":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/ToastError.png"));
                case "Pass":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/ToastOk.png"));
                case "InConclusive":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/Warn.png"));
                default:
                    return new BitmapImage();

            }
        }

        /// <summary>
        /// Conversion from an image back to a status is not supported, so bindings must be one way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            switch (value.ToString())
            {
                case "Fail":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/ToastError.png"));
                case "Pass":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/ToastOk.png"));
                case "InConclusive":
                    return new BitmapImage(new Uri("pack://application:,,,/Images/Inconclusive.png"));
                default:
                    return new BitmapImage();

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
