/*
 * Maps one row of the agendapersondocument table to an object whose stored columns each sit behind
 * a setter that ignores an unchanged value and otherwise reports a change by name, so bound views
 * refresh only on real edits. The file content travels in DocumentBlob, and DisplayDocumentName is
 * a derived, unmapped view of DocumentName.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;


namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("agendapersondocument")]
    public class AgendaPersonDocumentType : TwelveEntityBase, IFlagged
    {
        private int id;
        private int? agendaId;
        private string documentGuid;
        private byte[] documentBlob;
        private string documentName;
        private string physicalType;
        private bool? isFlag;
        private bool hasChanges;
        private Agenda agenda;

        public AgendaPersonDocumentType()
        {
        }

        [Column("idagendapersondocument")]
        public override int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;

                id = value;
                OnPropertyChanged("Id");
            }
        }

        [Column("agenda_idagenda")]
        public int? AgendaId
        {
            get { return agendaId; }
            set
            {
                if (agendaId == value) return;

                agendaId = value;
                OnPropertyChanged("AgendaId");
            }
        }

        [Column("documentguid")]
        public string DocumentGuid
        {
            get { return documentGuid; }
            set
            {
                if (documentGuid == value) return;

                documentGuid = value;
                OnPropertyChanged("DocumentGuid");
            }
        }

        /// <summary>
        /// The equality test on the array compares references, not contents, so assigning a new
        /// array with the same bytes still counts as a change and raises the notification.
        /// </summary>
        [Column("documentblob")]
        public byte[] DocumentBlob
        {
            get { return documentBlob; }
            set
            {
                if (documentBlob == value) return;

                documentBlob = value;
                OnPropertyChanged("DocumentBlob");
            }
        }

        [Column("documentname")]
        public string DocumentName
        {
            get { return documentName; }
            set
            {
                if (documentName == value) return;

                documentName = value;
                // DisplayDocumentName has no setter and is computed from this field, so its change
                // is announced here as well; without it a view showing the display name would keep
                // the old text.
                OnPropertyChanged("DisplayDocumentName");
                OnPropertyChanged("DocumentName");
            }
        }

        [Column("physicaltype")]
        public string PhysicalType
        {
            get { return physicalType; }
            set
            {
                if (physicalType == value) return;

                physicalType = value;
                OnPropertyChanged("PhysicalType");
            }
        }

        [Column("isflagged")]
        public bool? IsFlag
        {
            get { return isFlag; }
            set
            {
                if (isFlag == value) return;

                isFlag = value;
                OnPropertyChanged("IsFlag");
            }
        }

        [Column("hasChanges")]
        public bool HasChanges
        {
            get { return hasChanges; }
            set
            {
                if (hasChanges == value) return;

                hasChanges = value;
                OnPropertyChanged("HasChanges");
            }
        }

        /// <summary>
        /// Virtual so Entity Framework can override it in a proxy type; by naming convention it
        /// pairs with AgendaId as the related agenda object and has no column of its own.
        /// </summary>
        public virtual Agenda Agenda
        {
            get { return agenda; }
            set
            {
                if (agenda == value) return;

                agenda = value;
                OnPropertyChanged("Agenda");
            }
        }


        /// <summary>
        /// Not stored; strips folder and extension from DocumentName, e.g. "minutes.final.pdf"
        /// gives "minutes.final", and a null DocumentName gives null.
        /// </summary>
        [NotMapped]
        public string DisplayDocumentName
        {
            get { return Path.GetFileNameWithoutExtension(DocumentName); }
        }
    }
}
