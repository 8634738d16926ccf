/*
 * Defines a Window subclass with two dependency properties for background content and title
 * visibility, plus a value converter that enforces a minimum length. The window is styled by a
 * default style keyed to its own type. When its template is applied, it starts a
 * "BackgroundAnimation" storyboard found in the resources of a "WindowBorder" Border, if both
 * exist.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace EngineBase.Controls
{
    public class ModernMessageWindow : Window
    {
        /// <summary>
        /// Backing field for BackgroundContent; it has no metadata, so the value starts as null.
        /// </summary>
        public static readonly DependencyProperty BackgroundContentProperty;

        /// <summary>
        /// Backing field for IsTitleVisible; it defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibleProperty;

        private Storyboard backgroundAnimation;

        /// <summary>
        /// Overriding the DefaultStyleKey metadata makes WPF look for a style keyed by this type
        /// instead of falling back to Window's style.
        /// </summary>
        static ModernMessageWindow()
        {
            BackgroundContentProperty = DependencyProperty.Register("BackgroundContent", typeof(object), typeof(ModernMessageWindow));
            IsTitleVisibleProperty = DependencyProperty.Register("IsTitleVisible", typeof(bool), typeof(ModernMessageWindow), new PropertyMetadata(false));
            Type ownerType = typeof(ModernMessageWindow);
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(ownerType));
        }

        public ModernMessageWindow()
        {
            base.DefaultStyleKey = typeof(ModernMessageWindow);
        }

        /// <summary>
        /// Each lookup is optional: a template without the border or the storyboard is skipped
        /// silently.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Border border = GetTemplateChild("WindowBorder") as Border;
            if (border != null)
            {
                backgroundAnimation = border.Resources["BackgroundAnimation"] as Storyboard;
                if (backgroundAnimation != null)
                {
                    backgroundAnimation.Begin();
                }
            }
        }

        public object BackgroundContent
        {
            get
            {
                return GetValue(BackgroundContentProperty);
            }
            set
            {
                SetValue(BackgroundContentProperty, value);
            }
        }

        public bool IsTitleVisible
        {
            get
            {
                return (bool)GetValue(IsTitleVisibleProperty);
            }
            set
            {
                SetValue(IsTitleVisibleProperty, value);
            }
        }
    }


    class WidthToMaxSideLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                var width = (double)value;
                // Raises widths up to 20 to 20 and passes larger ones through, so 12 gives 20 and
                // 150 gives 150; any non-double input, including null, gives null.
                return width <= 20 ? 20 : width;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back from the target throws.
            throw new NotSupportedException();
        }
    }
}
