// Part of a stand-in for FirstFloor.ModernUI: a navigation link shown by ModernWindow (menu and title links).

using System;
using System.ComponentModel;
using System.Windows;

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// A link with a caption, a target page, a counter badge and a visibility.
    /// </summary>
    public class Link : INotifyPropertyChanged
    {
        private string _displayName;
        private Uri _source;
        private int _counter;
        private Visibility _visibility = Visibility.Visible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The caption.</summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { Set(ref _displayName, value, nameof(DisplayName)); }
        }

        /// <summary>The page the link opens, usually relative such as "Pages/Help.xaml".</summary>
        public Uri Source
        {
            get { return _source; }
            set { Set(ref _source, value, nameof(Source)); }
        }

        /// <summary>A number shown next to the caption when it is above zero.</summary>
        public int Counter
        {
            get { return _counter; }
            set { Set(ref _counter, value, nameof(Counter)); }
        }

        /// <summary>Whether the link is shown.</summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set { Set(ref _visibility, value, nameof(Visibility)); }
        }

        private void Set<T>(ref T field, T value, string name)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
