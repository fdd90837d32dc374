/*
 * Gives each test fixture its own temporary store folder: the constructor closes any open stores,
 * points the data directory at a new folder named with a GUID and sets up user anna. Dispose
 * closes the stores and the current user again and deletes the folder.
 */
using System;
using System.IO;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Security;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// Points the stores at a new temporary folder and closes them again.
    /// </summary>
    public sealed class StoreFolder : IDisposable
    {
        public StoreFolder()
        {
            // Stores opened by an earlier fixture are closed first, so none stays bound to the
            // previous data directory.
            BaseDataLayer.DisposeAll(true);
            Directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "twelve-tests-" + Guid.NewGuid().ToString("N"));
            Utility.Path.DataDirectory = Directory;
            CurrentUser.Initialize("anna", "secret", "BOARD", "UniqueId");
        }

        public string Directory { get; }

        public void Dispose()
        {
            BaseDataLayer.DisposeAll(true);
            // Clearing the SQLite pools releases the database files, without which the folder
            // could not be deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            CurrentUser.Dispose(true);
            // An IOException while deleting is ignored, so a folder that cannot be removed does
            // not fail the test.
            try
            {
                System.IO.Directory.Delete(Directory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
