/*
 * Empty abstract layer over EntityBase; its protected constructor means it can only be subclassed.
 */
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.Data.TenantEntity
{
    public abstract class TenantEntityBase : EntityBase
    {
        #region Ctor

        protected TenantEntityBase()
        {

        }

        #endregion // Ctor
    }
}
