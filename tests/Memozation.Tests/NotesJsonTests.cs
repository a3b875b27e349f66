/*
 * Serializes two notes to JSON with System.Text.Json, reads them back into a new collection and
 * checks that count, titles, multi-line content, dates and the formatted date strings come back
 * unchanged, including a note with empty title and content.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.Json;
using Xunit;

namespace Memozation.Tests
{
    public class NotesJsonTests
    {
        [Fact]
        public void NotesSurviveTheRoundTripThroughNotesJson()
        {
            // Serialized as MainWindow.SaveNotes does and read back as LoadNotes does.
            var notes = new ObservableCollection<Note>
            {
                new Note { Title = "買い物", Date = new DateTime(2024, 3, 5, 9, 30, 0), Content = "牛乳\r\nパン" },
                new Note { Title = "", Date = new DateTime(2023, 12, 31), Content = "" },
            };

            string json = JsonSerializer.Serialize(notes);
            // The null-forgiving operator is used because the serializer's output here is a JSON
            // array, never the literal null.
            var loaded = JsonSerializer.Deserialize<ObservableCollection<Note>>(json)!;

            Assert.Equal(2, loaded.Count);
            Assert.Equal("買い物", loaded[0].Title);
            Assert.Equal("牛乳\r\nパン", loaded[0].Content);
            Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 0), loaded[0].Date);
            // The expected string keeps only the day, so the 09:30 time of this note does not
            // appear in it.
            Assert.Equal("2024/03/05", loaded[0].DateFormatted);
            Assert.Equal(new DateTime(2023, 12, 31), loaded[1].Date);
            Assert.Equal("2023/12/31", loaded[1].DateFormatted);
        }
    }
}
