using com.cyvotro.twelve.Windows.Data;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace com.cyvotro.twelve.Windows.Sync {
    public static class SaveableTwelveServiceTypeExtensions {
		/// <summary>
		/// Stores one received item: "delete" removes the local item, any other operation fills
		/// it, creating it when it is new. The item is then acknowledged to the service under its
		/// list name. Returns false only when nothing was received.
		/// </summary>
		public static bool Save<T>(this ISaveableTwelveServiceType<T> data, Version version, bool force = false) where T : EntityBase {
			if (!data.GotItem) return false;
			if (data.IsValid) {
				// Looked up through the entity's own Id property, as GetItems does for the
				// plural form, so that EF turns it into a query.
				var parameter = Expression.Parameter(typeof(T), "i");
				var condition = Expression.Equal(Expression.Property(parameter, "Id"), Expression.Constant(data.InternalId));
				var item = data.Items.FirstOrDefault(Expression.Lambda<Func<T, bool>>(condition, parameter));
				if (data.Operation == "delete") {
					if (item != null) data.Items.Remove(item);
				} else {
					if (item == null) {
						item = data.Items.Create();
						item.Id = data.InternalId;
						data.Items.Add(item);
					}
					data.Update(item, version, force);
				}
				TwelveDataLayer.Instance.SaveChanges();
				if (item != null && data.Operation != "delete") data.Refresh(item);
				TwelveServiceLayer.Instance.Acknowledge(data.ListName, data.InternalId, data.Operation);
			}
			return true;
		}
	}
}
