/*
 * View model for a page that browses document types by their ParentDocumentType links, treating 0
 * as top level, and lists the child types and information documents of the selected type. GetData
 * loads the top-level types from TwelveDataLayer. The SelectedDocumentType setter and Back then
 * swap DocumentTypes for the group that holds the current selection. NewSubDocumentTypes,
 * NewDocuments, the header texts and IsBackButtonVisible are all computed from
 * _selectedDocumentType on every read, so each change re-raises them by name. SelectedDocument and
 * IsFlag let a bound command toggle and save the flag of an information document.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.App.Common;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Data.Service;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public class AuxiliaryData : PageBaseData
    {
        //#####################################################################################
        //Global Variablen des Views
        //#####################################################################################

        private DocumentType _selectedDocumentType;

        /// <summary>
        /// Rebuilds the lists and re-raises every derived property when the data layer reports new
        /// InformationDocumentTypes, then lets the base handler run.
        /// </summary>
        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InformationDocumentTypes")
            {
                GetData();
                Refresh();
            }
            base.DataPropertyChanged(sender, e);
        }

        public AuxiliaryData()
        {
            GetData();
        }

        public override void GetData()
        {
            try
            {
                // Runs on every reload, before the types are read.
                InformationDocumentService.Init();

                var documentTypes =
                    TwelveDataLayer.Instance.InformationDocumentTypes.ToList();

                DocumentTypes = new ObservableCollection<DocumentType>(documentTypes);


                // For a top-level selection, the type with the same Id is looked up in the fresh
                // list, giving null if it is gone. With no selection, the first type is taken, or
                // null for an empty list. For a child selection, the top-level list is replaced by
                // its siblings: a selection whose parent is 5 shows every type whose parent is 5.
                if (SelectedDocumentType != null && SelectedDocumentType.ParentDocumentType == 0)
                {
                    SelectedDocumentType = DocumentTypes.FirstOrDefault(m => m.Id == SelectedDocumentType.Id);
                }
                else if (SelectedDocumentType == null)
                {
                    SelectedDocumentType = DocumentTypes.FirstOrDefault();
                }
                else
                {
                    documentTypes =
                        TwelveDataLayer.Instance.DocumentTypesSet.Where(w =>
                            w.ParentDocumentType == SelectedDocumentType.ParentDocumentType).ToList();
                    DocumentTypes = new ObservableCollection<DocumentType>(documentTypes);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the collections that were already assigned
                // stay bound.
                Logger.Instance.Log(Level.Error, "AuxiliaryData.GetData", ex, "Error in Data Property Changed.");
            }
        }

        public ObservableCollection<DocumentType> DocumentTypes
        {
            get { return _documentTypes; }
            set
            {
                if (Equals(_documentTypes, value))
                    return;
                _documentTypes = value;
                OnPropertyChanged("DocumentTypes");
            }
        }

        public DocumentType SelectedDocumentType
        {
            get { return _selectedDocumentType; }
            set
            {
                if (Equals(_selectedDocumentType, value))
                    return;
                // The previous selection is kept so its parent can be compared with the new one.
                var fromDocumentType = _selectedDocumentType;
                _selectedDocumentType = value;
                // Header texts are raised before the list may be swapped; the rest are raised
                // after, so bindings read the new DocumentTypes.
                OnPropertyChanged("MainDocumentTypeHeaderText");
                OnPropertyChanged("SubDocumentTypeHeaderText");
                // No reload happens on the first selection or when clearing it.
                if (fromDocumentType != null && _selectedDocumentType != null)
                {
                    // The list is reloaded only when the new parent is nonzero and differs from
                    // the old one. Moving from a type under parent 3 to one under parent 7 loads
                    // every type under 7. Selecting a top-level type keeps the current list, and
                    // an empty result also leaves it unchanged.
                    if (_selectedDocumentType.ParentDocumentType != 0
                        &&
                        _selectedDocumentType.ParentDocumentType != fromDocumentType.ParentDocumentType)
                    {
                        var documentTypes =
                            TwelveDataLayer.Instance.DocumentTypesSet.Where(
                                w => w.ParentDocumentType == SelectedDocumentType.ParentDocumentType).ToList();
                        if (documentTypes.Any())
                        {
                            DocumentTypes = new ObservableCollection<DocumentType>(documentTypes);
                        }
                    }
                }
                OnPropertyChanged("SelectedDocumentType");
                OnPropertyChanged("DocumentTypes");
                OnPropertyChanged("NewSubDocumentTypes");
                OnPropertyChanged("NewDocuments");
                OnPropertyChanged("IsBackButtonVisible");
            }
        }

        /// <summary>
        /// Climbs one level. First needs a type whose Id equals the selection's ParentDocumentType.
        /// The parent becomes the selection, and the list shows the parent's siblings: the
        /// top-level list when the parent's own parent is 0, otherwise every type sharing that
        /// parent.
        /// </summary>
        public void Back()
        {
            if (_selectedDocumentType != null)
            {
                var result = TwelveDataLayer.Instance.DocumentTypesSet.First(d => d.Id == _selectedDocumentType.ParentDocumentType);


                var documentTypes = result.ParentDocumentType == 0
                    ? TwelveDataLayer.Instance.InformationDocumentTypes.ToList()
                    : TwelveDataLayer.Instance.DocumentTypesSet.Where(w => w.ParentDocumentType == result.ParentDocumentType).ToList();
                DocumentTypes = new ObservableCollection<DocumentType>(documentTypes);
                // Assigns the field rather than the property, so the setter's sibling reload does
                // not replace the list built above. The selection's change is raised here, and
                // Refresh raises the others.
                _selectedDocumentType = result;
                OnPropertyChanged("SelectedDocumentType");

                Refresh();
            }
        }

        /// <summary>
        /// Raises every computed property at once, for callers that change the selection or the
        /// data without going through the setter.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("DocumentTypes");
            OnPropertyChanged("NewSubDocumentTypes");
            OnPropertyChanged("NewDocuments");
            OnPropertyChanged("IsBackButtonVisible");
            OnPropertyChanged("MainDocumentTypeHeaderText");
            OnPropertyChanged("SubDocumentTypeHeaderText");
        }

        /// <summary>
        /// True only for a selection below top level, which is the case Back can climb from.
        /// </summary>
        public bool IsBackButtonVisible
        {
            get
            {
                if (SelectedDocumentType != null)
                {
                    if (SelectedDocumentType.ParentDocumentType != 0)
                        return true;
                }
                return false;
            }
        }

        public ObservableCollection<DocumentType> NewSubDocumentTypes
        {
            get
            {
                // Builds a new collection on each read; a null Id is passed when nothing is
                // selected.
                return new ObservableCollection<DocumentType>(TwelveDataLayer.Instance.SubDocumentTypes(SelectedDocumentType?.Id));
            }
        }

        public ObservableCollection<InformationDocument> NewDocuments
        {
            get
            {
                // Documents are ordered by ascending SortOrder.
                return new ObservableCollection<InformationDocument>(TwelveDataLayer.Instance.SubInformationDocuments(SelectedDocumentType?.Id)
                    .OrderBy(document => document.SortOrder));
            }
        }

        public DocumentBase SelectedDocument
        {
            get { return _selectedDocument; }
            set
            {
                if (Equals(_selectedDocument, value))
                    return;
                _selectedDocument = value;
                // IsFlag reads through SelectedDocument, so both the flag and the command are
                // re-raised when the document changes.
                OnPropertyChanged("IsFlag");
                OnPropertyChanged("ClickCommand");
                OnPropertyChanged("SelectedDocument");
            }
        }

        public string MainDocumentTypeHeaderText
        {
            get
            {
                if (SelectedDocumentType != null)
                {
                    if (SelectedDocumentType.ParentDocumentType != 0)
                    {
                        // Inside a child group, the header shows the parent's text; otherwise it
                        // shows the translated label.
                        return TwelveDataLayer.Instance.DocumentTypesSet.First(d =>
                            d.Id == SelectedDocumentType.ParentDocumentType).DisplayText;
                    }
                }
                return Translations.Instance.NavigationBarAuxiliaryDocumentTypes;
            }
        }

        public string SubDocumentTypeHeaderText
        {
            get
            {
                if (SelectedDocumentType != null)
                {
                    if (SelectedDocumentType.ParentDocumentType != 0)
                    {
                        // Inside a child group, the selected type names its documents; otherwise
                        // the generic translated label is used.
                        return SelectedDocumentType.DisplayText;
                    }
                }
                return Translations.Instance.NavigationBarDocuments;
            }
        }

        public bool IsFlag
        {
            get
            {
                if (SelectedDocument == null)
                {
                    return false;
                }

                // A document that is not an InformationDocument, or whose IsFlag is null, reads as
                // false.
                var informationDocument = SelectedDocument as InformationDocument;
                var isFlag = informationDocument?.IsFlag;
                return isFlag != null && isFlag.Value;
            }
            set
            {
                // Setting the value it already has writes nothing.
                if (IsFlag == value)
                {
                    return;
                }

                var informationDocument = SelectedDocument as InformationDocument;
                // Only an InformationDocument is changed and saved at once through SaveChanges;
                // for any other document only ClickCommand is re-raised.
                if (informationDocument != null)
                {
                    informationDocument.IsFlag = value;
                    TwelveDataLayer.Instance.SaveChanges();
                    OnPropertyChanged("IsFlag");
                }
                OnPropertyChanged("ClickCommand");
            }
        }

        /// <summary>
        /// Created on first read and cached; it can always run and flips IsFlag, which goes through
        /// the saving setter.
        /// </summary>
        public ICommand ClickCommand => _clickCommand ?? (_clickCommand = new CommandHandler(() =>
        {
            IsFlag = !IsFlag;
        }
            , () => true));

        private ObservableCollection<DocumentType> _documentTypes;
        private DocumentBase _selectedDocument;
        private ICommand _clickCommand;
    }
}
