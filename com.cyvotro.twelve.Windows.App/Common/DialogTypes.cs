/*
 * Enumerates dialog kinds, with Unknown as the zero default for unset values.
 */
namespace com.cyvotro.twelve.Windows.App.Common
{
    /// <summary>
    /// DialogTypes
    /// </summary>
    public enum DialogTypes
    {
        Unknown = 0,
        Minutes=1,
        AgendaNotes=2
    }
}
