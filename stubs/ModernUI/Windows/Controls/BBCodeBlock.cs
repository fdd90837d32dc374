// Part of a stand-in for FirstFloor.ModernUI: a TextBlock that shows simple BBCode.

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// Shows <see cref="BBCode"/> text with the tags [b], [i], [u], [color=...], [url] and [url=...]
    /// (tags are case-insensitive; unknown or unmatched tags are shown as text; line breaks are kept).
    /// A link opens through <see cref="DefaultLinkNavigator"/>: relative links in the ModernWindow, others
    /// (http, mailto, tel ...) with the shell.
    /// </summary>
    public class BBCodeBlock : TextBlock
    {
        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register(
            nameof(BBCode), typeof(string), typeof(BBCodeBlock),
            new FrameworkPropertyMetadata(null, (d, e) => ((BBCodeBlock)d).Render()));

        /// <summary>
        /// Only b, i, u, color and url are matched in this stub, so a [size=...] tag is shown as
        /// plain text, unlike ModernUI, whose BBCodeBlock also accepts [size] and sets the font
        /// size.
        /// </summary>
        private static readonly Regex TagPattern = new Regex(@"\[(/?)(b|i|u|color|url)(?:=([^\]]*))?\]",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// In this stub, one static navigator serves every block and cannot be replaced, unlike
        /// ModernUI, where each BBCodeBlock has a settable LinkNavigator property.
        /// </summary>
        private static readonly DefaultLinkNavigator Navigator = new DefaultLinkNavigator();

        public BBCodeBlock()
        {
            TextWrapping = TextWrapping.Wrap;
            AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnRequestNavigate));
        }

        /// <summary>The BBCode text shown.</summary>
        public string BBCode
        {
            get { return (string)GetValue(BBCodeProperty); }
            set { SetValue(BBCodeProperty, value); }
        }

        private void Render()
        {
            Inlines.Clear();
            var text = BBCode;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Each open element: its tag, its span, and the plain text inside it (for [url]text[/url]).
            var stack = new Stack<OpenTag>();
            var position = 0;
            foreach (Match match in TagPattern.Matches(text))
            {
                AddText(stack, text.Substring(position, match.Index - position));
                position = match.Index + match.Length;

                var name = match.Groups[2].Value.ToLowerInvariant();
                if (match.Groups[1].Value == "/")
                {
                    if (stack.Count > 0 && stack.Peek().Name == name)
                    {
                        Close(stack.Pop());
                    }
                    else
                    {
                        AddText(stack, match.Value);
                    }
                    continue;
                }

                var argument = match.Groups[3].Success ? match.Groups[3].Value.Trim() : null;
                var span = CreateSpan(name, argument);
                if (span == null)
                {
                    AddText(stack, match.Value);
                    continue;
                }
                Add(stack, span);
                stack.Push(new OpenTag(name, span));
            }
            AddText(stack, text.Substring(position));
        }

        private static Span CreateSpan(string name, string argument)
        {
            switch (name)
            {
                case "b":
                    return new Bold();
                case "i":
                    return new Italic();
                case "u":
                    return new Underline();
                case "color":
                    try
                    {
                        var color = (Color)ColorConverter.ConvertFromString(argument ?? string.Empty);
                        return new Span { Foreground = new SolidColorBrush(color) };
                    }
                    catch (FormatException)
                    {
                        return null;
                    }
                case "url":
                    var link = new Hyperlink();
                    link.SetResourceReference(TextElement.ForegroundProperty, "Hyperlink");
                    link.NavigateUri = ToUri(argument);
                    return link;
                default:
                    return null;
            }
        }

        private static void Close(OpenTag open)
        {
            var link = open.Span as Hyperlink;
            if (link != null && link.NavigateUri == null)
            {
                link.NavigateUri = ToUri(open.Text.ToString().Trim());
            }
        }

        private static Uri ToUri(string text)
        {
            Uri uri;
            return !string.IsNullOrEmpty(text) && Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out uri) ? uri : null;
        }

        private void AddText(Stack<OpenTag> stack, string text)
        {
            if (text.Length == 0)
            {
                return;
            }
            foreach (var open in stack)
            {
                open.Text.Append(text);
            }
            // Line breaks of the text become LineBreak elements.
            var lines = text.Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    Add(stack, new LineBreak());
                }
                if (lines[i].Length > 0)
                {
                    Add(stack, new Run(lines[i]));
                }
            }
        }

        private void Add(Stack<OpenTag> stack, Inline inline)
        {
            if (stack.Count > 0)
            {
                stack.Peek().Span.Inlines.Add(inline);
            }
            else
            {
                Inlines.Add(inline);
            }
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            e.Handled = true;
            try
            {
                Navigator.Navigate(e.Uri, this);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(ex.Message, e.Uri.OriginalString, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private sealed class OpenTag
        {
            public OpenTag(string name, Span span)
            {
                Name = name;
                Span = span;
                Text = new StringBuilder();
            }

            public string Name { get; }

            public Span Span { get; }

            public StringBuilder Text { get; }
        }
    }
}
