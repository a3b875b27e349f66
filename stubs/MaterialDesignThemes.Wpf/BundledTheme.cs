// Stand-in for MaterialDesignThemes: only what Memozation's windows use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// A theme dictionary merged into a window's resources. The stand-in keeps the chosen theme
    /// and colours by name and adds no brushes of its own.
    /// </summary>
    public class BundledTheme : ResourceDictionary
    {
        public string? BaseTheme { get; set; }
        public string? PrimaryColor { get; set; }
        public string? SecondaryColor { get; set; }
    }
}
