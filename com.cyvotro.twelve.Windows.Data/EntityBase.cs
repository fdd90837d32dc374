using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace com.cyvotro.twelve.Windows.Data
{
	/// <summary>
	/// Base of every entity of the tenant and the twelve store: an Id and change notification for
	/// the bindings of the App.
	/// </summary>
	public abstract class EntityBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Key of the entity; each entity maps it to its own column.
		/// </summary>
		public virtual int Id { get; set; }

		public void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Tells the bindings that every property may have changed; entities add their computed
		/// properties.
		/// </summary>
		public virtual void Refresh()
		{
			OnPropertyChanged(string.Empty);
		}
	}
}
