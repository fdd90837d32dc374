namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// An item the user can flag, so that it shows up in the overview (Document,
    /// InformationDocument and AgendaPersonDocumentType).
    /// </summary>
    public interface IFlagged
    {
        /// <summary>
        /// The flag; null counts as not flagged.
        /// </summary>
        bool? IsFlag { get; set; }
    }
}
