// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Layout of PDFViewWPF: a scroll viewer holding the pages one below the other (or the current page
// only), each a white box of the page size times the zoom with a margin of Gap/2 around it, and a
// canvas over them (GetCanvas). All pages have the size of the document's first page, so page
// positions are computed, not measured. Annotations are boxes at their rectangles; with the Edit
// tool they show a text box (new text: AnnotationEdited) and a remove button.

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace pdftron.PDF
{
    public partial class PDFViewWPF
    {
        /// <summary>space between pages and around them</summary>
        const double Gap = 10;

        ScrollViewer _scroll;
        StackPanel _pages;
        Canvas _canvas;
        DockPanel _signBar;
        TextBlock _signText;
        Button _signButton;

        /// <summary>true while a scroll made by the view has not been reported yet</summary>
        bool _programmaticScroll;

        /// <summary>true while a refit after a size change is waiting</summary>
        bool _refitPending;

        void BuildVisuals()
        {
            _pages = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top };
            _canvas = new Canvas { IsHitTestVisible = false };
            var content = new Grid();
            content.Children.Add(_pages);
            content.Children.Add(_canvas);
            _scroll = new ScrollViewer
            {
                Content = content,
                Background = Brushes.Gray,
                VerticalScrollBarVisibility = ScrollBarVisibility.Visible,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                Focusable = false
            };
            _scroll.ScrollChanged += OnScrollChanged;

            _signText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 6, 0) };
            _signButton = new Button { Content = "Sign", Padding = new Thickness(10, 2, 10, 2), Margin = new Thickness(2) };
            _signButton.Click += (s, e) => _tools?.Sign();
            _signBar = new DockPanel { Background = Brushes.LightYellow, Visibility = Visibility.Collapsed };
            DockPanel.SetDock(_signButton, Dock.Right);
            _signBar.Children.Add(_signButton);
            _signBar.Children.Add(_signText);

            var root = new DockPanel();
            DockPanel.SetDock(_signBar, Dock.Top);
            root.Children.Add(_signBar);
            root.Children.Add(_scroll);
            Content = root;
        }

        /// <summary>the page box (llx, lly, urx, ury) in PDF units</summary>
        double[] Box
        {
            get { return _doc != null ? _doc.Scan.PageBox : new double[] { 0, 0, 612, 792 }; }
        }

        bool Turned
        {
            get { return _rotation == Page.Rotate.e_90 || _rotation == Page.Rotate.e_270; }
        }

        /// <summary>size of a shown page at zoom 1</summary>
        void UnscaledSize(out double width, out double height)
        {
            var b = Box;
            width = Turned ? b[3] - b[1] : b[2] - b[0];
            height = Turned ? b[2] - b[0] : b[3] - b[1];
        }

        /// <summary>a page point (PDF units) as a point of the shown page box (top left 0,0)</summary>
        void PageToLocal(double x, double y, out double u, out double v)
        {
            var b = Box;
            double w = b[2] - b[0], h = b[3] - b[1];
            x -= b[0];
            y -= b[1];
            switch (_rotation)
            {
                case Page.Rotate.e_90: u = y; v = x; break;
                case Page.Rotate.e_180: u = w - x; v = y; break;
                case Page.Rotate.e_270: u = h - y; v = w - x; break;
                default: u = x; v = h - y; break;
            }
            u *= _zoom;
            v *= _zoom;
        }

        /// <summary>the reverse of PageToLocal</summary>
        void LocalToPage(double u, double v, out double x, out double y)
        {
            var b = Box;
            double w = b[2] - b[0], h = b[3] - b[1];
            u /= _zoom;
            v /= _zoom;
            switch (_rotation)
            {
                case Page.Rotate.e_90: x = v; y = u; break;
                case Page.Rotate.e_180: x = w - u; y = v; break;
                case Page.Rotate.e_270: x = w - v; y = h - u; break;
                default: x = u; y = h - v; break;
            }
            x += b[0];
            y += b[1];
        }

        /// <summary>left of the page boxes in the scrolled content</summary>
        double PageLeft()
        {
            double w, h;
            UnscaledSize(out w, out h);
            var stack = w * _zoom + Gap;
            return (Math.Max(_scroll.ViewportWidth, stack) - stack) / 2 + Gap / 2;
        }

        /// <summary>top of a page box in the scrolled content</summary>
        double PageTop(int page)
        {
            double w, h;
            UnscaledSize(out w, out h);
            return _presentation == PagePresentationMode.Single ? Gap / 2 : (page - 1) * (h * _zoom + Gap) + Gap / 2;
        }

        /// <summary>the zoom the fit modes ask for; false when unchanged or not known yet</summary>
        bool Refit()
        {
            if (_viewMode == PageViewMode.Zoom || _doc == null) return false;
            double vw = _scroll.ViewportWidth, vh = _scroll.ViewportHeight, w, h;
            if (vw <= Gap || vh <= Gap) return false;
            UnscaledSize(out w, out h);
            // one pixel less, so that rounding never makes a horizontal scroll bar appear
            var zoom = (vw - Gap - 1) / w;
            if (_viewMode == PageViewMode.FitPage) zoom = Math.Min(zoom, (vh - Gap - 1) / h);
            zoom = Math.Max(0.05, Math.Min(20, zoom));
            if (Math.Abs(zoom - _zoom) < 1e-9) return false;
            _zoom = zoom;
            return true;
        }

        /// <summary>redraws after a change; keeps the relative scroll position (or goes to the top)</summary>
        void Relayout(bool keepScroll)
        {
            var ratio = keepScroll && _scroll.ExtentHeight > 0 ? _scroll.VerticalOffset / _scroll.ExtentHeight : 0;
            var zoomChanged = Refit();
            Render();
            UpdateLayout();
            ScrollTo(ratio * _scroll.ExtentHeight);
            if (zoomChanged) CurrentZoomChanged?.Invoke(this);
            if (_doc != null || keepScroll) LayoutChanged?.Invoke(this);
        }

        /// <summary>sets a new zoom and redraws</summary>
        void ApplyZoom(double zoom)
        {
            var changed = Math.Abs(zoom - _zoom) > 1e-9;
            _zoom = zoom;
            Relayout(true);
            if (changed) CurrentZoomChanged?.Invoke(this);
        }

        /// <summary>goes to a page, from a page y (PDF units) when given</summary>
        bool GoTo(int page, double? top)
        {
            var count = GetPageCount();
            if (_doc == null || page < 1 || page > count) return false;
            var changed = page != _current;
            _current = page;
            if (_presentation == PagePresentationMode.Single && changed)
            {
                Render();
                UpdateLayout();
            }
            double u = 0, v = 0;
            if (top.HasValue) PageToLocal(Box[0], top.Value, out u, out v);
            ScrollTo(PageTop(page) - Gap / 2 + v);
            if (changed) CurrentPageNumberChanged?.Invoke(this, page, count);
            if (changed && _presentation == PagePresentationMode.Single) LayoutChanged?.Invoke(this);
            return true;
        }

        void ScrollTo(double offset)
        {
            UpdateLayout();
            var target = Math.Max(0, Math.Min(offset, _scroll.ScrollableHeight));
            if (Math.Abs(target - _scroll.VerticalOffset) < 0.5) return;
            _programmaticScroll = true;
            _scroll.ScrollToVerticalOffset(target);
        }

        void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_doc == null) return;
            if ((e.ViewportWidthChange != 0 || e.ViewportHeightChange != 0) && _viewMode != PageViewMode.Zoom && !_refitPending)
            {
                // after this layout pass, not inside it
                _refitPending = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
                {
                    _refitPending = false;
                    if (_doc != null) Relayout(true);
                }));
            }
            if (e.VerticalChange == 0) return;
            if (_programmaticScroll)
            {
                _programmaticScroll = false;
                return;
            }
            if (_presentation != PagePresentationMode.SingleContinuous) return;

            double w, h;
            UnscaledSize(out w, out h);
            var probe = _scroll.VerticalOffset + _scroll.ViewportHeight / 3;
            var page = Math.Max(1, Math.Min(GetPageCount(), (int)Math.Floor(probe / (h * _zoom + Gap)) + 1));
            if (page == _current) return;
            _current = page;
            CurrentPageNumberChanged?.Invoke(this, page, GetPageCount());
        }

        /// <summary>redraws the annotations (after a tool changed them or the tool changed)</summary>
        internal void ShowAnnotations()
        {
            Render();
            if (_doc != null) LayoutChanged?.Invoke(this);
        }

        /// <summary>builds the page boxes and the signing bar</summary>
        void Render()
        {
            _pages.Children.Clear();
            var signable = _tools != null && _tools.CanSign;
            var signed = _doc != null && _doc.IsSigned();
            _signBar.Visibility = signable || signed ? Visibility.Visible : Visibility.Collapsed;
            _signButton.Visibility = signable ? Visibility.Visible : Visibility.Collapsed;
            _signText.Text = signed ? "This document is signed." : "This document has a signature field."
                + (_tools?.Certificate != null ? " Sign as " + _tools.Certificate.Subject : "");
            if (_doc == null) return;

            double w, h;
            UnscaledSize(out w, out h);
            for (var n = 1; n <= GetPageCount(); n++)
            {
                if (_presentation == PagePresentationMode.Single && n != _current) continue;
                _pages.Children.Add(MakePage(n, w * _zoom, h * _zoom));
            }
        }

        FrameworkElement MakePage(int number, double width, double height)
        {
            var page = new Grid { Width = width, Height = height, Margin = new Thickness(Gap / 2), Background = Brushes.White };
            page.Children.Add(new TextBlock
            {
                Text = number.ToString(),
                FontSize = Math.Max(8, 48 * _zoom),
                Foreground = Brushes.LightGray,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            });
            var marks = new Canvas();
            foreach (var annot in _doc.AnnotsOnPage(number).Where(a => a.Type != Annot.Type.e_Popup && (a.Flags & 2) == 0))
                marks.Children.Add(MakeMarker(annot));
            page.Children.Add(marks);
            if (_tools != null && _tools.CreatesAnnotations) page.Cursor = Cursors.Cross;
            page.MouseLeftButtonUp += (s, e) =>
            {
                if (_tools == null || _doc == null) return;
                var p = e.GetPosition(page);
                double x, y;
                LocalToPage(p.X, p.Y, out x, out y);
                _tools.PageClicked(number, x, y, Box);
            };
            return page;
        }

        FrameworkElement MakeMarker(AnnotData annot)
        {
            double u1, v1, u2, v2;
            PageToLocal(annot.X1, annot.Y1, out u1, out v1);
            PageToLocal(annot.X2, annot.Y2, out u2, out v2);
            var yellow = annot.Type == Annot.Type.e_Highlight || annot.Type == Annot.Type.e_Text;
            var color = yellow ? Color.FromRgb(0xE0, 0xC0, 0x00) : Color.FromRgb(0xD0, 0x20, 0x20);
            var label = string.IsNullOrEmpty(annot.Contents) ? annot.Subject ?? annot.Type.ToString().Substring(2) : annot.Contents;
            var marker = new Border
            {
                Width = Math.Max(12, Math.Abs(u2 - u1)),
                Height = Math.Max(12, Math.Abs(v2 - v1)),
                Background = new SolidColorBrush(Color.FromArgb(0x40, color.R, color.G, color.B)),
                BorderBrush = new SolidColorBrush(color),
                BorderThickness = new Thickness(1),
                ToolTip = string.Format("{0} - {1} {2:g}\n{3}", annot.Subject ?? annot.Type.ToString().Substring(2), annot.Author, annot.Date, annot.Contents)
            };
            Canvas.SetLeft(marker, Math.Min(u1, u2));
            Canvas.SetTop(marker, Math.Min(v1, v2));
            marker.MouseLeftButtonUp += (s, e) => e.Handled = true;

            if (_tools != null && _tools.Editing)
            {
                marker.MinWidth = 140;
                marker.MinHeight = 44;
                var remove = new Button { Content = "\u00D7", Padding = new Thickness(4, 0, 4, 0), ToolTip = "Remove" };
                remove.Click += (s, e) => _tools?.Remove(annot);
                var text = new TextBox { Text = annot.Contents ?? "", AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
                text.LostKeyboardFocus += (s, e) => _tools?.Edit(annot, text.Text);
                var panel = new DockPanel();
                DockPanel.SetDock(remove, Dock.Right);
                panel.Children.Add(remove);
                panel.Children.Add(text);
                marker.Child = panel;
            }
            else
            {
                marker.Child = new TextBlock
                {
                    Text = label,
                    FontSize = Math.Max(6, 10 * _zoom),
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    Margin = new Thickness(2, 0, 2, 0)
                };
            }
            return marker;
        }
    }
}
