namespace com.cyvotro.twelve.Windows.Sync
{
    /// <summary>
    /// Basisobjekt für alle Service-Entitäten 
    /// </summary>
    public interface ITwelveServiceType
    {
        /// <summary>
        /// Kennzeichnet, ob das Element durch die Services mitgefüllt wurde
        /// </summary>
        bool IsValid
        {
            // Both accessors are required, so implementers must let callers set the flag.
            get;
            set;
        }
    }
}
