// Stand-in for MaterialDesignThemes: only what Memozation's windows use.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Attached properties for buttons. The button template in Themes/MaterialDesignTheme.Button.xaml
    /// rounds its border with CornerRadius.
    /// </summary>
    public static class ButtonAssist
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached(
            "CornerRadius", typeof(CornerRadius), typeof(ButtonAssist), new PropertyMetadata(new CornerRadius()));

        public static CornerRadius GetCornerRadius(DependencyObject element) => (CornerRadius)element.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(DependencyObject element, CornerRadius value) => element.SetValue(CornerRadiusProperty, value);
    }
}
