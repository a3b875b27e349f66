/*
 * Validates a date typed into a modal dialog: OK and Enter both call ConfirmInput, which keeps the
 * raw text in InputDate and closes the dialog with a true DialogResult only when the text parses,
 * while Cancel returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Memozation
{
    /// <summary>
    /// GotoDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class GotoDialog : Window
    {
        /// <summary>
        /// Holds the typed text unchanged rather than the parsed date, and is null after a failed
        /// check.
        /// </summary>
        public string? InputDate { get; private set; }

        public GotoDialog()
        {
            InitializeComponent();
            // なぜか行番号の入力欄にフォーカスが移らず、日付部の入力欄に移ってしまったため強制的にフォーカスを移動させた
            this.DateTextBox.Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmInput())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // When the dialog is shown with ShowDialog, setting DialogResult closes the window.
            this.DialogResult = false;
        }

        // datetimeとしてパースできるかをチェック
        private bool ConfirmInput()
        {
            // Any text that DateTime.Parse accepts under the current culture passes, not only the
            // m/d form.
            InputDate = this.DateTextBox.Text;

            try
            {
                DateTime.Parse(this.InputDate);
                return true;
            }
            catch (Exception)
            {
                InputDate = null;
                MessageBox.Show("日付を正しく入力してください(m/dの形式)");
                this.DateTextBox.Focus();
                this.DateTextBox.SelectAll();
                return false;
            }
        }

        private void DateTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (ConfirmInput())
                {
                    this.DialogResult = true;
                    this.Close();
                }
                // Enter is marked handled even after a failed check, so it goes no further while
                // the user corrects the text.
                e.Handled = true;
            }
        }
    }
}
