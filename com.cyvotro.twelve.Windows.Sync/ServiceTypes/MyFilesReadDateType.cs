using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// Read dates of personal files: the answer names the files in MyFileIds (comma list) and
	/// their read date in ViewDate; only local files with those ids are updated.
	/// </summary>
	public partial class MyFilesReadDateType : ISaveableTwelveServiceTypes<MyFile> {

		public DbSet<MyFile> Items => TwelveDataLayer.Instance.MyFilesSet;

		/// <summary>
		/// Public and implicit: SaveableTwelveServiceTypesExtensions.GetItems reads it by name.
		/// </summary>
		public int[] Ids => ParseIds(MyFileIds);

		public void Update(MyFile item, Version version, bool force = false) => DocumentPersonType.SetViewDate(item, ViewDate);

		/// <summary>
		/// "3, 8,,12" gives 3, 8, 12; entries that are not numbers are skipped.
		/// </summary>
		internal static int[] ParseIds(string ids) {
			if (string.IsNullOrEmpty(ids)) return new int[0];
			return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => int.TryParse(s.Trim(), out var id) ? (int?)id : null)
				.Where(id => id.HasValue).Select(id => id.Value).ToArray();
		}
	}
}
