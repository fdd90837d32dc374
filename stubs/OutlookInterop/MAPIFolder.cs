// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: a folder is an in-memory list of subfolders and items.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>A folder of the mail profile, such as a calendar.</summary>
    public class MAPIFolder
    {
        /// <summary>Guards every folder and item list of the process.</summary>
        internal static readonly object Sync = new object();

        private readonly MAPIFolder _parent;

        internal MAPIFolder(string name, MAPIFolder parent)
        {
            Name = name;
            _parent = parent;
            Folders = new Folders(this);
            Items = new Items(this);
        }

        /// <summary>The folder's name as shown in Outlook.</summary>
        public string Name { get; }

        /// <summary>The subfolders.</summary>
        public Folders Folders { get; }

        /// <summary>The items stored in the folder.</summary>
        public Items Items { get; }

        internal bool IsDeleted { get; private set; }

        /// <summary>
        /// Deletes the folder together with its items and subfolders. The stand-in has no
        /// Deleted Items folder, so they are gone.
        /// </summary>
        public void Delete()
        {
            lock (Sync)
            {
                CheckNotDeleted();
                if (_parent == null)
                {
                    throw new COMException("a default folder cannot be deleted");
                }
                _parent.Folders.Remove(this);
                MarkDeleted();
            }
        }

        private void MarkDeleted()
        {
            IsDeleted = true;
            Items.Clear();
            foreach (var sub in Folders.Clear())
            {
                sub.MarkDeleted();
            }
        }

        internal void CheckNotDeleted()
        {
            if (IsDeleted)
            {
                throw new COMException("the folder '" + Name + "' has been deleted");
            }
        }
    }
}
