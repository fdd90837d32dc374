using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// Read dates of documents and information documents: the answer names them together in
	/// DocumentIds (comma list) with their read date in ViewDate. Only the Document form of the
	/// plural interface is implemented (a second one would make Save ambiguous); the information
	/// documents are reached through InformationItems, which the Save extension handles.
	/// </summary>
	public partial class DocumentPersonType : ISaveableTwelveServiceTypes<Document> {

		public DbSet<Document> Items => TwelveDataLayer.Instance.DocumentsSet;

		public IQueryable<InformationDocument> InformationItems => TwelveDataLayer.Instance.InformationDocumentsSet;

		/// <summary>
		/// Public and implicit: SaveableTwelveServiceTypesExtensions.GetItems reads it by name.
		/// </summary>
		public int[] Ids => MyFilesReadDateType.ParseIds(DocumentIds);

		public void Update(Document item, Version version, bool force = false) => SetViewDate(item, ViewDate);

		public void Update(InformationDocument item, Version version, bool force = false) => SetViewDate(item, ViewDate);

		/// <summary>
		/// DateTime.MinValue means no date; a local read date is only replaced by a later one.
		/// </summary>
		internal static void SetViewDate(DocumentBase item, DateTime viewDate) {
			if (viewDate == DateTime.MinValue) return;
			if (!item.ViewDate.HasValue || viewDate > item.ViewDate.Value) item.ViewDate = viewDate;
		}
	}
}
