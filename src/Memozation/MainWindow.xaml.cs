/*
 * Shows all notes in a two-column list and keeps them in notes.json, which is loaded at startup
 * and rewritten after each edit, delete, settings change and window close. Adding a note, or
 * double-clicking one, opens the edit dialog on the same Note instance. A true result saves,
 * refreshes the list and hooks a one-shot recoloring handler. Rows are colored by hand from the
 * settings each time containers are generated or the list scrolls, because only realized rows have
 * containers. Notes can also be imported from a folder of text files whose names are dates, and
 * the list can jump to a date or to either end.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Data;
using System.Windows.Input;

namespace Memozation
{
    public partial class MainWindow : Window
    {
        public ObservableCollection<Note> Notes { get; set; }
        /// <summary>
        /// A relative path, so it is resolved against the process's current directory.
        /// </summary>
        private string filePath = "notes.json"; // JSONファイルのパス

        public MainWindow()
        {
            InitializeComponent();

            Notes = new ObservableCollection<Note>();

            this.Width = Properties.Settings.Default.WindowWidth;
            this.Height = Properties.Settings.Default.WindowHeight;

            var foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
            var background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));

            // GridViewの設定
            var gridView = new GridView();
            // The title column's width is fixed once from the window width at construction. For a
            // width of 800 it is 800 - 150 - 2 - 23 = 625, and it does not follow later resizing.
            NotesListView.View = gridView;

            // 日付列
            var dateColumn = new GridViewColumn
            {
                Header = "日付",
                DisplayMemberBinding = new Binding("DateFormatted"),
                Width = 150
            };

            // 題名列
            var titleColumn = new GridViewColumn
            {
                Header = "題名",
                DisplayMemberBinding = new Binding("Title"),
                Width = this.Width-dateColumn.Width-2.0-23.0 // ウィンドウ幅から日付列の幅を引いた値
            };

            // カラムヘッダーのスタイルを設定
            Style columnHeaderStyle = new Style(typeof(GridViewColumnHeader));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.BackgroundProperty, background));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.ForegroundProperty, foreground));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.FontWeightProperty, FontWeights.Bold));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.PaddingProperty, new Thickness(5)));
            columnHeaderStyle.Setters.Add(new Setter(GridViewColumnHeader.BorderBrushProperty, background));

            // カラムヘッダースタイルをカラムに適用
            dateColumn.HeaderContainerStyle = columnHeaderStyle;
            titleColumn.HeaderContainerStyle = columnHeaderStyle;

            gridView.Columns.Add(dateColumn);
            gridView.Columns.Add(titleColumn);

            // コレクションの設定
            NotesListView.ItemsSource = Notes;

            MainAppWindow.Foreground = foreground;
            MainAppWindow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Background));

            NotesListView.Background = background;

            // スクロールイベントのハンドラを追加
            NotesListView.Loaded += (s, e) =>
            {
                // The ListView template builds its ScrollViewer only once it is loaded, so the
                // search waits for Loaded. If no ScrollViewer is found, scroll recoloring is
                // simply not hooked.
                var scrollViewer = GetScrollViewer(NotesListView);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                }
            };

            LoadNotes();

        }
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // スクロールが発生するたびにListViewのアイテムを処理する
            ColorListViewItems();
        }

        /// <summary>
        /// Depth-first search of the visual tree. It returns obj itself if it is a ScrollViewer,
        /// otherwise the first one found among the descendants in child order, or null if there is
        /// none.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject obj)
        {
            if (obj is ScrollViewer scrollViewer) return scrollViewer;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                var result = GetScrollViewer(child);
                if (result != null) return result;
            }

            return null;
        }


        /// <summary>
        /// With no file, the list starts empty. The brush strings stored in the JSON are replaced
        /// with the current settings, so a color change applies to old notes too.
        /// </summary>
        private void LoadNotes()
        {
            if (File.Exists(filePath))
            {
                // ファイルが存在する場合、ファイルからメモを読み込む
                string json = File.ReadAllText(filePath);
                ObservableCollection<Note> loadedNotes = JsonSerializer.Deserialize<ObservableCollection<Note>>(json);

                // 読み込んだメモをNotesコレクションに反映する
                foreach (Note note in loadedNotes)
                {
                    note.ForegroundBrush = Properties.Settings.Default.Foreground;
                    note.BackgroundBrush = Properties.Settings.Default.TextBackground;
                    Notes.Add(note);
                }
            }
        }
        /// <summary>
        /// ContainerFromItem returns null for items whose row has not been generated, such as rows
        /// off screen under virtualization. Only rows that exist now are colored, and the scroll
        /// handler covers the rest as they appear.
        /// </summary>
        private void ColorListViewItems()
        {
            //ListViewの初期は装飾されないのらしい
            foreach (var item in NotesListView.ItemsSource)
            {
                var listViewItem = (ListViewItem)NotesListView.ItemContainerGenerator.ContainerFromItem(item);
                if (listViewItem != null)
                {
                    listViewItem.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
                    listViewItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));
                }
            }
        }

        private void ListView_Loaded(object sender, RoutedEventArgs e)
        {
            ColorListViewItems();
        }

        /// <summary>
        /// The whole collection is rewritten each time. System.Text.Json also writes the read-only
        /// DateFormatted property, which is ignored when read back because it has no setter.
        /// </summary>
        private void SaveNotes()
        {
            // Notesコレクションを直接保存する
            string updatedJson = JsonSerializer.Serialize(Notes);
            File.WriteAllText(filePath, updatedJson);
        }

        private void AddNewNote_Click(object sender, RoutedEventArgs e)
        {
            Note note = new Note
            {
                Title = "",
                Date = DateTime.Now,
                Content = ""
            };
            // The note joins the list before the dialog opens, so it stays there, empty, however
            // the dialog closes.
            Notes.Add(note);
            OpenEditWindow(note);
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settingsWindow = new SettingsWindow(new TextBox());
            if (settingsWindow.ShowDialog() == true)
            {
                SaveNotes();
                // The handler recolors once the containers are regenerated and then removes
                // itself, so each subscription fires its work only once.
                NotesListView.ItemContainerGenerator.StatusChanged += OnItemContainerStatusChanged;
            }
        }

        private void NotesListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (NotesListView.SelectedItem is Note selectedNote)
            {
                OpenEditWindow(selectedNote);
            }
        }

        /// <summary>
        /// Same coloring as ColorListViewItems. It is done only when the status reaches
        /// ContainersGenerated, and that is also when it unsubscribes.
        /// </summary>
        private void OnItemContainerStatusChanged(object sender, EventArgs e)
        {
            if (NotesListView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                foreach (var item in NotesListView.ItemsSource)
                {
                    var listViewItem = (ListViewItem)NotesListView.ItemContainerGenerator.ContainerFromItem(item);
                    if (listViewItem != null)
                    {
                        listViewItem.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.Foreground));
                        listViewItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.TextBackground));
                    }
                }
                NotesListView.ItemContainerGenerator.StatusChanged -= OnItemContainerStatusChanged;
            }
        }

        private void OpenEditWindow(Note note)
        {
            EditNoteWindow editWindow = new EditNoteWindow(note);
            if (editWindow.ShowDialog() == true)
            {
                SaveNotes();
                // Note raises no change notifications, so the list would keep showing an old title
                // without this refresh. The refresh regenerates containers, which is why the
                // recolor handler is hooked next.
                NotesListView.Items.Refresh();
                NotesListView.ItemContainerGenerator.StatusChanged += OnItemContainerStatusChanged;
            }
        }

        private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (NotesListView.SelectedItem is Note selectedNote)
            {
                Notes.Remove(selectedNote);
                SaveNotes();
            }
        }

        private void DeleteSelectedMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied first because removing from Notes also changes
            // SelectedItems, which cannot be altered while it is being enumerated.
            var selcollection = new System.Collections.ObjectModel.Collection<Note>();
            foreach (var i in NotesListView.SelectedItems)
            {
                Note? note = i as Note;
                if (note != null)
                {
                    selcollection.Add(note);
                }
            }
            foreach (var i in selcollection)
            {
                Notes.Remove(i);
            }
            SaveNotes();
        }

        private void DeleteAllMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Clearing runs only when some note is selected, and then it removes every note, not
            // just the selected ones.
            if (NotesListView.SelectedItem is Note selectedNote)
            {
                var result = MessageBox.Show("削除してもよろしいでしょうか？", "確認", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    Notes.Clear();
                    SaveNotes();
                    MessageBox.Show("削除しました。", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("削除をキャンセルしました。", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        private void GotoDateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            GotoDialog dlg = new GotoDialog();

            var bResult = dlg.ShowDialog();


            // A null result counts as accepted, as does true.
            if (bResult != false)
            {
                int i = 0;
                foreach (var note in Notes)
                {
                    // Only the date parts are compared, and the first match in collection order
                    // wins. The counter i equals the list index because ItemsSource is Notes
                    // itself, unsorted.
                    if (note.Date.Date == DateTime.Parse(dlg.InputDate).Date)
                    {
                        NotesListView.SelectedIndex = i;
                        NotesListView.ScrollIntoView(NotesListView.SelectedItem);
                        return;
                    }
                    i++;
                }
            }
        }

        private void GotoFirstLineMenuItem_Click(object sender, RoutedEventArgs e)
        {
            NotesListView.SelectedIndex = 0;
            NotesListView.ScrollIntoView(NotesListView.SelectedItem);
        }

        private void GotoLastLineMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // With no items this sets -1, which clears the selection.
            NotesListView.SelectedIndex = NotesListView.Items.Count - 1;
            NotesListView.ScrollIntoView(NotesListView.SelectedItem);
        }

        private bool LoadTextFilesFromFolder(string folderPath)
        {
            try
            {
                // 指定したフォルダ内の全てのテキストファイルを取得
                string[] textFiles = Directory.GetFiles(folderPath, "*.txt");

                // 各ファイルの内容をメモとして読み込む
                foreach (string filePath in textFiles)
                {
                    // Here filePath is the loop variable naming the text file, which hides the
                    // notes.json field.
                    string fileContent = File.ReadAllText(filePath);
                    string subText = "";
                    bool start = false;
                    // Leading blank lines are skipped, and everything from the first non-blank
                    // line on is kept. For example, "\r\n\r\nShopping\r\nmilk" gives
                    // "Shopping\r\nmilk\r\n", so the title is "Shopping". Only CRLF splits lines,
                    // so text with bare LF endings counts as one line and becomes the whole title.
                    // An all-blank file gives an empty title.
                    foreach (var line in fileContent.Split("\r\n"))
                    {
                        if (line.Trim() != "" && start == false)
                        {
                            start = true;
                        }
                        if (start == true)
                        {
                            subText = subText + line + "\r\n";
                        }
                    }

                    // Noteオブジェクトを作成し、ファイルの内容を反映する
                    Note note = new Note
                    {
                        Title = subText.Split("\r\n")[0],
                        Date = DateTime.Parse(Path.GetFileName(filePath).Replace(".txt", "")),
                        Content = fileContent
                    };

                    // メモをNotesに追加する
                    Notes.Add(note);
                }

                // An empty folder still returns true, so the caller's completion message follows
                // this one.
                if (textFiles.Length == 0)
                {
                    MessageBox.Show("指定されたフォルダにテキストファイルが見つかりませんでした。", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception ends the loop, and the caller then shows no completion message.
                MessageBox.Show("エラーが発生しました: " + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        private void ImportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // フォルダ選択ダイアログの作成
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 選択したフォルダ内の全てのテキストファイルを取得し、それぞれの内容をメモとして読み込む
                    string folderPath = dialog.SelectedPath;
                    // Notes from files read before a failure stay in the list, and they are saved
                    // when the window closes.
                    if (LoadTextFilesFromFolder(folderPath))
                    {
                        MessageBox.Show("インポートが完了しました。", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // This is the final write of the notes, together with persisting the application
            // settings.
            SaveNotes();
            Memozation.Properties.Settings.Default.Save();
        }
    }
}
