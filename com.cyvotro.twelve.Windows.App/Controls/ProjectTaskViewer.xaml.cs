/*
 * Shows one project task in a modal dialog, read-only or in edit mode, and lets the user change
 * its fields, assigned persons and attached documents. Edits go into the task's New* properties
 * first. Update runs when the dialog closes: it validates them, copies them back, turns assignee
 * changes into added or soft-deleted person-status rows, and saves through the shared data layer.
 * Open is the entry point: it builds the dialog and hands its OK and Cancel buttons to the viewer,
 * which Edit and Update later relabel, so the viewer must be shown through Open. Documents added
 * by file picker or drag and drop are read whole, given a negative local id and an MD5 checksum,
 * and saved at once, with no edit-mode check in this code. When the AutoSyncOnStartup setting is
 * on, saves are followed by a synchronisation run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Utility.Assistants;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.Win32;
using DependencyProperty = System.Windows.DependencyProperty;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for ProjectTaskViewer.xaml
    /// </summary>
    public partial class ProjectTaskViewer : UserControlBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by Open from the hosting dialog. Edit and Update relabel and hide these
        /// buttons, so they are null if the viewer is shown any other way.
        /// </summary>
        private Button _okButton;
        private Button _cancelButton;
        /// <summary>
        /// Closed and cleared both in Update and when the main dialog regains focus.
        /// </summary>
        private ModernDialog _personDialog;

        /// <summary>
        /// The task is the control's DataContext. The cast throws if the DataContext is another
        /// type, and this returns null while it is unset.
        /// </summary>
        public ProjectTask Data
        {
            get { return (ProjectTask)DataContext; }
        }

        private bool _editMode;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so bindings on EditMode
        /// update once per switch.
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged(nameof(EditMode));
                }
            }
        }

        public ProjectTaskViewer()
        {
            InitializeComponent();
            // Both lists are filled once, when the control is built. Categories or statuses added
            // while the dialog is open do not show up until it is reopened.
            CategoryComboBox.ItemsSource = TwelveDataLayer.Instance.ProjectTaskCategoriesSet.OrderBy(c => c.Title).ToArray();
            // The status is free text; the statuses the tasks already use are offered.
            StatusComboBox.ItemsSource = TwelveDataLayer.Instance.ProjectTasksSet.Select(t => t.Status).Distinct().ToArray().Where(s => !string.IsNullOrEmpty(s)).OrderBy(s => s).ToArray();
        }

        public static void Open(ProjectTask projectTask, bool edit = false, Action closed = null)
        {
            //Set viewDate
            projectTask.ViewDate = DateTime.Now;
            // ViewDate is saved before the dialog opens, so the task counts as viewed even if the
            // user cancels.
            TwelveDataLayer.Instance.SaveChanges();

            //Update new values
            if (edit)
            {
                // Edit mode works on the New* copies. The real properties change only when Update
                // accepts an OK, so cancelling drops every edit. Edit repeats these same copies.
                projectTask.NewTitle = projectTask.Title;
                // Keys are the person ids of non-deleted statuses. ToDictionary throws if two of
                // them share a person id.
                projectTask.NewProjectTaskPersonStatus = projectTask.ProjectTaskPersonStatus.Where(s => !s.Deleted).ToDictionary(s => s.IdAssignedToPerson, s => s.AssignedToPerson?.Fullname);
                projectTask.NewStartDate = projectTask.StartDate;
                projectTask.NewDueDate = projectTask.DueDate;
                projectTask.NewStatus = projectTask.Status;
                projectTask.NewIdProjectTaskCategory = projectTask.IdProjectTaskCategory;
                projectTask.NewDescription = projectTask.Description;
            }

            //Open dialog
            var editProjectTask = new ProjectTaskViewer {EditMode = edit, DataContext = projectTask};
            // The size comes from the parent window. For example, a 1200 x 900 parent gives
            // MinWidth 600, MinHeight 600 and MaxWidth 800.
            var dialog = new ModernDialog {
                Title = projectTask.Title ?? Translations.Instance.NavigationBarNewEvent, 
                Content = editProjectTask,
                MinWidth = editProjectTask.ParentWindow.ActualWidth / 2, 
                MinHeight = editProjectTask.ParentWindow.ActualHeight / 3 * 2,
                MaxWidth = editProjectTask.ParentWindow.ActualWidth / 3 * 2,
            };
            // Keeps the dialog inside the working area of its screen. The working area is in
            // device pixels, so it is divided by the DPI scale. At 150% (M11 = 1.5), a
            // 1920-pixel-wide area is 1280 units; a wider window is pinned to 1280 and moved to
            // the area's left edge.
            dialog.SizeChanged += (o, args) =>
            {
                var window = (Window)o;
                var wih = new System.Windows.Interop.WindowInteropHelper(window);
                var screen = System.Windows.Forms.Screen.FromHandle(wih.Handle);
                var source = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(window);
                // Without a composition target there is no device transform, and the clamp is
                // skipped.
                if (source?.CompositionTarget != null)
                {
                    var conv = source.CompositionTarget.TransformToDevice;
                    var maxw = screen.WorkingArea.Width / conv.M11;
                    if (window.MinWidth > maxw || window.Width > maxw)
                    {
                        window.MinWidth = maxw;
                        window.Width = maxw;
                        window.MaxWidth = maxw;
                        window.Left = screen.WorkingArea.Left / conv.M11;
                    }
                    var maxh = screen.WorkingArea.Height / conv.M22;
                    if (window.MinHeight > maxh || window.Height > maxh)
                    {
                        window.MinHeight = maxh;
                        window.Height = maxh;
                        window.MaxHeight = maxh;
                        window.Top = screen.WorkingArea.Top / conv.M22;
                    }
                }
            };
            // The dialog's own buttons are reused. In read mode OK is labelled Close and Cancel is
            // hidden.
            editProjectTask._okButton = dialog.OkButton;
            editProjectTask._okButton.Content = editProjectTask.EditMode ? Translations.Instance.ButtonSave : Translations.Instance.CloseButton;
            editProjectTask._cancelButton = dialog.CancelButton;
            editProjectTask._cancelButton.Visibility = editProjectTask.EditMode ? Visibility.Visible : Visibility.Collapsed;
            editProjectTask._cancelButton.Content = Translations.Instance.MessageCancel;
            dialog.Buttons = new[] {editProjectTask._okButton, editProjectTask._cancelButton, };
            // Update runs in Closing, so it can veto the close through e.Cancel.
            dialog.Closing += editProjectTask.Update;
            dialog.Closed += delegate { closed?.Invoke(); };
            dialog.GotFocus += delegate
            {
                //Remove person dialog
                if (editProjectTask._personDialog != null)
                {
                    editProjectTask._personDialog.Close();
                    editProjectTask._personDialog = null;
                }
            };
            // ShowDialog blocks until the dialog has closed, so the closed callback runs before
            // Open returns.
            dialog.ShowDialog();
        }

        /// <summary>
        /// Handles every close attempt. When OK is pressed in edit mode, a valid save flips the
        /// viewer back to read mode and keeps the dialog open. OK in read mode closes it.
        /// </summary>
        private void Update(object sender, CancelEventArgs e)
        {
            //Remove person dialog
            if (_personDialog != null)
            {
                _personDialog.Close();
                _personDialog = null;
            }
            //Save
            if (((ModernDialog)sender).MessageBoxResult == MessageBoxResult.OK)
            {
                if (EditMode)
                {
                    //Validate
                    if (!Validate())
                    {
                        // Invalid input keeps the dialog open in edit mode. Validate has already
                        // focused an invalid control.
                        e.Cancel = true;
                        return;
                    }
                    //Save new values
                    Data.Changed = true;
                    Data.Title = Data.NewTitle;
                    Data.StartDate = Data.NewStartDate;
                    Data.DueDate = Data.NewDueDate;
                    Data.Status = Data.NewStatus;
                    Data.IdProjectTaskCategory = Data.NewIdProjectTaskCategory;
                    Data.Description = Data.NewDescription;
                    //New person status
                    TwelveDataLayer.Instance.SaveChanges();
                    // A set difference of person ids. Ids only in the new dictionary get a new
                    // status row. Ids only among the stored, non-deleted rows get theirs
                    // soft-deleted. Ids in both are left unchanged.
                    var newPersonIds = Data.NewProjectTaskPersonStatus.Keys.ToArray();
                    var oldPersonIds = Data.ProjectTaskPersonStatus.Where(s => !s.Deleted).Select(s => s.IdAssignedToPerson).ToArray();
                    newPersonIds.Except(oldPersonIds).ToList().ForEach(personId =>
                    {
                        if (personId != null)
                        {
                            // Local rows get ids below every existing id. If the lowest id is -3,
                            // the new row gets -4. If the set is empty or its lowest id is
                            // positive, id becomes 0 and the row gets -1.
                            int id = TwelveDataLayer.Instance.ProjectTaskPersonStatusSet.Any() ? TwelveDataLayer.Instance.ProjectTaskPersonStatusSet.Min(p => p.Id) : 0;
                            if (id > 0)
                            {
                                id = 0;
                            }
                            var personStatus = new ProjectTaskPersonStatus
                            {
                                Id = id - 1,
                                Title = string.Format("{0} - {1}", Data.Title, Data.NewProjectTaskPersonStatus[personId]),
                                IdAssignedToPerson = personId,
                                IdProjectTaskCommitteeOwner = Data.IdProjectTaskCommitteeOwner,
                                IdProjectTaskCommitteeRelated = Data.IdProjectTaskCommitteeRelated,
                                ProjectTaskGuid = Data.ProjectTaskGuid,
                                IdProjectTask = Data.Id,
                                ProjectTask = Data,
                                IdProjectTaskInitiator = Data.IdProjectTaskInitiator,
                                Status = Data.Status,
                                Deleted = false,
                                Changed = true,
                            };
                            Data.ProjectTaskPersonStatus.Add(personStatus);
                            TwelveDataLayer.Instance.SaveChanges();
                            AssignedMembersListBox.Items.Refresh();
                        }
                    });
                    oldPersonIds.Except(newPersonIds).ToList().ForEach(personId =>
                    {
                        // Exactly one non-deleted row is expected per removed id. The row stays in
                        // the collection, flagged Deleted and Changed, rather than being removed.
                        ProjectTaskPersonStatus personStatus = Data.ProjectTaskPersonStatus.First(s => !s.Deleted && s.IdAssignedToPerson == personId);
                        personStatus.Deleted = true;
                        personStatus.Changed = true;
                        TwelveDataLayer.Instance.SaveChanges();
                        AssignedMembersListBox.Items.Refresh();
                    });
                    EditMode = false;
                    _okButton.Content = Translations.CloseButton;
                    _cancelButton.Visibility = Visibility.Collapsed;
                    // Cancelling the close after a save leaves the dialog open, now in read mode.
                    e.Cancel = true;
                    Data.Refresh();
                    //Sync project
                    if (Settings.Default.AutoSyncOnStartup)
                    {
                        // The sync call is made after the local save, so the saved values are
                        // already stored when it runs.
                        Synchronisation.Instance.RunProjectTask();
                    }
                }
            }
            //Remove empty document
            else
            {
                // Cancelling a task that is local, unsynced and untitled deletes it, and the
                // dialog closes. Any other cancel in edit mode drops the New* edits, since only OK
                // copies them back, and stays open in read mode; in read mode the dialog closes.
                if (Data.Id < 0
                    && Data.SyncDate == null
                    && string.IsNullOrEmpty(Data.Title))
                {
                    // The task is detached from its meeting and removed from the set before
                    // saving, so no row remains.
                    Data.Meeting.ProjectTasks.Remove(Data);
                    TwelveDataLayer.Instance.ProjectTasksSet.Remove(Data);
                    TwelveDataLayer.Instance.SaveChanges();
                }
                //Cancel
                else if (EditMode)
                {
                    EditMode = false;
                    _okButton.Content = Translations.CloseButton;
                    _cancelButton.Visibility = Visibility.Collapsed;
                    e.Cancel = true;
                }
            }
        }

        private bool Validate()
        {
            // All four controls are checked, with no early exit. Because each invalid one takes
            // focus in turn, the last invalid one in this order ends up focused; for example,
            // Title wins over Status.
            var controls = new Control[] { StatusComboBox, DueDateDatePicker, StartDateDatePicker, TitleTextBox };
            var result = true;

            //Validate controls
            foreach (var control in controls)
            {
                // Picks the bound property to push for each control. The default is Text for text
                // boxes, SelectedDate for date pickers, SelectedValue for selectors, and Text for
                // editable combo boxes, whose typed value lives there.
                DependencyProperty dependencyProperty = TextBox.TextProperty;
                if (control is DatePicker)
                {
                    dependencyProperty = DatePicker.SelectedDateProperty;
                }
                if (control is Selector)
                {
                    dependencyProperty = Selector.SelectedValueProperty;
                    var comboBox = control as ComboBox;
                    if (comboBox != null && comboBox.IsEditable)
                    {
                        dependencyProperty = ComboBox.TextProperty;
                    }
                }
                var expression = control.GetBindingExpression(dependencyProperty);
                // Pushing the current value to the source runs the binding's validation, so
                // Validation.GetHasError reflects what is shown now. A control with no binding on
                // that property is only checked for errors it already has.
                expression?.UpdateSource();
                if (Validation.GetHasError(control))
                {
                    result = false;
                    control.Focus();
                }
            }

            return result;
        }

        /// <summary>
        /// Switches an open read-only viewer to edit mode. It copies the same New* values as Open
        /// and relabels the dialog's buttons.
        /// </summary>
        private void Edit(object sender, RoutedEventArgs e)
        {
            //Update new values
            Data.NewTitle = Data.Title;
            Data.NewProjectTaskPersonStatus = Data.ProjectTaskPersonStatus.Where(s => !s.Deleted).ToDictionary(s => s.IdAssignedToPerson, s => s.AssignedToPerson?.Fullname);
            Data.NewStartDate = Data.StartDate;
            Data.NewDueDate = Data.DueDate;
            Data.NewStatus = Data.Status;
            Data.NewIdProjectTaskCategory = Data.IdProjectTaskCategory;
            Data.NewDescription = Data.Description;
            EditMode = true;
            _okButton.Content = Translations.ButtonSave;
            _cancelButton.Visibility = Visibility.Visible;
        }

        private void DatePickerLoaded(object sender, RoutedEventArgs e)
        {
            //Text box
            var datePicker = sender as DatePicker;
            var dateTextBox = datePicker?.FindChildren<System.Windows.Controls.Primitives.DatePickerTextBox>().FirstOrDefault();
            // The watermark is looked up by part name in the text box template. If the template
            // has no such part, the placeholder is not set.
            var watermark = dateTextBox?.Template.FindName("PART_Watermark", dateTextBox) as ContentControl;
            if (watermark != null)
            {
                if (datePicker == StartDateDatePicker)
                {
                    watermark.Content = Translations.PlaceholderStartDate;
                }
                else if (datePicker == DueDateDatePicker)
                {
                    // The due-date picker's placeholder uses the duration text.
                    watermark.Content = Translations.PlaceholderDuration;
                }
            }
        }

        private void AddPerson(object sender, RoutedEventArgs e)
        {
            // Already assigned ids are excluded. Candidates are limited to owner committee members
            // whose TaskPermission contains "Read". The picker is modal: it has closed when
            // GetPerson returns, so its dialog is not kept.
            PersonPicker.GetPerson(Data.NewProjectTaskPersonStatus.Keys, person =>
            {
                _personDialog = null;
                if (person != null)
                {
                    // Only the pending dictionary changes. Dictionary.Add throws on a key already
                    // present, which the excluded ids passed to the picker are meant to prevent.
                    Data.NewProjectTaskPersonStatus.Add(person.Id, person.Fullname);
                    AssignedMembersListBox.Items.Refresh();
                }
            }, Data.ProjectTaskCommitteeOwner.CommitteePeople.Where(cp => cp.TaskPermission != null && cp.TaskPermission.Contains("Read")).Select(cp => cp.IdPerson).ToArray());
        }

        private void DeletePerson(object sender, RoutedEventArgs e)
        {
            // The sender's DataContext must be a boxed int person id, or the cast throws. Removal
            // only changes the pending dictionary; stored rows change when OK is saved.
            int personId = (int)((FrameworkElement)sender).DataContext;
            if (Data.NewProjectTaskPersonStatus.ContainsKey(personId))
            {
                Data.NewProjectTaskPersonStatus.Remove(personId);
            }
            AssignedMembersListBox.Items.Refresh();
        }

        private void OpenDocument(object sender, InputEventArgs e)
        {
            // Items that are not documents are ignored.
            var document = ((FrameworkElement)sender).DataContext as ProjectTaskDocument;
            if (document != null)
            {
                // The hosting dialog is the owner when it is the control's logical parent.
                // Otherwise the parent window is.
                Viewer.OpenViewer(document, Parent is ModernDialog ? (Window)Parent : ParentWindow, true, true, true);
            }
        }

        private void AddDocument(object sender, RoutedEventArgs e)
        {
            var fileDialog = new OpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Multiselect = true,
            };
            // ShowDialog returns a nullable bool. Only an explicit true, the user choosing files,
            // adds them.
            var dialogResult = fileDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                foreach (var filePath in fileDialog.FileNames)
                {
                    HandleDocument(filePath);
                }
                // Refresh runs once after the whole batch, though each file was already saved on
                // its own by HandleDocument.
                Data.Refresh();
            }
        }

        private void DragEnterDocument(object sender, DragEventArgs e)
        {
            // Dims the drop area only for file drops, as visual feedback. Leave and drop restore
            // full opacity.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                ((Border)sender).Opacity = 0.6;
            }
        }

        private void DragLeaveDocument(object sender, DragEventArgs e)
        {
            ((Border)sender).Opacity = 1.0;
        }

        private void DropDocument(object sender, DragEventArgs e)
        {
            ((Border)sender).Opacity = 1.0;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Every path dropped is passed on. Folders fail to read in HandleDocument and are
                // skipped there.
                var fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (fileNames != null)
                {
                    foreach (var filePath in fileNames)
                    {
                        HandleDocument(filePath);
                    }
                    Data.Refresh();
                }
            }
        }

        private void HandleDocument(string filePath)
        {
            var fileName = System.IO.Path.GetFileName(filePath);
            // The whole file is read into memory. A file that can't be read (a folder, a locked
            // file) is logged and skipped; the files before and after it are still saved.
            byte[] bytes;
            try
            {
                bytes = System.IO.File.ReadAllBytes(filePath);
            }
            catch (Exception exception)
            {
                Utility.Logger.Instance.Log(Utility.Level.Error, "ProjectTaskViewer.HandleDocument", exception);
                return;
            }
            // Uses the same negative-id scheme as new person statuses. The content row carries the
            // same id as its document, so the two stay linked locally.
            int id = TwelveDataLayer.Instance.ProjectTaskDocumentsSet.Any() ? TwelveDataLayer.Instance.ProjectTaskDocumentsSet.Min(p => p.Id) : 0;
            if (id > 0)
            {
                id = 0;
            }
            //Document
            var document = new ProjectTaskDocument
            {
                Id = id - 1,
                Title = System.IO.Path.GetFileNameWithoutExtension(fileName),
                PhysicalType = System.IO.Path.GetExtension(fileName),
                ViewDate = DateTime.Now,
                DocumentGuid = Guid.NewGuid().ToString("D"),
                IdProjectTask = Data.Id,
                ProjectTask = Data,
                IdUploadByPerson = TwelveDataLayer.Instance.CurrentPerson.Id,
                UploadByPerson = TwelveDataLayer.Instance.CurrentPerson,
                ProjectTaskGuid = Data.ProjectTaskGuid,
                UploadDate = DateTime.Now,
                FileName = fileName,
                Changed = true,
                Deleted = false,
                //Content
                ProjectTaskDocumentContent = new ProjectTaskDocumentContent
                {
                    IdProjectTaskDocument = id - 1,
                    DocumentBlob = bytes,
                    ChecksumMd5 = Convert.ToBase64String((System.Security.Cryptography.HashAlgorithm.Create("MD5") as System.Security.Cryptography.MD5 ?? System.Security.Cryptography.MD5.Create()).ComputeHash(bytes)), 
                },
            };
            Data.ProjectTaskDocuments.Add(document);
            TwelveDataLayer.Instance.SaveChanges();
            // Each file triggers its own save, list refresh and, when enabled, its own document
            // sync run.
            DocumentsListBox.Items.Refresh();
            if (Settings.Default.AutoSyncOnStartup)
            {
                Synchronisation.Instance.RunProjectTaskDocument();
            }
        }

        /// <summary>
        /// Soft delete: the document stays in the collection, flagged Deleted and Changed, so the
        /// next save and sync see the removal.
        /// </summary>
        private void DeleteDocument(object sender, RoutedEventArgs e)
        {
            var document = ((FrameworkElement)sender).DataContext as ProjectTaskDocument;
            if (document != null)
            {
                document.Changed = true;
                document.Deleted = true;
                TwelveDataLayer.Instance.SaveChanges();
                DocumentsListBox.Items.Refresh();
                Data.Refresh();
                if (Settings.Default.AutoSyncOnStartup)
                {
                    Synchronisation.Instance.RunProjectTaskDocument();
                }
            }
        }

        /// <summary>
        /// The attribute applies to the compiler-generated field behind the event, so handlers are
        /// excluded from serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
