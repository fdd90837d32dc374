/*
 * Holds the tenant, person and next-meeting data for the overview page, copied from the
 * TenantDataLayer and TwelveDataLayer singletons. The constructor loads everything through
 * GetData. Afterwards, DataPropertyChanged copies the tenant or person again when a change with
 * that property name arrives, then passes every change on to the base class. Each property setter
 * raises its change notification only when the new value differs by Equals.
 */
using System.ComponentModel;
using System.Windows;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class OverviewData : PageBaseData
    {
        private Tenant _currentTenant;
        private Person _currentPerson;
        private NextMeetingData _nextMeetingData;

        public OverviewData()
        {
            this.GetData();
        }

        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Only these two property names are handled here; any other name reaches only the base
            // handler.
            if (e.PropertyName == "CurrentTenant")
            {
                this.CurrentTenant = TenantDataLayer.Instance.CurrentTenant;
            }
            if (e.PropertyName == "CurrentPerson")
            {
                this.CurrentPerson = TwelveDataLayer.Instance.CurrentPerson;
            }
            base.DataPropertyChanged(sender, e);
        }

        /// <summary>
        /// Reads the current tenant and person, then creates the NextMeetingData on the first call
        /// and asks the existing one to reload on later calls, so the NextMeeting notification
        /// fires only when the object is first created. Any exception is logged and swallowed, so
        /// properties assigned before the failure keep their new values and the rest keep their old
        /// ones.
        /// </summary>
        public override void GetData()
        {
            try
            {
                this.CurrentTenant = TenantDataLayer.Instance.CurrentTenant;
                this.CurrentPerson = TwelveDataLayer.Instance.CurrentPerson;
                if (this.NextMeeting == null)
                {
                    this.NextMeeting = new NextMeetingData();
                }
                else
                {
                    this.NextMeeting.GetData();
                }
            }
            catch (System.Exception exception)
            {
                Logger.Instance.Log(Level.Error, "OverviewData.GetData", exception, "Error in Data Property Changed.");
            }
        }

        public Tenant CurrentTenant
        {
            get { return _currentTenant; }
            set
            {
                if (Equals(_currentTenant, value)) return;
                _currentTenant = value;
                this.OnPropertyChanged("CurrentTenant");
            }
        }

        public Person CurrentPerson
        {
            get { return _currentPerson; }
            set
            {
                if (Equals(_currentPerson, value)) return;
                _currentPerson = value;
                this.OnPropertyChanged("CurrentPerson");
            }
        }

        public NextMeetingData NextMeeting
        {
            get { return _nextMeetingData; }
            set
            {
                if (Equals(_nextMeetingData, value)) return;
                _nextMeetingData = value;
                this.OnPropertyChanged("NextMeeting");
            }
        }
    }
}
