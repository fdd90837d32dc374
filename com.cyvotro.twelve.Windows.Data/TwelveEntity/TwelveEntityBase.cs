using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Basis Klasse
    /// </summary>
    public abstract class TwelveEntityBase : EntityBase
    {
 
    }
}
