/*
 * Service item contract that links incoming data to the Entity Framework DbSet<T> it is applied to
 * through Update and Refresh.
 */
using System;
using com.cyvotro.twelve.Windows.Data;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync 
{
    public interface ISaveableTwelveServiceType<T> : ITwelveServiceItemType where T : EntityBase
    {
        string Operation { get; set; }
        DbSet<T> Items { get; }
        /// <summary>
        /// Callers may omit force; it defaults to false.
        /// </summary>
        void Update(T item, Version version, bool force = false);
        int InternalId { get; }
        string ListName { get; }
        void Refresh(T item);
    }
}
