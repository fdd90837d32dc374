/*
 * Shows the user's meetings and polls as a calendar grid and can copy them into a desktop calendar
 * through OutlookHandler. The page's DataContext is a MeetingsData object. PageLoaded creates it
 * or refreshes it, builds the grid, and subscribes to its PropertyChanged event so the grid is
 * rebuilt from scratch when CalendarEntries changes. Row 0 holds a header with a date cell and one
 * column per committee. Each later row is one group of CalendarEntries, whose key is its date, and
 * each cell stacks that committee's meetings and then its polls. Export and Remove do their work
 * on a new thread, then return to the UI thread through Dispatcher.Invoke to re-enable the buttons
 * and report the result. Tiles for committees the current user belongs to are clickable and open a
 * dialog that reuses a single MeetingDetail or PollDetail view.
 */
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Converter;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Threading;
using com.cyvotro.twelve.Windows.Security;
using TextBlock = System.Windows.Controls.TextBlock;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// Interaction logic for Meetings.xaml
    /// </summary>
    public partial class Meetings
    {
        /// <summary>
        /// Casts the DataContext, so this is null until PageLoaded assigns a MeetingsData.
        /// ResizeGrid relies on that null to skip work before the first load.
        /// </summary>
        public MeetingsData Data
        {
            get { return (MeetingsData)this.DataContext; }
        }

        /// <summary>
        /// Created on first use in Select and then reused for every meeting dialog.
        /// CollaborateClick also reads it, so it must hold the meeting of the open dialog.
        /// </summary>
        public MeetingDetail MeetingDetail { get; set; }
        /// <summary>
        /// Created on first use in Select and reused for every poll dialog, with only its
        /// DataContext swapped.
        /// </summary>
        public PollDetail PollDetail { get; set; }
        /// <summary>
        /// Vector path for the export button icon, parsed once per page instance.
        /// </summary>
        private readonly Geometry _exporticon = Geometry.Parse("M5.12,5L5.93,4H17.93L18.87,5M12,17.5L6.5,12H10V10H14V12H17.5L12,17.5M20.54,5.23L19.15,3.55C18.88,3.21 18.47,3 18,3H6C5.53,3 5.12,3.21 4.84,3.55L3.46,5.23C3.17,5.57 3,6 3,6.5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V6.5C21,6 20.83,5.57 20.54,5.23Z");
        private readonly Geometry _removeicon = Geometry.Parse("M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z");
        /// <summary>
        /// Set in PageLoaded from the current tenant's display name. Export and Remove both use it
        /// as the calendar name, so a tenant change is only seen after the next load.
        /// </summary>
        string _calendarName;
        private ModernButton _export;
        private ModernButton _remove;
        /// <summary>
        /// Starts empty. PageLoaded replaces it with the export/remove bar only when calendar
        /// export is enabled.
        /// </summary>
        private StackPanel _meetingAppBarContent = new StackPanel();

        public Meetings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base initialization runs first, then resizes are hooked so committee column widths
        /// follow the window width.
        /// </summary>
        internal override void PageInitialized(object sender, EventArgs e)
        {
            base.PageInitialized(sender, e);
            SizeChanged += ResizeGrid;
        }

        /// <summary>
        /// Builds a 40-unit round icon button wired to Export. PageLoaded calls this on every load,
        /// so each load replaces the previous button and its handler.
        /// </summary>
        private ModernButton GetExportButton()
        {
            var btn = new ModernButton
            {
                ToolTip = Translations.ButtonExport,
                IconData = _exporticon,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = (Brush)Application.Current.Resources["AccentForeground"],
                EllipseDiameter = 40,
                IconHeight = 22,
                IconWidth = 22,
                Cursor = Cursors.Hand
            };
            btn.Click += Export;
            return btn;
        }

        /// <summary>
        /// The button starts hidden. PageLoaded makes it visible after placing it in the app bar,
        /// so it appears together with the export button.
        /// </summary>
        private ModernButton GetRemoveButton()
        {
            var btn = new ModernButton
            {
                ToolTip = Translations.ButtonRemove,
                IconData = _removeicon,
                Visibility = Visibility.Hidden,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = (Brush)Application.Current.Resources["AccentForeground"],
                EllipseDiameter = 40,
                IconHeight = 22,
                IconWidth = 22,
                Cursor = Cursors.Hand
            };
            btn.Click += Remove;
            return btn;
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            // A page that is unloading skips the base load and all setup, including the grid build
            // and the event subscription.
            if (IsUnloading)
            {
                return;
            }
            base.PageLoaded(sender, e);
            if (SystemParameters.EnableCalendarExport)
            {
                // The 40-unit bottom margin keeps the scrolled grid clear of the app bar. Without
                // the bar, an 8-unit margin is used.
                Scroller.Margin = new Thickness(0, 8, 0, 40);
                _calendarName = TenantDataLayer.Instance.CurrentTenant.DisplayName;
                _export = GetExportButton();
                _remove = GetRemoveButton();
                // A new bar is built on each load with export first and remove second, and then
                // handed to the parent window.
                _meetingAppBarContent = new StackPanel
                {
                    Name = "MeetingsAppBarContent",
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Children = {_export, _remove}
                };
                _export.ToolTip = Translations.ButtonExport;
                _export.IconData = _exporticon;
                _remove.Visibility = Visibility.Visible;
                ParentWindow.AppBarContent = _meetingAppBarContent;
            }
            else
            {
                Scroller.Margin = new Thickness(0, 8, 0, 8);
            }

            // The first load creates the MeetingsData. Later loads that keep the same context ask
            // it to fetch its data again instead of replacing it.
            if (DataContext as MeetingsData == null)
            {
                DataContext = new MeetingsData();
            }
            else
            {
                Data.GetData();
            }

            if (SystemParameters.EnableCalendarExport)
            {
                // Runs after the DataContext is assigned because the app bar is given Data.
                ParentWindow.ShowAppBar(Data);
            }
            // Needs Data.Committees, Data.CalendarEntries and ParentWindow.ActualWidth, so it
            // comes after the data is in place.
            InitializeGrid();
            // The grid is rebuilt whenever CalendarEntries is reported as changed. The handler is
            // taken off first, so a data context kept across loads has it once.
            Data.PropertyChanged -= DataPropertyChanged;
            Data.PropertyChanged += DataPropertyChanged;

            CheckDialogs();
        }

        /// <summary>
        /// Locks both buttons and shows wait cursors on the UI thread before the worker starts. The
        /// finally block is the only place that unlocks them, so a second export or remove cannot
        /// start while one is running.
        /// </summary>
        private void Export(object sender, RoutedEventArgs e)
        {
            ParentWindow.IsProgressActive = true;
            _export.IsEnabled = _remove.IsEnabled = false;
            _export.Cursor = _remove.Cursor = Cursors.Wait;
            Cursor = Cursors.Wait;
            // The thread is started and not kept, so nothing waits for it or stops it.
            new Thread(() =>
            {
                bool isFinish = false;
                try
                {
                    // The range runs from today's midnight with no real upper bound. A meeting
                    // that begins at 08:00 today is included; one at 23:00 yesterday is not. An
                    // entry whose date is null fails both lifted comparisons and is left out.
                    var selectedDate = DateTime.Today;
                    var selectedDateEnd = DateTime.MaxValue;

                    bool showVoting = false;
                    string labelPoll = string.Empty;

                    // The voting flag and the poll label are read through the dispatcher on the UI
                    // thread before any OutlookHandler work starts.
                    Dispatcher.Invoke(() =>
                    {
                        showVoting = SystemParameters.ShowVoting;
                        labelPoll = Translations.LabelPoll;
                    });

                    using (var oh = new OutlookHandler())
                    {
                        // An existing calendar is emptied first, so repeated exports replace its
                        // appointments instead of adding duplicates. The calendar is then fetched
                        // again by name.
                        if (oh.CalendarCreated(_calendarName))
                        {
                            oh.RemoveAppointments(oh.GetCalendar(_calendarName));
                        }
                        var calendar = oh.GetCalendar(_calendarName);
                        // Reads the personal meeting list from the shared data layer, not from
                        // this page's Data, so the export does not depend on the year shown in the
                        // grid.
                        foreach (var meeting in TwelveDataLayer.Instance.PersonalMeetings.Where(m => m.BeginDate >= selectedDate && m.BeginDate <= selectedDateEnd))
                        {
                            oh.AddAppointment(calendar, meeting.BeginDate.Value, meeting.EndDate.Value, meeting.Title, meeting.Agenda, meeting.Location, meeting.Committee.CommitteeName);
                        }

                        if (showVoting)
                        {
                            // Polls become all-day entries on their CalendarDate, with the poll
                            // label in the position where meetings pass the committee name.
                            foreach (var poll in TwelveDataLayer.Instance.FilteredPolls.Where(m => m.CalendarDate >= selectedDate && m.CalendarDate <= selectedDateEnd))
                            {
                                oh.AddAllDayAppointment(calendar, poll.CalendarDate.Value, poll.Title, poll.Description, "", labelPoll);
                            }
                        }
                    }
                    // Set only after the using block has disposed the handler, so a failure during
                    // disposal also skips the success message.
                    isFinish = true;
                }
                catch (Exception err)
                {
                    Logger.Instance.Log(Level.Error, "Meetings.Export", err);
                    // The error dialog is shown through Dispatcher.Invoke, which blocks this
                    // worker until the dialog is closed. The buttons therefore stay locked until
                    // the user dismisses the error.
                    NotOutlookFoundErrorDialog();
                }
                finally
                {
                    // Always runs on the UI thread, on success or failure, to restore the cursors
                    // and buttons. The confirmation appears only when the whole export finished.
                    Dispatcher.Invoke(() =>
                    {
                        _export.Cursor = _remove.Cursor = Cursors.Hand;
                        _export.IsEnabled = _remove.IsEnabled = true;
                        Cursor = null;
                        ParentWindow.IsProgressActive = false;
                        if (isFinish)
                        {
                            ModernDialog.ShowMessage(Translations.MessageBodyCalendarExport, Translations.MessageTitleCalendarExport, MessageBoxButton.OK, null, null, null, null, Translations.MessageOk);
                        }
                    });
                }
            }).Start();
        }

        /// <summary>
        /// Uses the same locking and unlocking as Export, but deletes the whole calendar named
        /// _calendarName instead of filling it.
        /// </summary>
        private void Remove(object sender, RoutedEventArgs e)
        {
            ParentWindow.IsProgressActive = true;
            _export.IsEnabled = _remove.IsEnabled = false;
            _export.Cursor = _remove.Cursor = Cursors.Wait;
            Cursor = Cursors.Wait;
            new Thread(() =>
            {
                bool isFinish = false;
                try
                {
                    using (var oh = new OutlookHandler())
                    {
                        // Removing the calendar takes every exported meeting and poll with it, not
                        // only those from today onward.
                        oh.RemoveCalendar(_calendarName);
                    }
                    isFinish = true;
                }
                catch (Exception err)
                {
                    Logger.Instance.Log(Level.Error, "Meetings.Remove", err);
                    NotOutlookFoundErrorDialog();
                }
                finally
                {
                    Dispatcher.Invoke(() =>
                    {
                        _export.Cursor = _remove.Cursor = Cursors.Hand;
                        _export.IsEnabled = _remove.IsEnabled = true;
                        Cursor = null;
                        ParentWindow.IsProgressActive = false;
                        if (isFinish)
                        {
                            ModernDialog.ShowMessage(Translations.MessageBodyCalendarClean, Translations.MessageTitleCalendarExport, MessageBoxButton.OK, null, null, null, null, Translations.MessageOk);
                        }
                    });
                }
            }).Start();
        }

        /// <summary>
        /// Can be called from worker threads because it builds and shows the dialog on the UI
        /// thread. The caller waits until the modal dialog is closed.
        /// </summary>
        private void NotOutlookFoundErrorDialog()
        {
            Dispatcher.Invoke(() =>
            {
                ModernDialog dlg = new ModernDialog
                {
                    Title = Translations.MessageTitleInfo,
                    Content = new BBCodeBlock
                    {
                        BBCode = "Outlook does not found",
                        Margin = new Thickness(0, 0, 0, 8)
                    },
                    MinHeight = 180,
                    MinWidth = 320,
                    ResizeMode = ResizeMode.CanResize
                };
                // Only the OK button is kept.
                dlg.Buttons = new[] { dlg.OkButton };
                dlg.ShowDialog();
            });
        }

        /// <summary>
        /// Only a change to CalendarEntries triggers a rebuild; every other property name is
        /// ignored. Dispatcher.Invoke lets the event come from any thread, the rebuild always runs
        /// on the UI thread, and the thread that raised it waits.
        /// </summary>
        public void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CalendarEntries")
            {
                Dispatcher.Invoke(InitializeGrid);
            }
        }

        private void ResizeGrid(object sender, SizeChangedEventArgs e)
        {
            if (Data == null)
            {
                return;
            }
            // 150 units are reserved and the rest is split evenly. For example, a 1350-wide window
            // with 4 committees gives (1350 − 150) / 4 = 300 per column and 290 for the header
            // content. With no committees the division gives infinity, but there are then no
            // committee columns to apply it to.
            var width = (ParentWindow.ActualWidth - 150) / Data.Committees.Count;
            // Starts at 1 because column 0 is the date column, which keeps its automatic width.
            for (int i = 1; i < ContentGrid.ColumnDefinitions.Count; i++)
            {
                // Also narrows the header tile in row 0 of the same column, keeping it 10 units
                // inside the column to match InitializeGrid.
                ContentGrid.ColumnDefinitions[i].MaxWidth = width;
                ((Grid)ContentGrid.Children.OfType<Border>().First(b => Grid.GetRow(b) == 0 && Grid.GetColumn(b) == i).Child).MaxWidth = width - 10;

            }
        }

        /// <summary>
        /// Rebuilds the whole grid from scratch by clearing every child, row and column before
        /// adding new ones. Row 0 and column 0 are headers, so entry row r lands in grid row r + 1
        /// and committee i in column i + 1.
        /// </summary>
        private void InitializeGrid()
        {
            ContentGrid.Children.Clear();
            ContentGrid.RowDefinitions.Clear();
            ContentGrid.ColumnDefinitions.Clear();

            // The header row sizes to its content but never grows beyond 66 units.
            ContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto, MaxHeight = 66 });
            ContentGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            // The corner cell, with header colours and no margin (header true, margin and padding
            // false).
            ContentGrid.Children.Add(GetStaticTileBox(null, 0, 0, GetTextBlock(Translations.LabelDate, true), true, false, false));
            // Uses the same width formula as ResizeGrid, so the first build and later resizes
            // agree.
            var width = (ParentWindow.ActualWidth - 150) / Data.Committees.Count;
            for (int i = 0; i < Data.Committees.Count; i++)
            {
                var committee = Data.Committees[i];
                // Each committee column is at least 150 units wide. That minimum wins over the
                // computed width when the window is narrow.
                ContentGrid.ColumnDefinitions.Add(new ColumnDefinition { MinWidth = 150, MaxWidth = width });
                var grid = GetGrid(0, 2);
                grid.MinWidth = 150;
                grid.MaxWidth = width - 10;
                // The icon column sizes to the 50-unit image, and the name takes the remaining
                // star column.
                grid.ColumnDefinitions[0].Width = GridLength.Auto;
                grid.Children.Add(GetImage(0, 0,
                    new Binding("CommitteeIcon")
                    {
                        Converter = new ByteArrayToImageSource()
                    }));
                grid.Children.Add(GetTextBlock(0, 1, new Binding("CommitteeName"), true, true));
                // The committee is the tile's DataContext, so the CommitteeIcon and CommitteeName
                // bindings resolve against it. With header true, margin true and padding false,
                // the margin becomes (8,0,0,0).
                ContentGrid.Children.Add(GetStaticTileBox(committee, 0, i + 1, grid, true, true, false));
            }
            var rowIndex = 0;
            // Kept across rows in the enumeration order of CalendarEntries. Each trip-header
            // meeting replaces it, and later rows inside its time span show it again.
            Meeting tripHeader = null;
            foreach (var row in Data.CalendarEntries)
            {
                ContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The date cell uses the group key as its DataContext. Bindings without a path
                // format that date as month and day ("{0:M}") above the weekday name ("{0:dddd}").
                // Padding alone gives the margin (0,8,0,0), and the configured date colours
                // replace the header background.
                ContentGrid.Children.Add(GetStaticTileBox(row.Key, rowIndex + 1, 0, GetVerticalStackPanel(GetTextBlock(new Binding { StringFormat = "{0:M}" }, true), GetTextBlock(new Binding { StringFormat = "{0:dddd}" })), true, false, true, SystemParameters.CalendarDateColumnBackgroundColor, SystemParameters.CalendarDateColumnTextColor));

                for (int i = 0; i < Data.Committees.Count; i++)
                {
                    var committee = Data.Committees[i];
                    // Membership of the current person in this committee decides between clickable
                    // and static tiles for every entry in this column.
                    var canedit = committee.CommitteePeople.Any(cp => cp.IdPerson == CurrentUser.Instance.PersonId);
                    var entries = row.Where(m => committee.Id == m.IdCommittee).ToList();
                    var meetings = entries.OfType<Meeting>().ToList();
                    var polls = entries.OfType<Poll>().ToList();
                    var childIndex = 0;
                    // One star row per entry of this committee and no column definitions, so the
                    // grid has one implicit column. A carried trip header appends one more row.
                    var grid = GetGrid(rowIndex + 1, i + 1, entries.Count, 0);

                    // Only the first committee column repeats the trip header, and only when the
                    // row date lies strictly between its begin and end. For a trip from 3 May
                    // 09:00 to 6 May 18:00, the rows for 4, 5 and 6 May (each at midnight) show
                    // it. The 3 May row does not, because the trip header itself is already placed
                    // there.
                    if (i == 0 && tripHeader != null && tripHeader.BeginDate < row.Key && tripHeader.EndDate > row.Key)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        if (canedit)
                        {
                            grid.Children.Add(GetInteractiveTileBox(tripHeader, 0, 0, Application.Current.Resources["Accent"] as Brush, Application.Current.Resources["AccentForeground"] as Brush, GetGrid(GetTextBlock(new Binding("Title"), false, true))));
                        }
                        else
                        {
                            grid.Children.Add(GetStaticTileBox(tripHeader, 0, 0, Application.Current.Resources["Accent"] as Brush, Application.Current.Resources["AccentForeground"] as Brush, GetGrid(GetTextBlock(new Binding("Title"), wrap: true))));
                        }
                        // Moves this cell's meetings and polls down by one row, below the carried
                        // trip header.
                        childIndex = 1;
                    }

                    for (int j = 0; j < meetings.Count; j++)
                    {
                        // A trip-header meeting shows its title in accent colours instead of a
                        // time span, and becomes the header carried into later rows.
                        if (meetings[j].IsTripHeader)
                        {
                            tripHeader = meetings[j];
                            if (canedit)
                            {
                                grid.Children.Add(GetInteractiveTileBox(meetings[j], j + childIndex, 0, Application.Current.Resources["Accent"] as Brush, Application.Current.Resources["AccentForeground"] as Brush, GetGrid(GetTextBlock(new Binding("Title"), false, true))));
                            }
                            else
                            {
                                grid.Children.Add(GetStaticTileBox(meetings[j], j + childIndex, 0, Application.Current.Resources["Accent"] as Brush, Application.Current.Resources["AccentForeground"] as Brush, GetGrid(GetTextBlock(new Binding("Title"), wrap: true))));
                            }
                        }
                        else
                        {
                            if (canedit)
                            {
                                // Normal meetings show their short begin and end times ("{0:t}").
                                // A committee without a text colour falls back to black.
                                grid.Children.Add(GetInteractiveTileBox(meetings[j], j + childIndex, 0, committee.BackgroundColor, committee.TextColor ?? "#000000", GetHorizontalStackPanel(GetTextBlock(new Binding("BeginDate") { StringFormat = "{0:t}" }), GetTextBlock(" - "), GetTextBlock(new Binding("EndDate") { StringFormat = "{0:t}" }))));
                            }
                            else
                            {
                                grid.Children.Add(GetStaticTileBox(meetings[j], j + childIndex, 0, GetHorizontalStackPanel(GetTextBlock(new Binding("BeginDate") { StringFormat = "{0:t}" }), GetTextBlock(" - "), GetTextBlock(new Binding("EndDate") { StringFormat = "{0:t}" })), false, true, true, committee.BackgroundColor, committee.TextColor ?? "#000000"));
                            }
                        }
                    }
                    // Polls are placed after all meetings. For example, a carried header, 2
                    // meetings and 1 poll use rows 0, 1–2 and 3.
                    childIndex = childIndex + meetings.Count;
                    for (int j = 0; j < polls.Count; j++)
                    {
                        if (canedit)
                        {
                            grid.Children.Add(GetInteractiveTileBox(polls[j], j + childIndex, 0, committee.BackgroundColor, committee.TextColor ?? "#000000", GetGrid(GetTextBlock(new Binding("Title"), false, true))));
                        }
                        else
                        {
                            grid.Children.Add(GetStaticTileBox(polls[j], j + childIndex, 0, GetGrid(GetTextBlock(new Binding("Title"), false, true)), false, true, true, committee.BackgroundColor, committee.TextColor ?? "#000000"));
                        }
                    }
                    // A cell with nothing to show gets an empty placeholder tile, so every
                    // row/column position is still filled and keeps the 60-unit minimum height.
                    if (grid.Children.Count > 0)
                    {
                        ContentGrid.Children.Add(grid);
                    }
                    else
                    {
                        ContentGrid.Children.Add(GetStaticTileBox(null, rowIndex + 1, i + 1, GetTextBlock("", false), false));
                    }
                }
                rowIndex++;
            }

        }

        /// <summary>
        /// Builds a tile from the StaticTileBox style. The margin and padding flags pick the outer
        /// margin: both true gives (8,8,0,0), margin only (8,0,0,0), padding only (0,8,0,0), and
        /// neither gives zero. Colours passed as strings are parsed and then replace the header
        /// colours.
        /// </summary>
        private Border GetStaticTileBox(object datacontext, int row, int column, UIElement child, bool header = false, bool margin = true, bool padding = true, string backgroundColor = null, string textColor = null)
        {
            var border = new Border
            {
                Style = Application.Current.Resources["StaticTileBox"] as Style,
                Child = child,
                MinHeight = 60,
                Margin = new Thickness(8, 8, 0, 0)
            };

            if (header)
            {
                border.Background = Application.Current.Resources["InputBackgroundHover"] as Brush;
                border.BorderBrush = Application.Current.Resources["InputBorderHover"] as Brush;
            }
            if (!string.IsNullOrEmpty(backgroundColor))
            {
                var color = ColorConverter.ConvertFromString(backgroundColor);
                if (color != null)
                {
                    border.Background = new SolidColorBrush((Color)color);
                }
            }
            if (!string.IsNullOrEmpty(textColor))
            {
                var color = ColorConverter.ConvertFromString(textColor);
                if (color != null)
                {
                    // The foreground is set as an inherited attached property on the border, so
                    // every TextBlock inside the tile picks it up.
                    TextBlock.SetForeground(border, new SolidColorBrush((Color)color));
                }
            }

            if (!margin & padding)
            {
                border.Margin = new Thickness(0, 8, 0, 0);
            }
            if (margin && !padding)
            {
                border.Margin = new Thickness(8, 0, 0, 0);
            }
            if (!margin && !padding)
            {
                border.Margin = new Thickness(0, 0, 0, 0);
            }

            Grid.SetRow(border, row);
            Grid.SetColumn(border, column);
            // Without its own DataContext, the tile inherits the one from the grid, which is the
            // page's MeetingsData.
            if (datacontext != null)
            {
                border.DataContext = datacontext;
            }
            return border;
        }

        /// <summary>
        /// Uses the default flags, so the margin is (8,8,0,0). A non-null brush replaces the
        /// style's colour, and a null brush leaves it unchanged.
        /// </summary>
        private Border GetStaticTileBox(object datacontext, int row, int column, Brush background, Brush foreground, UIElement child)
        {
            var border = GetStaticTileBox(datacontext, row, column, child);
            if (background != null)
            {
                border.Background = background;
            }
            if (foreground != null)
            {
                TextBlock.SetForeground(border, foreground);
            }

            return border;
        }

        /// <summary>
        /// Builds a static tile and then swaps in the InteractiveTileBox style. The colours are set
        /// directly on the border so they win over the style. Mouse release and touch release both
        /// open the entry through Select.
        /// </summary>
        private Border GetInteractiveTileBox(object datacontext, int row, int column, string backgroundColor, string textColor, UIElement child)
        {
            var border = GetStaticTileBox(datacontext, row, column, child);
            border.Style = Application.Current.Resources["InteractiveTileBox"] as Style;
            if (!string.IsNullOrEmpty(backgroundColor))
            {
                var color = ColorConverter.ConvertFromString(backgroundColor);
                if (color != null)
                {
                    border.Background = new SolidColorBrush((Color)color);
                }
            }
            if (!string.IsNullOrEmpty(textColor))
            {
                var color = ColorConverter.ConvertFromString(textColor);
                if (color != null)
                {
                    TextBlock.SetForeground(border, new SolidColorBrush((Color)color));
                }
            }
            border.MouseLeftButtonUp += Select;
            border.TouchUp += Select;
            return border;
        }

        private Border GetInteractiveTileBox(object datacontext, int row, int column, Brush background, Brush foreground, UIElement child)
        {
            // The string casts choose the string overload, which then skips colour parsing, so
            // only the brushes below can colour this tile.
            var border = GetInteractiveTileBox(datacontext, row, column, (string)null, (string)null, child);
            if (background != null)
            {
                border.Background = background;
            }
            if (foreground != null)
            {
                TextBlock.SetForeground(border, foreground);
            }

            return border;
        }

        /// <summary>
        /// Bold is done by changing to a bold font family, not through FontWeight. Text is set only
        /// when given, so the binding overloads can fill it instead.
        /// </summary>
        private TextBlock GetTextBlock(string text = null, bool bold = false, bool wrap = false)
        {
            var textblock = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = new FontFamily("Segoe UI Light"),
                FontSize = 14
            };
            TextOptions.SetTextFormattingMode(textblock, TextFormattingMode.Ideal);

            if (bold)
            {
                textblock.FontFamily = new FontFamily("Segoe UI Bold");
            }
            if (wrap)
            {
                textblock.TextWrapping = TextWrapping.Wrap;
            }

            if (text != null)
            {
                textblock.Text = text;
            }
            return textblock;
        }

        private TextBlock GetTextBlock(Binding binding, bool bold = false, bool wrap = false)
        {
            var textblock = GetTextBlock(bold: bold, wrap: wrap);
            textblock.SetBinding(TextBlock.TextProperty, binding);
            return textblock;
        }

        private TextBlock GetTextBlock(int row, int column, Binding binding, bool bold = false, bool wrap = false)
        {
            var textblock = GetTextBlock(binding, bold, wrap);
            Grid.SetRow(textblock, row);
            Grid.SetColumn(textblock, column);
            return textblock;
        }

        /// <summary>
        /// Fixed 50-unit width with an 8-unit gap before the committee name.
        /// </summary>
        private Image GetImage(Binding binding)
        {
            var image = new Image
            {
                Margin = new Thickness(0, 0, 8, 0),
                Width = 50
            };
            image.SetBinding(Image.SourceProperty, binding);
            return image;
        }

        private Image GetImage(int row, int column, Binding binding)
        {
            var image = GetImage(binding);
            Grid.SetRow(image, row);
            Grid.SetColumn(image, column);
            return image;
        }

        /// <summary>
        /// Places each child in its own row of a single-column, centred grid. A call with only
        /// UIElements comes here, while GetGrid(0, 2) resolves to the int overload.
        /// </summary>
        private Grid GetGrid(params UIElement[] children)
        {
            var grid = GetGrid(children.Length, 1);
            grid.HorizontalAlignment = HorizontalAlignment.Center;
            for (int i = 0; i < children.Length; i++)
            {
                var c = children[i];
                Grid.SetRow(c, i);
                Grid.SetColumn(c, 0);
                grid.Children.Add(c);
            }
            return grid;
        }

        /// <summary>
        /// All rows and columns are star-sized. Zero columns leaves the grid with its single
        /// implicit column.
        /// </summary>
        private Grid GetGrid(int rows, int columns)
        {
            var grid = new Grid();
            for (int i = 0; i < rows; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }
            for (int i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            return grid;
        }

        private Grid GetGrid(int row, int column, int rows, int columns)
        {
            var grid = GetGrid(rows, columns);
            Grid.SetRow(grid, row);
            Grid.SetColumn(grid, column);
            return grid;
        }

        /// <summary>
        /// Reuses the horizontal builder and then turns it vertical and left-aligned for the date
        /// cell.
        /// </summary>
        private StackPanel GetVerticalStackPanel(params UIElement[] children)
        {
            var stackpanel = GetHorizontalStackPanel(children);
            stackpanel.Orientation = Orientation.Vertical;
            stackpanel.HorizontalAlignment = HorizontalAlignment.Left;
            return stackpanel;
        }

        private StackPanel GetHorizontalStackPanel(params UIElement[] children)
        {
            var stackpanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            foreach (var child in children)
            {
                stackpanel.Children.Add(child);
            }
            return stackpanel;
        }

        private void BtnPrevClick(object sender, RoutedEventArgs e)
        {
            // Moves the selection back one year. The grid changes only if MeetingsData then
            // reports CalendarEntries as changed.
            Data.SelectedDate = Data.SelectedDate.AddYears(-1);
        }

        private void BtnNextClick(object sender, RoutedEventArgs e)
        {
            Data.SelectedDate = Data.SelectedDate.AddYears(1);
        }

        /// <summary>
        /// The clicked tile's DataContext is the entry. A carried trip-header tile therefore opens
        /// the same trip meeting as the original one.
        /// </summary>
        private void Select(object sender, RoutedEventArgs e)
        {
            var calendarentry = ((FrameworkElement)sender).DataContext as ICalendarEntry;
            if (calendarentry == null)
            {
                return;
            }

            // The minimum size is half the page width and two thirds of the page height. On small
            // screens this can exceed the screen, which the handler below corrects.
            var dlg = new ModernDialog
            {
                Title = calendarentry.Title,
                MinWidth = ActualWidth / 2,
                MinHeight = ActualHeight / 3 * 2
            };
            // Keeps the dialog on its screen. The working area is in device pixels, so it is
            // divided by the device transform. For example, a 1920-pixel working width at a scale
            // of 1.5 allows 1280 units, and a larger dialog is pinned to 1280 and moved to the
            // working area's left edge.
            dlg.SizeChanged += (object o, SizeChangedEventArgs args) =>
            {
                var window = (Window)o;
                var interopHelper = new System.Windows.Interop.WindowInteropHelper(window);
                var activeScreen = System.Windows.Forms.Screen.FromHandle(interopHelper.Handle);
                var source = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(window);
                if (source?.CompositionTarget != null)
                {
                    var m = source.CompositionTarget.TransformToDevice;
                    double maxWidth = activeScreen.WorkingArea.Width / m.M11;
                    if (window.MinWidth > maxWidth || window.Width > maxWidth)
                    {
                        window.MinWidth = maxWidth;
                        window.Width = maxWidth;
                        window.MaxWidth = maxWidth;
                        window.Left = activeScreen.WorkingArea.Left / m.M11;
                    }

                    double maxHeight = activeScreen.WorkingArea.Height / m.M22;
                    if (window.MinHeight > maxHeight || window.Height > maxHeight)
                    {
                        window.MinHeight = maxHeight;
                        window.Height = maxHeight;
                        window.MaxHeight = maxHeight;
                        window.Top = activeScreen.WorkingArea.Top / m.M22;
                    }
                }
            };

            if (calendarentry is Meeting)
            {
                // One MeetingDetail is reused for every meeting, with only its DataContext changed
                // for each dialog.
                if (MeetingDetail == null)
                {
                    MeetingDetail = new MeetingDetail();
                }

                MeetingDetail.DataContext = calendarentry;
                dlg.Content = MeetingDetail;

                var stackpanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };

                // The collaborate button appears only when the setting and the license feature are
                // both on.
                if (SystemParameters.ShowCollaboration && LicensingService.LicenseFeedbackCollaboration)
                {
                    var collaborateBtn = new ModernButton
                    {
                        ToolTip = Translations.ButtonCollaborateMyMeetings,
                        IconData = Geometry.Parse("M16,9C18.33,9 23,10.17 23,12.5V15H17V12.5C17,11 16.19,9.89 15.04,9.05L16,9M8,9C10.33,9 15,10.17 15,12.5V15H1V12.5C1,10.17 5.67,9 8,9M8,7A3,3 0 0,1 5,4A3,3 0 0,1 8,1A3,3 0 0,1 11,4A3,3 0 0,1 8,7M16,7A3,3 0 0,1 13,4A3,3 0 0,1 16,1A3,3 0 0,1 19,4A3,3 0 0,1 16,7M9,16.75V19H15V16.75L18.25,20L15,23.25V21H9V23.25L5.75,20L9,16.75Z"),
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Foreground = (Brush)Application.Current.Resources["AccentForeground"],
                        EllipseDiameter = 30,
                        IconHeight = 16,
                        IconWidth = 16,
                        Cursor = Cursors.Hand
                    };
                    collaborateBtn.Click += CollaborateClick;
                    stackpanel.Children.Add(collaborateBtn);
                }

                // The flag control is given the shared MeetingDetail and sits after the optional
                // collaborate button with a 5-unit gap.
                var flag = new Flag(MeetingDetail)
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    EllipseDiameter = 30,
                    IconHeight = 16,
                    IconWidth = 16,
                    ModernButtonToolTip = Translations.ButtonFlagMyMeetings,
                    Padding = new Thickness(5, 0, 0, 0)
                };
                stackpanel.Children.Add(flag);

                dlg.AppBarContent = stackpanel;
            }
            else if (calendarentry is Poll)
            {
                if (PollDetail == null)
                {
                    PollDetail = new PollDetail();
                }
                PollDetail.DataContext = calendarentry;
                dlg.Content = PollDetail;
            }

            // The OK button becomes the only button, with the translated caption.
            var btn = dlg.OkButton;
            btn.Content = com.cyvotro.twelve.Windows.Data.Helper.Translations.Instance.MessageOk;

            dlg.Buttons = new[] { btn };
            dlg.ShowDialog();
            // The detail views are reused, so the closed dialog lets go of its content.
            dlg.Content = null;
        }

        private void CollaborateClick(object sender, RoutedEventArgs e)
        {
            // The button exists only in meeting dialogs, so the shared MeetingDetail holds the
            // meeting of the open dialog when this runs.
            MeetingDetail.Collaborate();
        }
    }
}
