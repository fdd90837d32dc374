using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// Base of the pages' and controls' data: it hears the changes of the tenant store and of
    /// the twelve store and hands them to <see cref="DataPropertyChanged"/>. The stores hold it
    /// only weakly, so the data of a page that is no longer shown can go.
    /// </summary>
    public abstract class PageBaseData : INotifyPropertyChanged
    {
        protected PageBaseData()
        {
            Listen(TenantDataLayer.Instance);
            if (TwelveDataLayer.IsInitialized)
            {
                Listen(TwelveDataLayer.Instance);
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

        /// <summary>
        /// Subscribes a handler that reaches this data through a weak reference and unsubscribes
        /// itself once the data is gone.
        /// </summary>
        private void Listen(INotifyPropertyChanged source)
        {
            var target = new WeakReference<PageBaseData>(this);
            PropertyChangedEventHandler handler = null;
            handler = (sender, e) =>
            {
                if (target.TryGetTarget(out var data))
                    data.DataPropertyChanged(sender, e);
                else
                    source.PropertyChanged -= handler;
            };
            source.PropertyChanged += handler;
        }
    }
}
