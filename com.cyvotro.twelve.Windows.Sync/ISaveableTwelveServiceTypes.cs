/*
 * Like ISaveableTwelveServiceType, but with an Ids array instead of one InternalId, and without
 * Operation, ListName or Refresh.
 */
using System;
using com.cyvotro.twelve.Windows.Data;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync 
{
    public interface ISaveableTwelveServiceTypes<T> : ITwelveServiceItemType where T : EntityBase
    {
        DbSet<T> Items { get; }
        int[] Ids { get; }
        void Update(T item, Version version, bool force = false);
    }
}
