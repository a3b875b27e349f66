/*
 * Builds a settings dialog that edits font and colour preferences for an editor TextBox handed in
 * by the caller. The constructor reads the saved preferences, puts them into the combo boxes and
 * paints the dialog in the saved background and text colours. Colours for the drop-down items are
 * applied once each drop-down has generated its item containers. The apply handler writes the
 * chosen values back to the settings store, applies font family and size to the passed TextBox at
 * once, and closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VersionInfoApp;

namespace Memozation
{
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// The caller's editor. This dialog sets its font directly; MainWindow has no editor open
        /// and passes a spare box, and EditNoteWindow applies the saved font when it opens.
        /// </summary>
        private readonly TextBox _textBox;

        /// <summary>
        /// InitializeComponent must run first so that the named controls exist before any of them
        /// is set from the stored preferences.
        /// </summary>
        public SettingsWindow(TextBox textBox)
        {
            InitializeComponent();
            _textBox = textBox;
            FontFamilyComboBox.SelectedValue = Properties.Settings.Default.FontFamily;
            double savedFontSize = Properties.Settings.Default.FontSize;
            // Converted with the current culture, the same culture that double.TryParse uses in
            // ApplyButton_Click, so a stored 14 becomes "14" and reads back as 14.
            FontSizeComboBox.Text = savedFontSize.ToString();
            TextColorComboBox.Text = Properties.Settings.Default.Foreground;
            // Colour settings hold names such as "Black", taken from the combo item contents.
            // ColorConverter turns the name into a Color, and a string it cannot parse throws
            // here, before the dialog is shown.
            FontFamilyComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            FontSizeComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            TextBackgroundColorComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            TextColorComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            BackgroundColorComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            TextBackgroundColorComboBox.Text = Properties.Settings.Default.TextBackground;
            BackgroundColorComboBox.Text = Properties.Settings.Default.Background;
            AppSettingsWindow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            // Labels and boxes take the saved text colour, so with Foreground "White" and
            // Background "Black" the dialog shows white text on black.
            FontFamilyComboBoxLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            FontSizeComboBoxLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TextColorComboBoxLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TextBackgroundColorComboBoxLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            BackgroundColorComboBoxLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            FontFamilyComboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            FontSizeComboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TextBackgroundColorComboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TextColorComboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            BackgroundColorComboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            FontFamilyComboBox.ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                if (FontFamilyComboBox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    foreach (var item in FontFamilyComboBox.Items)
                    {
                        var container = (ComboBoxItem)FontFamilyComboBox.ItemContainerGenerator.ContainerFromItem(item);
                        if (container != null)
                        {
                            container.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
                            container.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));
                        }
                    }
            };
            FontSizeComboBox.ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                // Item containers exist only once the generator reports ContainersGenerated, so
                // their colours are set at that point. ContainerFromItem returns null for an item
                // that has no container, and the null check skips it.
                if (FontSizeComboBox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    foreach (var item in FontSizeComboBox.Items)
                    {
                        var container = (ComboBoxItem)FontSizeComboBox.ItemContainerGenerator.ContainerFromItem(item);
                        if (container != null)
                        {
                            container.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
                            container.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));
                        }
                    }
            };
        }
        /// <summary>
        /// Each preference is written only when its box has a value, so an untouched box keeps the
        /// old setting. Only font family and size reach _textBox now; the three colours are only
        /// stored and are read back by the constructor next time.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (FontFamilyComboBox.SelectedItem != null)
            {
                _textBox.FontFamily = new FontFamily(FontFamilyComboBox.SelectedValue.ToString());
                Properties.Settings.Default.FontFamily = _textBox.FontFamily.ToString();
            }
            // An empty or non-numeric size fails TryParse and leaves both the editor size and the
            // saved size unchanged, while "16" sets both to 16.
            if (double.TryParse(FontSizeComboBox.Text, out double fontSize))
            {
                _textBox.FontSize = fontSize;
                Properties.Settings.Default.FontSize = fontSize;
            }
            if (TextColorComboBox.SelectedItem != null)
            {
                // The chosen item's Content is the colour name, the same string form that the
                // constructor passes back to ColorConverter.
                string selectedTextColor = ((ComboBoxItem)TextColorComboBox.SelectedItem).Content.ToString();
                Properties.Settings.Default.Foreground = selectedTextColor;
            }
            if (TextBackgroundColorComboBox.SelectedItem != null)
            {
                string selectedTextBackgroundColor = ((ComboBoxItem)TextBackgroundColorComboBox.SelectedItem).Content.ToString();
                Properties.Settings.Default.TextBackground = selectedTextBackgroundColor;
            }
            if (BackgroundColorComboBox.SelectedItem != null)
            {
                string selectedBackgroundColor = ((ComboBoxItem)BackgroundColorComboBox.SelectedItem).Content.ToString();
                Properties.Settings.Default.Background = selectedBackgroundColor;
            }
            // Tells the user that background colours take effect after a restart.
            MessageBox.Show("背景色は再起動後に反映されます！", "更新");
            this.DialogResult = true;
            this.Close();
        }

        private void VersionInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Owner ties the About window to this dialog, and ShowDialog blocks here until the
            // About window closes.
            var aboutWindow = new AboutWindow { Owner = this };
            aboutWindow.ShowDialog();
        }
    }
}
