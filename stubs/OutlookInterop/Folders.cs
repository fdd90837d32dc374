// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: the subfolders are an in-memory list.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The subfolders of a folder.</summary>
    public class Folders
    {
        private readonly MAPIFolder _owner;
        private readonly List<MAPIFolder> _folders = new List<MAPIFolder>();

        internal Folders(MAPIFolder owner)
        {
            _owner = owner;
        }

        /// <summary>The number of subfolders.</summary>
        public int Count
        {
            get { lock (MAPIFolder.Sync) return _folders.Count; }
        }

        /// <summary>A subfolder by its 1-based position.</summary>
        public MAPIFolder this[object Index]
        {
            get
            {
                lock (MAPIFolder.Sync)
                {
                    if (!(Index is int position) || position < 1 || position > _folders.Count)
                    {
                        throw new COMException("folder index out of range: " + Index);
                    }
                    return _folders[position - 1];
                }
            }
        }

        /// <summary>
        /// Creates a subfolder. Type must be a calendar folder (or omitted); names are unique
        /// regardless of case.
        /// </summary>
        public MAPIFolder Add(string Name, object Type)
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new COMException("a folder needs a name");
            }
            if (Type != null && !(Type is Missing) && !Equals(Type, OlDefaultFolders.olFolderCalendar) && !Equals(Type, (int)OlDefaultFolders.olFolderCalendar))
            {
                throw new COMException("the stand-in creates calendar folders only, not " + Type);
            }
            lock (MAPIFolder.Sync)
            {
                _owner.CheckNotDeleted();
                if (_folders.Exists(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new COMException("Cannot create the folder. A folder named '" + Name + "' already exists.");
                }
                var folder = new MAPIFolder(Name, _owner);
                _folders.Add(folder);
                return folder;
            }
        }

        internal void Remove(MAPIFolder folder)
        {
            _folders.Remove(folder);
        }

        internal List<MAPIFolder> Clear()
        {
            var all = new List<MAPIFolder>(_folders);
            _folders.Clear();
            return all;
        }
    }
}
