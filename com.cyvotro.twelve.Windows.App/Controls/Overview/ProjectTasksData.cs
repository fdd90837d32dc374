/*
 * Holds the user's assigned project tasks from TwelveDataLayer, sorted by the property named in
 * Sort, ascending or descending by Asc. The list is built once in the constructor and rebuilt
 * whenever the data layer reports a change to FilteredProjectTasks, UnreadProjectTasks or
 * AssignedProjectTasks. Setting Sort or Asc only raises PropertyChanged, so GetData has to be
 * called afterwards for the new order to apply.
 */
namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using com.cyvotro.twelve.Windows.App.Pages;
    using com.cyvotro.twelve.Windows.Data;
    using com.cyvotro.twelve.Windows.Data.TwelveEntity;
    using com.cyvotro.twelve.Windows.Utility;

    #endregion

    /// <summary>
    ///     Interface for the corresponding View
    /// </summary>
    public class ProjectTasksData : PageBaseData
    {
        #region Fields

        /// <summary>
        /// Holds a deferred LINQ query rather than a list: the sort runs against the current
        /// AssignedProjectTasks each time the sequence is enumerated, including the Any call in
        /// HasProjectTasks.
        /// </summary>
        private IEnumerable<ProjectTask> projectTasks;

        /// <summary>
        ///     Field for the Sortcriteria
        /// </summary>
        private string sort = "DueDate";

        /// <summary>
        ///     Field for the sortorder
        /// </summary>
        private bool asc = true;

        public ProjectTasksData()
        {
            this.GetData();
        }

        #endregion

        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields only the member name, for example "AssignedProjectTasks", which is
            // matched against the name the data layer reports.
            if (e.PropertyName == nameof(TwelveDataLayer.Instance.FilteredProjectTasks)
                || e.PropertyName == nameof(TwelveDataLayer.Instance.UnreadProjectTasks)
                || e.PropertyName == nameof(TwelveDataLayer.Instance.AssignedProjectTasks))
            {
                this.GetData();
            }

            base.DataPropertyChanged(sender, e);
        }

        public sealed override void GetData()
        {
            try
            {
                // The sort key is read by reflection through the public property named in Sort,
                // such as DueDate. If no such property exists, the null-conditional gives a null
                // key for every task, and the stable OrderBy keeps the source order. Keys are
                // compared with the default comparer, so only properties whose values are
                // comparable can sort.
                this.ProjectTasks = this.Asc ? 
                    TwelveDataLayer.Instance.AssignedProjectTasks.OrderBy(p => p.GetType().GetProperty(this.Sort)?.GetValue(p)) : 
                    TwelveDataLayer.Instance.AssignedProjectTasks.OrderByDescending(p => p.GetType().GetProperty(this.Sort)?.GetValue(p));
            }
            catch (Exception ex)
            {
                // Only errors raised while building the query are caught here; errors from reading
                // or comparing keys appear later, when the sequence is enumerated.
                Logger.Instance.Log(Level.FatalError, "ProjectTasksData.GetData", ex, "Error in Data Property Changed.");
            }
        }

        /// <summary>
        /// </summary>
        /// <value>
        ///     The project tasks.
        /// </value>
        public IEnumerable<ProjectTask> ProjectTasks
        {
            get
            {
                return this.projectTasks;
            }

            set
            {
                // Each GetData builds a new query object, so this check never matches one and
                // every rebuild raises change notifications.
                if (Equals(this.projectTasks, value))
                {
                    return;
                }

                this.projectTasks = value;
                // HasProjectTasks is raised together with ProjectTasks because it is computed from
                // ProjectTasks and has no setter of its own.
                this.OnPropertyChanged(nameof(this.HasProjectTasks));
                this.OnPropertyChanged(nameof(this.ProjectTasks));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance has project tasks.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has project tasks; otherwise, <c>false</c>.
        /// </value>
        public bool HasProjectTasks => this.ProjectTasks?.Any() == true;

        /// <summary>
        /// </summary>
        /// <value>
        ///     The sort.
        /// </value>
        public string Sort
        {
            get
            {
                return this.sort;
            }

            set
            {
                // The comparison is ordinal, so "dueDate" counts as a different value from
                // "DueDate", and GetProperty would then find no property of that name.
                if (string.Equals(this.sort, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.sort = value;
                this.OnPropertyChanged(nameof(this.Sort));
            }
        }

        /// <summary>
        /// </summary>
        /// <value>
        ///   <c>true</c> if this <see cref="ProjectTasksData"/> is asc.
        /// </value>
        public bool Asc
        {
            get
            {
                return this.asc;
            }

            set
            {
                if (this.asc == value)
                {
                    return;
                }

                this.asc = value;
                this.OnPropertyChanged(nameof(this.Asc));
            }
        }
    }
}
