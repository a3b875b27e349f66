/*
 * A mutable note record that serializes to JSON. It holds a title, text and timestamp, plus two
 * color strings that the list fills from the settings. DateFormatted derives the list's date
 * column from Date in yyyy/MM/dd form.
 */
using System;

namespace Memozation
{
    public class Note
    {
        private DateTime _date;
        private string? _background;
        private string? _foreground;

        public string Title { get; set; }
        public DateTime Date
        {
            get => _date;
            set => _date = value;
        }
        /// <summary>
        /// The time of day is dropped here, so several notes from one day show the same text.
        /// </summary>
        public string DateFormatted => Date.ToString("yyyy/MM/dd");
        public string? Content { get; set; }
        public string? BackgroundBrush { get => _background; set => _background = value; }
        public string? ForegroundBrush { get => _foreground; set => _foreground = value; }
    }
}
