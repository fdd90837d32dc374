/*
 * Saves a received batch into the local entity set. Entities whose Id appears in the batch's Ids
 * are found through a query and each is updated from the received data. All changes are then
 * committed in one SaveChanges call. Save returns false only when the batch has no item; an
 * invalid batch returns true and changes nothing.
 */
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace com.cyvotro.twelve.Windows.Sync {

    public static class SaveableTwelveServiceTypesExtensions {

		public static bool Save<T>(this ISaveableTwelveServiceTypes<T> data, Version version, bool force = false) where T : EntityBase {
			if (!data.GotItem) return false;
			if (data.IsValid) {
				GetItems(data).ToList().ForEach(i => data.Update(i, version, force));
				// A DocumentPersonType also updates its matching InformationItems, using the same
				// version and force.
				var documentPerson = data as DocumentPersonType;
				if (documentPerson != null) {
					documentPerson.InformationItems.Where(i => data.Ids.Contains(i.Id)).ToList().ForEach(i => documentPerson.Update(i, version, force));
				}
				TwelveDataLayer.Instance.SaveChanges();
			}
			return true;
		}

		public static IEnumerable<T> GetItems<T>(this ISaveableTwelveServiceTypes<T> data) where T : EntityBase {
			// Save checks GotItem first, so it never sees this null.
			if (!data.GotItem) return null;
			var parameter = Expression.Parameter(typeof(T), "i");
			// Picks Enumerable.Contains by its exact two-parameter signature, which excludes the
			// overload taking a comparer.
			var containsmethodinfo = typeof(Enumerable).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly).Single(m => m.Name == "Contains" && m.IsGenericMethodDefinition && m.IsStatic && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(bool) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), m.GetGenericArguments()[0] }));
			// Builds i => data.Ids.Contains(i.Id) as an expression tree, so Where receives an
			// expression rather than a compiled delegate.
			var containsCall = Expression.Call(null, containsmethodinfo.MakeGenericMethod(typeof(int)), Expression.Property(Expression.Constant(data), "Ids"), Expression.Property(parameter, "Id"));
			return data.Items.Where(Expression.Lambda<Func<T, bool>>(containsCall, parameter));
		}
	}
}
