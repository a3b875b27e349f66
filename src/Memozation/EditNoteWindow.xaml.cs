/*
 * A modal editor that fills two text boxes from a Note and colors them from the saved settings. On
 * save, it writes the edited text back into that same Note object and closes with a true dialog
 * result, so the opener sees the change without copying anything.
 */
using System.Text.Json;
using System.Windows;
using System.Windows.Media;

namespace Memozation
{
    public partial class EditNoteWindow : Window
    {
        public Note Note { get; set; }

        public EditNoteWindow(Note note)
        {
            InitializeComponent();

            // The reference is kept so that SaveButton_Click changes the caller's Note directly,
            // not a copy.
            Note = note;
            TitleTextBox.Text = Note.Title;
            ContentTextBox.Text = Note.Content;

            // フォントとフォントサイズの設定
            ContentTextBox.FontSize = Properties.Settings.Default.FontSize;
            ContentTextBox.FontFamily = new FontFamily(Properties.Settings.Default.FontFamily);

            // Each color setting is a string that ColorConverter parses into a Color. The window
            // background uses the Foreground setting, while the grid and EditNote use Background.
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TitleTextBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            TitleTextBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));
            ContentTextBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            ContentTextBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));

            EditGrid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));
            EditNote.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));


        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            Note.Title = TitleTextBox.Text;
            Note.Content = ContentTextBox.Text;
            // Setting DialogResult to true makes ShowDialog return true, which is the only case
            // where the caller saves.
            this.DialogResult = true;
            this.Close();
        }
    }
}
