using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received text block, stored as a TextBlock under the server id; acknowledged as
	/// "TextBlock".
	/// </summary>
	public partial class TextBlockType : ISaveableTwelveServiceType<TextBlock> {

		public DbSet<TextBlock> Items => TwelveDataLayer.Instance.TextBlocksSet;

		public int InternalId => Id;

		public string ListName => "TextBlock";

		public void Update(TextBlock item, Version version, bool force = false) {
			item.Name = Name;
			item.Value = Value;
		}

		public void Refresh(TextBlock item) => item.Refresh();

		/// <summary>
		/// No list of the App shows text blocks; they are read by name when needed.
		/// </summary>
		public static void Refresh() {
		}
	}
}
