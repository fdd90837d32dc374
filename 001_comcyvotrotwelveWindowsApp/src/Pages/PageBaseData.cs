using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// Base of the pages' and controls' data: it hears the changes of the tenant store and of
    /// the twelve store (weakly, so a page's data that is no longer shown can go) and hands them
    /// to <see cref="DataPropertyChanged"/>.
    /// </summary>
    public abstract class PageBaseData : INotifyPropertyChanged
    {
        protected PageBaseData()
        {
            PropertyChangedEventManager.AddHandler(TenantDataLayer.Instance, DataPropertyChanged, string.Empty);
            if (TwelveDataLayer.IsInitialized)
            {
                PropertyChangedEventManager.AddHandler(TwelveDataLayer.Instance, DataPropertyChanged, string.Empty);
            }
        }

        /// <summary>
        /// Reads the data again.
        /// </summary>
        public abstract void GetData();

        /// <summary>
        /// A change of a store's property; a change without a name (everything changed) reads
        /// the data again.
        /// </summary>
        public virtual void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                GetData();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
