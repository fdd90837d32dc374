namespace com.cyvotro.twelve.Windows.Sync
{
    /// <summary>
    /// Statusliste für die Synchronisation
    /// </summary>
    public enum SynchronisationStatus : int
    {
        /// <summary>
        /// Alle Abschnitts-Fortschritte sind gleichmäßig verteilt
        /// </summary>
        Running = 0,

        /// <summary>
        /// Definiert in Schritten, wieviele "Schritte" der Vorgang umfasst
        /// </summary>
        Total = 1,

        /// <summary>
        /// Meldung für den Status
        /// </summary>
        Message = 2,

        /// <summary>
        /// Schritt im definierten Vorgang
        /// </summary>
        Step = 3,

        /// <summary>
        /// Synchronisation abgeschlossen
        /// </summary>
        Completed = 4,

        /// <summary>
        /// Nutzer hat den Vorgang abgebrochen
        /// </summary>
        Cancel = 5,

        /// <summary>
        /// Ein Fehler ist aufgetreten, die Synchronisierung wird nicht fortgeführt
        /// </summary>
        Error = 6,

        /// <summary>
        /// Fehler wurde aufgenommen, weiter geht es
        /// </summary>
        Continue = 7,

        /// <summary>
        /// its a no operation
        /// </summary>
        None = 8
    }
}
