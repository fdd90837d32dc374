/*
 * Shows one meeting's agendas, documents and personal files, and turns clicks into a selection of
 * either one agenda or one document, never both, which decides what the context app bar on the
 * hosting ModernDialog or parent window shows. The SelectedAgenda and SelectedDocument setters
 * raise change notifications for the commands, visibility flags and asterisk flags that the XAML
 * binds to. Agenda actions add personal PDF files (picked or dropped), create a handwritten-notes
 * PDF from a template, or edit the vote, minutes and notes in modal dialogs whose Closing handlers
 * save through TwelveDataLayer and start a synchronisation run. Document actions open the viewer,
 * toggle a flag or open collaboration, then refresh the bound lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.Win32;
using com.cyvotro.twelve.Windows.App.Common;
using com.cyvotro.twelve.Windows.App.Controls.Buttons;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.App.Services;
using com.cyvotro.twelve.Windows.Common.Enums;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for MeetingDetail.xaml
    /// </summary>
    public partial class MeetingDetail : UserControlBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Each command field is filled on the first get of its property and kept, so every binding
        /// reads the same instance afterwards.
        /// </summary>
        private ICommand _clickCommand;
        private ICommand _clickHandWrittenCommand;
        private ICommand _addPersonalFileCommandClick;
        private ICommand _agendaVoteCommandClick;
        private ICommand _minutesCommandClick;
        private ICommand _agendaNotesCommandClick;
        
        /// <summary>
        /// Minimum size of the minutes and notes dialogs; InitTextDialog uses two thirds of the
        /// parent window instead when that is larger.
        /// </summary>
        private const int TextEditDialogWidth = 600;
        private const int TextEditorDialogHeight = 500;

        // ReSharper disable once InconsistentNaming
        private readonly StackPanel _agendaAppBarContent;

        /// <summary>
        /// Backing field of SelectedAgenda; the dialog Closing handlers write to the agenda through
        /// this field directly.
        /// </summary>
        private Agenda _selectedAgenda;

        /// <summary>
        /// Kept as fields because SelectedAgenda and SelectAgendaDocument change their Visibility
        /// per agenda; the add-file button stays a local, since its visibility is fixed once in the
        /// constructor.
        /// </summary>
        private readonly HandWrittenNotes _handWrittenNotesButton;
        private readonly AgendaVote _agendaVoteButton;
        private readonly Minutes _minutesButton;
        private readonly AgendaNotes _agendaNotesButton;


        /// <summary>
        /// The bound Meeting; a null DataContext gives null, and any other type makes the cast
        /// throw.
        /// </summary>
        public Meeting Data
        {
            get { return (Meeting)DataContext; }
        }

        private DocumentBase _selectedDocument;

        /// <summary>
        /// Setting a new value also announces IsFlag and ClickCommand, because IsFlag is read from
        /// the selected document and the flag button must show that document's state. An equal
        /// value returns early, so no notification is raised.
        /// </summary>
        public DocumentBase SelectedDocument
        {
            get { return _selectedDocument; }
            set
            {
                if (Equals(_selectedDocument, value))
                    return;
                _selectedDocument = value;
                OnPropertyChanged("IsFlag");
                OnPropertyChanged("ClickCommand");
                OnPropertyChanged("SelectedDocument");
            }
        }

        public bool UseAgendaDocumentUpload
        {
            get { return SystemParameters.UseAgendaDocumentUpload; }
        }

        // ReSharper disable once InconsistentNaming
        private StackPanel _fileAppBarContent = new StackPanel();

        /// <summary>
        /// An equal value returns early. A new value announces the five agenda command properties
        /// and itself, then, only when it is non-null, recomputes the action buttons and asterisk
        /// flags; clearing it leaves those as last set.
        /// </summary>
        public Agenda SelectedAgenda
        {
            get { return _selectedAgenda; }
            set
            {
                if (Equals(_selectedAgenda, value))
                    return;
                _selectedAgenda = value;
                OnPropertyChanged("HandWrittenCommandClick");
                OnPropertyChanged("AddPersonalFileCommandClick");
                OnPropertyChanged("AgendaVoteCommandClick");
                OnPropertyChanged("MinutesCommandClick");
                OnPropertyChanged("AgendaNotesCommandClick");
                OnPropertyChanged("SelectedAgenda");
                
                if (_selectedAgenda != null)
                {
                    // AgendaTypeVote is nullable, so the flag is true only when it holds true:
                    // null gives false, false gives false.
                    AgendaVoteButtonVisibly = _selectedAgenda.AgendaTypeVote != null &&
                                              (_selectedAgenda.AgendaTypeVote.HasValue &&
                                               _selectedAgenda.AgendaTypeVote.Value);

                    // The vote and minutes buttons need both the meeting-minutes licence and an
                    // AgendaId above zero; AgendaId null or 0 collapses them even with the
                    // licence. The notes button below needs only the positive AgendaId.
                    _agendaVoteButton.Visibility = LicensingService.LicenseMeetingMinutes && (_selectedAgenda.AgendaId.HasValue && _selectedAgenda.AgendaId.Value > 0) ? Visibility.Visible : Visibility.Collapsed;
                    _minutesButton.Visibility = LicensingService.LicenseMeetingMinutes && (_selectedAgenda.AgendaId.HasValue && _selectedAgenda.AgendaId.Value > 0) ? Visibility.Visible : Visibility.Collapsed;
                    _agendaNotesButton.Visibility = _selectedAgenda.AgendaId.HasValue && _selectedAgenda.AgendaId.Value > 0 ? Visibility.Visible : Visibility.Collapsed;

                    // The vote asterisk marks an existing vote result and only shows alongside the
                    // vote flag; a PreVoteResult of null or "" hides it.
                    AgendaVoteAsteriskVisibly = !String.IsNullOrEmpty(_selectedAgenda.PreVoteResult) &&
                                                AgendaVoteButtonVisibly;
                    // The notes and minutes asterisks need non-empty text and the same positive
                    // AgendaId that shows their buttons.
                    AgendaNotesAsteriskVisibly = !String.IsNullOrEmpty(_selectedAgenda.AgendaNotes) &&
                                                 _selectedAgenda.AgendaId.HasValue && _selectedAgenda.AgendaId.Value > 0;
                    AgendaMinutesAsteriskVisibly = !String.IsNullOrEmpty(_selectedAgenda.Minutes) &&
                                                   _selectedAgenda.AgendaId.HasValue &&
                                                   _selectedAgenda.AgendaId.Value > 0;
                }
            }
        }


        /// <summary>
        /// The asterisk and button flags below share one pattern: the setter skips equal values, so
        /// PropertyChanged fires only on a real change.
        /// </summary>
        private bool _agendaVoteAsteriskVisibly;

        public bool AgendaVoteAsteriskVisibly
        {
            get { return _agendaVoteAsteriskVisibly; }
            set
            {
                if (_agendaVoteAsteriskVisibly == value)
                    return;
                _agendaVoteAsteriskVisibly = value;
                OnPropertyChanged("AgendaVoteAsteriskVisibly");
            }
        }

        private bool _agendaNotesAsteriskVisibly;

        public bool AgendaNotesAsteriskVisibly
        {
            get { return _agendaNotesAsteriskVisibly; }
            set
            {
                if (_agendaNotesAsteriskVisibly == value)
                    return;
                _agendaNotesAsteriskVisibly = value;
                OnPropertyChanged("AgendaNotesAsteriskVisibly");
            }
        }

        private bool _agendaMinutesAsteriskVisibly;

        public bool AgendaMinutesAsteriskVisibly
        {
            get { return _agendaMinutesAsteriskVisibly; }
            set
            {
                if (_agendaMinutesAsteriskVisibly == value)
                    return;
                _agendaMinutesAsteriskVisibly = value;
                OnPropertyChanged("AgendaMinutesAsteriskVisibly");
            }
        }

        private bool _agendaVoteButtonVisibly;

        public bool AgendaVoteButtonVisibly
        {
            get { return _agendaVoteButtonVisibly; }
            set
            {
                if (_agendaVoteButtonVisibly == value)
                    return;
                _agendaVoteButtonVisibly = value;
                OnPropertyChanged("AgendaVoteButtonVisibly");
            }
        }

        /// <summary>
        /// Builds the two app bar panels once, and the click handlers swap them into the host: the
        /// agenda panel with five action buttons and the file panel with the flag button and, when
        /// licensed, the collaborate button. Each action button is given this control. The minutes
        /// and notes buttons start collapsed until an agenda with a positive AgendaId is selected.
        /// </summary>
        public MeetingDetail()
        {
            InitializeComponent();
            
            //// Init handwritten button
            
            _handWrittenNotesButton = new HandWrittenNotes(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 0, 0),
                ModernButtonToolTip = Translations.AddHandWrittenNotesButton
            };

            // Visibility is read from UseAgendaDocumentUpload once here, while
            // AddPersonalFileCommandClick reads the same setting each time it is queried.
            var addFileButton = new AddFile(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 0, 0),
                ModernButtonToolTip = Translations.AddPersonalFilesButton,
                Visibility = SystemParameters.UseAgendaDocumentUpload ? Visibility.Visible : Visibility.Collapsed
            };

            _agendaVoteButton = new AgendaVote(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 0, 0),
                ModernButtonToolTip = Translations.AgendaVotingButton
            };

            _minutesButton = new Minutes(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 0, 0),
                ModernButtonToolTip = Translations.AgendaActionMinutes,
                Visibility = Visibility.Collapsed
            };

            _agendaNotesButton = new AgendaNotes(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 0, 0),
                ModernButtonToolTip = Translations.AgendaActionNotesTypeWriter,
                Visibility = Visibility.Collapsed
            };

            // The order of Children sets the left-to-right order of the buttons in the app bar.
            _agendaAppBarContent = new StackPanel
            {
                Name = "HandWrittenAppBarContent",
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Children =
                {
                    _handWrittenNotesButton,
                    addFileButton, 
                    _agendaVoteButton, 
                    _minutesButton,
                    _agendaNotesButton
                }
            };

            //// Init AppBar Content

            _fileAppBarContent = new StackPanel
            {
                Name = "MeetingsAppBarContent",
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };

            // The collaborate button is added only with the feedback licence, and GetCollaborate
            // also collapses it unless ShowCollaboration is set.
            if (LicensingService.LicenseFeedbackCollaboration)
                _fileAppBarContent.Children.Add(GetCollaborate());

            _fileAppBarContent.Children.Add(GetFlagButton());
        }

        /// <summary>
        /// Clearing both selections on unload runs their setters, so the bindings see no selection;
        /// the button visibilities keep their last values.
        /// </summary>
        internal override void ControlUnloaded(object sender, RoutedEventArgs e)
        {
            base.ControlUnloaded(sender, e);

            SelectedDocument = null;
            SelectedAgenda = null;
        }

        /// <summary>
        /// The clicked element's DataContext names the document; any other DataContext returns
        /// without action. All three rights default to allowed and change only for a Document: with
        /// no DocumentType every right is allowed, otherwise each right needs its flag to equal
        /// true.
        /// </summary>
        public void OpenDocument(object sender, RoutedEventArgs e)
        {
            var document = ((FrameworkElement)sender).DataContext as DocumentBase;
            if (document == null)
            {
                return;
            }

            bool allowAnnotations = true;
            bool allowPrinting = true;
            bool allowSharing = true;

            if (document as Document != null)
            {
                allowAnnotations = ((Document)document).DocumentType == null || (((Document)document).DocumentType.AllowAnnotations == true);
                allowPrinting = ((Document)document).DocumentType == null || (((Document)document).DocumentType.AllowPrinting == true);
                allowSharing = ((Document)document).DocumentType == null || (((Document)document).DocumentType.AllowSharing == true);
            }

            // The viewer's owner is the parent ModernDialog when this control is hosted in one,
            // otherwise ParentWindow. After OpenViewer returns, the lists and the meeting are
            // refreshed so changes made in the viewer show.
            Viewer.OpenViewer(document, this.Parent is ModernDialog ? (Window)this.Parent : ParentWindow, allowAnnotations, allowPrinting, allowSharing);

            Refresh();
            Data.Refresh();
        }

        /// <summary>
        /// Same flow as OpenDocument for an agenda's personal document, but with no rights checks,
        /// so the viewer gets only the document and its owner.
        /// </summary>
        public void OpenAgendaPersonDocument(object sender, RoutedEventArgs e)
        {
            var agendaPersonDocumentType = ((FrameworkElement)sender).DataContext as AgendaPersonDocumentType;
            if (agendaPersonDocumentType == null)
            {
                return;
            }

            Viewer.OpenViewer(agendaPersonDocumentType, this.Parent is ModernDialog ? (Window)this.Parent : ParentWindow);

            Refresh();
            Data.Refresh();
        }

        /// <summary>
        /// Shared look for the plain ModernButtons of the file app bar: 40-unit circle, 22-unit
        /// icon, accent foreground from the application resources and a hand cursor.
        /// </summary>
        private ModernButton GetCommonButton()
        {
            
            return new ModernButton
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = (Brush)Application.Current.Resources["AccentForeground"],
                EllipseDiameter = 40,
                IconHeight = 22,
                IconWidth = 22,
                Cursor = Cursors.Hand
            };
        }

        /// <summary>
        /// The flag button is given this control and is added to the file app bar without a licence
        /// check.
        /// </summary>
        private Flag GetFlagButton()
        {
            return new Flag(this)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                ModernButtonToolTip = Translations.ButtonFlagMyMeetings
            };
        }

        /// <summary>
        /// Visible only when both ShowCollaboration and the feedback licence are on; a click goes
        /// to Collaborate, which works on SelectedDocument.
        /// </summary>
        private ModernButton GetCollaborate()
        {
            var collaborateButton = GetCommonButton();
            collaborateButton.ToolTip = Translations.ButtonCollaborateMyMeetings;
            collaborateButton.IconData =
                Geometry.Parse(
                    "M16,9C18.33,9 23,10.17 23,12.5V15H17V12.5C17,11 16.19,9.89 15.04,9.05L16,9M8,9C10.33,9 15,10.17 15,12.5V15H1V12.5C1,10.17 5.67,9 8,9M8,7A3,3 0 0,1 5,4A3,3 0 0,1 8,1A3,3 0 0,1 11,4A3,3 0 0,1 8,7M16,7A3,3 0 0,1 13,4A3,3 0 0,1 16,1A3,3 0 0,1 19,4A3,3 0 0,1 16,7M9,16.75V19H15V16.75L18.25,20L15,23.25V21H9V23.25L5.75,20L9,16.75Z");
            collaborateButton.Visibility = SystemParameters.ShowCollaboration && LicensingService.LicenseFeedbackCollaboration
                ? Visibility.Visible
                : Visibility.Collapsed;
            collaborateButton.Click += CollaborateClick;
            return collaborateButton;
        }

        private void CollaborateClick(object sender, RoutedEventArgs e)
        {
            Collaborate();
        }

        #region Agenda

        /// <summary>
        /// Does nothing without a selected agenda. The dialog allows several files, limited to PDF
        /// and the listed image extensions; a cancelled dialog adds nothing, and the chosen paths
        /// go to the selected agenda's Id.
        /// </summary>
        private void AddPersonalFile()
        {
            if (SelectedAgenda != null)
            {
                var fileDialog = new OpenFileDialog();
                fileDialog.Filter = "Image Files and Pdf |*.pdf;*.gif;*.png;*.jpg;*.jpeg;*.bmp;*.tiff;*.tif;";
                fileDialog.Multiselect = true;

                if (fileDialog.ShowDialog() == true)
                {
                    string[] filePaths = fileDialog.FileNames;

                    AddPersonalFilesToAgenda(filePaths, SelectedAgenda.Id);
                }
            }
        }

        /// <summary>
        /// An agenda holds at most one handwritten-notes document, found by the name
        /// "&lt;translated pen label&gt;.pdf" compared case-insensitively in the current culture;
        /// when one exists this returns at once.
        /// </summary>
        private void CreateHandWrittenNotes()
        {
            if (SelectedAgenda?.AgendaPersonDocumentType?.FirstOrDefault(p =>
                    p.DocumentName.Equals(string.Format("{0}.pdf", ParentWindow.Translations.AgendaActionNotesPen), StringComparison.CurrentCultureIgnoreCase)) != null)
                return;

            // A configured HandwrittenNotesTemplate is used when it has any bytes, otherwise the
            // built-in resource. The new record has Id -1 and HasChanges true, the same shape
            // AddPersonalFilesToAgenda gives uploaded files.
            var handWrittenTemplate = SystemParameters.HandwrittenNotesTemplate.Length > 0 ? SystemParameters.HandwrittenNotesTemplate : Properties.Resources.HandWrittenNotes;
            var guid = Guid.NewGuid().ToString();
            var handWrittenNotes = new AgendaPersonDocumentType
            {
                Id = -1,
                DocumentBlob = handWrittenTemplate,
                DocumentGuid = guid,
                DocumentName = string.Format("{0}.pdf", ParentWindow.Translations.AgendaActionNotesPen),
                PhysicalType = ".pdf",
                AgendaId = SelectedAgenda.Id,
                HasChanges = true
            };

            // The record is added to the agenda's collection before SaveChanges so it is
            // persisted. It is then opened in the viewer, and the agenda is expanded by Id so the
            // new document is in sight.
            SelectedAgenda.AgendaPersonDocumentType.Add(handWrittenNotes);

            TwelveDataLayer.Instance.SaveChanges();
            Viewer.OpenViewer(handWrittenNotes, this.Parent is ModernDialog ? (Window)this.Parent : ParentWindow);

            Refresh();
            ExpandAgenda(SelectedAgenda.Id);
        }


        // ReSharper disable once InconsistentNaming
        private void NotExpectedFileErrorDialog()
        {
            // Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until it
            // closes, which is why the upload loop stops only after the user dismisses it. The
            // dialog offers only the OK button.
            this.Dispatcher.Invoke(() =>
            {
                ModernDialog dialog = new ModernDialog
                {
                    Title = Translations.IncorrectFilesDialogHeader,
                    Content = new BBCodeBlock
                    {
                        BBCode = Translations.IncorrectFilesDialogText,
                        Margin = new Thickness(0, 0, 0, 8)
                    },
                    MinHeight = 180,
                    MinWidth = 320,
                    ResizeMode = ResizeMode.CanResize
                };

                dialog.Buttons = new Button[] { dialog.OkButton };
                dialog.ShowDialog();
                return;
            });
        }

        /// <summary>
        /// PDFs are read as bytes through FileUploadService.UploadFile; other images are converted
        /// with PdfNetHelper and saved to bytes, so every stored document is a PDF. The stored name
        /// is the original base name plus ".pdf": "scan.jpg" becomes "scan.pdf".
        /// </summary>
        private void AddPersonalFilesToAgenda(string[] filePaths, int agendaId)
        {
            bool agendaPersonDocumentTypeWasAdded = false;

            PdfNetHelper util = new PdfNetHelper();
            // Each file is checked by extension before it is read, then by content after
            // conversion. The first file that fails shows the error dialog and ends the batch.
            // Files earlier in the batch are already saved, and are refreshed, expanded and
            // synchronised below.
            foreach (string filePath in filePaths)
            {
                // do not upload all files - just certain ones
                if (!IsValidFileExtension(filePath))
                {
                    NotExpectedFileErrorDialog();
                    break;
                }

                byte[] data;
                // The extension is lowercased first, so "report.PDF" also takes the direct-read
                // path.
                if (System.IO.Path.GetExtension(filePath).ToLower() == ".pdf")
                {
                    data = FileUploadService.UploadFile(filePath);
                }
                else
                {
                    var doc = util.ConvertToPdf(filePath);
                    data = util.Save(doc);
                }

                // Extra layer for aditional security
                if (!IsValidFileHeaderByContent(data))
                {
                    NotExpectedFileErrorDialog();
                    break;
                }

                var agendaPersonDocument = new AgendaPersonDocumentType
                {
                    Id = -1,
                    DocumentBlob = data,
                    DocumentGuid = Guid.NewGuid().ToString(),
                    DocumentName = string.Format("{0}.pdf", System.IO.Path.GetFileNameWithoutExtension(filePath)),
                    PhysicalType = ".pdf",
                    AgendaId = agendaId,
                    HasChanges = true
                };

                // Each file is added to the data set and saved on its own, so files before a
                // failing one stay stored. The flag below records that at least one was added.
                TwelveDataLayer.Instance.AgendaPersonDocumentTypesSet.Add(agendaPersonDocument);

                TwelveDataLayer.Instance.SaveChanges();

                agendaPersonDocumentTypeWasAdded = true;
            }

            // Refresh and expansion run even when nothing was added. Synchronisation starts only
            // when both the auto-sync setting and the added flag are true.
            Refresh();
            ExpandAgenda(agendaId);

            if (Properties.Settings.Default.AutoSyncOnStartup & agendaPersonDocumentTypeWasAdded)
                Synchronisation.Instance.RunAgendaPersonDocumentType();
        }

        /// <summary>
        /// Sizes the dialog to two thirds of the parent window, never less than 600 by 500.
        /// Example: a 1200 by 900 window gives 800 by 600; a 600 by 450 window gives 400 by 300,
        /// raised to 600 by 500. Equal min, max and actual sizes with NoResize fix the size.
        /// </summary>
        private void InitTextDialog(TextEditor detail, string title)
        {
            var parentHeight = (ParentWindow.ActualHeight / 3) * 2;
            var parentWidth = (ParentWindow.ActualWidth / 3) * 2;
            var dialogHeight = parentHeight < TextEditorDialogHeight
                              ? TextEditorDialogHeight
                              : parentHeight;

            var dialogWidth = parentWidth < TextEditDialogWidth
                              ? TextEditDialogWidth
                              : parentWidth;

            var dialog = new ModernDialog
            {
                Title = title,
                DataContext = SelectedAgenda,
                Content = detail,
                Owner = ParentWindow,
                Height = dialogHeight,
                Width = dialogWidth,
                MaxHeight = dialogHeight,
                MaxWidth = dialogWidth,
                MinHeight = dialogHeight,
                MinWidth = dialogWidth,
                ResizeMode = ResizeMode.NoResize
            };

            var okButton = dialog.OkButton;
            okButton.Content = Translations.MessageOk;

            dialog.Buttons = new[]
            {
                okButton
            };

            // Closing runs on every way of closing, OK or the window's close button: the editor
            // saves, the agenda is marked changed, the asterisk of the dialog's type is set, the
            // change is persisted and an agenda synchronisation starts.
            dialog.Closing += (sender, args) =>
            {
                detail.Save();
                _selectedAgenda.HasChanges = true;

                if (detail.DialogTypes == DialogTypes.Minutes)
                    AgendaMinutesAsteriskVisibly = true;

                if (detail.DialogTypes == DialogTypes.AgendaNotes)
                    AgendaNotesAsteriskVisibly = true;

                TwelveDataLayer.Instance.SaveChanges();
                Synchronisation.Instance.RunAgendaType();
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// Returns without a selected agenda; the TextEditor type picks the agenda notes, and
        /// InitTextDialog binds the dialog to SelectedAgenda.
        /// </summary>
        private void OpenAgendaNotesDialog()
        {
            if (SelectedAgenda != null)
            {
                var detail = new TextEditor(DialogTypes.AgendaNotes);
                InitTextDialog(detail, Translations.AgendaActionNotesTypeWriter);
            }
        }

        /// <summary>
        /// Same as OpenAgendaNotesDialog with the Minutes dialog type and title.
        /// </summary>
        private void OpenMinutesDialog()
        {
            if (SelectedAgenda != null)
            {
                var detail = new TextEditor(DialogTypes.Minutes);
                InitTextDialog(detail, Translations.AgendaActionMinutes);
            }

        }

        /// <summary>
        /// Returns without a selected agenda. The dialog is bound to SelectedAgenda, and closing it
        /// in any way copies the editor's Decision into PreVoteResult, sets the vote asterisk,
        /// saves and starts an agenda synchronisation.
        /// </summary>
        private void OpenAgendaVoteDialog()
        {
            if (SelectedAgenda != null)
            {
                var detail = new AgendaVoteDetails
                {
                    IsOpen = true
                };

                var dialog = new ModernDialog
                {
                    Title = Translations.LabelCaptionAgendaVotingDialogTitle,
                    DataContext = SelectedAgenda,
                    Content = detail,
                    Owner = ParentWindow,
                    Width = 300
                };

                var okButton = dialog.OkButton;
                okButton.Content = Translations.MessageOk;

                dialog.Buttons = new[]
                {
                    okButton
                };

                dialog.Closing += (sender, args) =>
                {
                    _selectedAgenda.PreVoteResult = detail.Decision;
                    _selectedAgenda.HasChanges = true;
                    AgendaVoteAsteriskVisibly = true;
                    TwelveDataLayer.Instance.SaveChanges();
                    Synchronisation.Instance.RunAgendaType();
                };

                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Looks the agenda up by Id in the meeting's own list, so a drop target that is not
        /// selected is expanded too; with no match nothing changes.
        /// </summary>
        private void ExpandAgenda(int agendaId)
        {
            var agenda = Data.Agendas.FirstOrDefault(a => a.Id == agendaId);

            if (agenda != null && agenda.IsAgendaOpen == false)
                agenda.IsAgendaOpen = true;
        }

        
        private bool IsValidFileExtension(string fileName)
        {
            // A file is accepted when its extension maps to any format other than Unknown.
            return FileUploadService.GetImageFormatByExtension(fileName) != AllowedFiles.Unknown;
        }

        /// <summary>
        /// Checks the bytes after reading or conversion, so a file whose extension passed but whose
        /// content is not an accepted format is refused.
        /// </summary>
        private bool IsValidFileHeaderByContent(byte[] fileData)
        {
            return FileUploadService.GetImageFormatByContent(fileData) != AllowedFiles.Unknown;
        }

        #endregion

        #region Click

        /// <summary>
        /// Ignored when agenda uploads are off. Files go to the agenda under the drop point, which
        /// need not be the selected one; a drop on an element without an Agenda DataContext adds
        /// nothing.
        /// </summary>
        public void MyFileDrop(object sender, DragEventArgs e)
        {
            if (!SystemParameters.UseAgendaDocumentUpload)
                return;

            var dataContext = ((FrameworkElement)sender).DataContext;

            if (dataContext != null && dataContext is Agenda)
            {
                var agenda = dataContext as Agenda;
                // Data that holds no files (text, say) gives no paths and adds nothing.
                var filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (filePaths != null)
                {
                    AddPersonalFilesToAgenda(filePaths, agenda.Id);
                }
            }
        }

        /// <summary>
        /// Clicking an agenda always clears the document selection. Clicking the already selected
        /// agenda, matched by Id, deselects it and hides the app bar; any other agenda becomes
        /// selected and the agenda panel is shown on the host, the ModernDialog parent when there
        /// is one, otherwise ParentWindow.
        /// </summary>
        public void SelectAgendaDocument(object sender, MouseButtonEventArgs e)
        {
            SelectedDocument = null;

            var dataContext = ((FrameworkElement)sender).DataContext;

            if (dataContext != null && dataContext is Agenda)
            {
                var agenda = (Agenda)dataContext;
                SelectedDocument = null;
                if (SelectedAgenda != null && SelectedAgenda.Id == agenda.Id)
                {
                    SelectedAgenda = null;
                    var modernDialog = this.Parent as ModernDialog;
                    if (modernDialog != null)
                    {
                        modernDialog.HideAppBar();
                    }
                    else
                    {
                        ParentWindow.HideAppBar();
                    }
                }
                else
                {
                    SelectedAgenda = agenda;

                    // The handwritten-notes button hides when the agenda already has its notes
                    // PDF, using the same name rule as CreateHandWrittenNotes and
                    // HandWrittenCommandClick.
                    _handWrittenNotesButton.Visibility = SelectedAgenda?.AgendaPersonDocumentType?.FirstOrDefault(p =>
                        p.DocumentName.Equals(string.Format("{0}.pdf", ParentWindow.Translations.AgendaActionNotesPen), StringComparison.CurrentCultureIgnoreCase)) != null
                        ? Visibility.Collapsed
                        : Visibility.Visible;

                    var modernDialog = this.Parent as ModernDialog;
                    if (modernDialog != null)
                    {
                        modernDialog.AppBarContent = _agendaAppBarContent;
                        modernDialog.ShowAppBar(SelectedAgenda);
                    }
                    else
                    {
                        ParentWindow.AppBarContent = _agendaAppBarContent;
                        ParentWindow.ShowAppBar(SelectedAgenda);
                    }

                }
            }
        }

        /// <summary>
        /// The document counterpart of SelectAgendaDocument: the agenda selection is cleared,
        /// clicking the selected document again (same Id) deselects it and hides the app bar, and
        /// any other document is selected and shows the file panel on the host.
        /// </summary>
        public void Select(object sender, MouseButtonEventArgs e)
        {
            SelectedAgenda = null;

            var dataContext = (DocumentBase)((FrameworkElement)sender).DataContext;
            if (SelectedDocument != null && SelectedDocument.Id == dataContext.Id)
            {
                SelectedDocument = null;
                var modernDialog = this.Parent as ModernDialog;
                if (modernDialog != null)
                {
                    modernDialog.HideAppBar();
                }
                else
                {
                    ParentWindow.HideAppBar();
                }
            }
            else
            {
                SelectedDocument = dataContext;

                var modernDialog = this.Parent as ModernDialog;
                if (modernDialog != null)
                {
                    modernDialog.AppBarContent = _fileAppBarContent;
                    modernDialog.ShowAppBar(SelectedDocument);
                }
                else
                {
                    ParentWindow.AppBarContent = _fileAppBarContent;
                    ParentWindow.ShowAppBar(SelectedDocument);
                }
            }
        }

        /// <summary>
        /// Reads false when no document is selected, when the document is not IFlagged or when its
        /// flag is null. The setter writes and saves only for IFlagged documents, and announces
        /// IsFlag and ClickCommand in every case that passes the equality check.
        /// </summary>
        public bool IsFlag
        {
            get { return SelectedDocument is IFlagged && ((IFlagged)SelectedDocument).IsFlag.GetValueOrDefault(false); }
            set
            {
                if (IsFlag == value)
                    return;
                if (SelectedDocument is IFlagged)
                {
                    ((IFlagged)SelectedDocument).IsFlag = value;
                    TwelveDataLayer.Instance.SaveChanges();
                }
                OnPropertyChanged("ClickCommand");
                OnPropertyChanged("IsFlag");
            }
        }

        /// <summary>
        /// Enabled only while the agenda has no handwritten-notes document, matched by the same
        /// translated name rule used in CreateHandWrittenNotes.
        /// </summary>
        public ICommand HandWrittenCommandClick
        {
            get
            {
                return _clickHandWrittenCommand ??
                       (_clickHandWrittenCommand = new CommandHandler(() =>
                       {
                           CreateHandWrittenNotes();
                       }, () =>
                       {
                           return SelectedAgenda?.AgendaPersonDocumentType?.FirstOrDefault(p =>
                               p.DocumentName.Equals(string.Format("{0}.pdf", ParentWindow.Translations.AgendaActionNotesPen), StringComparison.CurrentCultureIgnoreCase)) == null;
                       }));
            }
        }

        /// <summary>
        /// CanExecute reads UseAgendaDocumentUpload on each query, so it follows the current
        /// setting.
        /// </summary>
        public ICommand AddPersonalFileCommandClick
        {
            get
            {
                return _addPersonalFileCommandClick ??
                       (_addPersonalFileCommandClick = new CommandHandler(() =>
                       {
                           AddPersonalFile();
                       }, () =>
                       {
                           return SystemParameters.UseAgendaDocumentUpload;
                       }));
            }
        }

        /// <summary>
        /// Always enabled; OpenAgendaVoteDialog itself returns when no agenda is selected. The
        /// minutes and notes commands below follow the same pattern.
        /// </summary>
        public ICommand AgendaVoteCommandClick
        {
            get
            {
                return _agendaVoteCommandClick ??
                       (_agendaVoteCommandClick = new CommandHandler(() =>
                       {
                           OpenAgendaVoteDialog();
                       }, () =>
                       {
                           return true;
                       }));
            }
        }

        public ICommand MinutesCommandClick
        {
            get
            {
                return _minutesCommandClick ??
                       (_minutesCommandClick = new CommandHandler(() =>
                       {
                           OpenMinutesDialog();
                       }, () =>
                       {
                           return true;
                       }));
            }
        }

        public ICommand AgendaNotesCommandClick
        {
            get
            {
                return _agendaNotesCommandClick ??
                       (_agendaNotesCommandClick = new CommandHandler(() =>
                       {
                           OpenAgendaNotesDialog();
                       }, () =>
                       {
                           return true;
                       }));
            }
        }

        /// <summary>
        /// Toggles IsFlag, whose setter persists the change on an IFlagged document.
        /// </summary>
        public ICommand ClickCommand
        {
            get
            {
                if (_clickCommand != null)
                    return _clickCommand;
                _clickCommand = new CommandHandler(() =>
                {
                    IsFlag = !IsFlag;
                }, () =>
                {
                    return true;
                });
                return _clickCommand;
            }
        }
        #endregion

        
        /// <summary>
        /// Opens collaboration for the selected document, then refreshes the same three lists as
        /// Refresh so any changes made there show.
        /// </summary>
        public void Collaborate()
        {
            Collaboration.OpenCollaboration(SelectedDocument);

            DocumentsList.Refresh();
            AgendasListBox.Items.Refresh();
            MyFilesList.Refresh();
        }

        /// <summary>
        /// Re-reads the bound document, agenda and personal-file lists so items changed outside the
        /// bindings are redrawn.
        /// </summary>
        private void Refresh()
        {
            DocumentsList.Refresh();
            AgendasListBox.Items.Refresh();
            MyFilesList.Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot make the call fail.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
