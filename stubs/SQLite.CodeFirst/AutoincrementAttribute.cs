// Stand-in for the SQLite.CodeFirst package (not served by any registry here), written for this project.
using System;

namespace SQLite.CodeFirst
{
    /// <summary>
    /// Marks the single integer key property of an entity whose column is created as
    /// <c>INTEGER PRIMARY KEY AUTOINCREMENT</c>, so SQLite never reuses the id of a deleted row.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AutoincrementAttribute : Attribute
    {
    }
}
