/*
 * Holds the constitution committees for a page, with one selected committee and one selected
 * member, and reloads them when a "ConstitutionCommittees" change arrives. GetData copies the
 * committee list, then re-selects the earlier committee and member by Id, falling back to the
 * first item of each. Setting SelectedCommittee raises notices for itself and Members and picks
 * that committee's first member, while Members is rebuilt from the selected committee on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Pages
{
	public class ConstitutionData: PageBaseData
	{
		private Committee _selectedCommittee;
		private List<Committee> _committees;
		private CommitteePerson _member;

		public ConstitutionData()
		{
			GetData();
		}

		public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ConstitutionCommittees")
			{
				GetData();
			}
			base.DataPropertyChanged(sender, e);
		}

		public override void GetData()
		{
			try
			{
				Committees = TwelveDataLayer.Instance.ConstitutionCommittees.ToList();
				// The member is remembered first, because a new committee object resets it.
				var selectedMember = SelectedMember;
				if (SelectedCommittee != null)
				{
					// Matching is by Id, not by reference. If the Id is gone, this gives null and
					// the next check falls back to the first committee, or null when the list is
					// empty.
					SelectedCommittee = Committees.FirstOrDefault(c => c.Id == SelectedCommittee.Id);
				}
				if (SelectedCommittee == null)
				{
					SelectedCommittee = Committees.FirstOrDefault();
				}
				if (selectedMember != null && SelectedCommittee != null)
				{
					SelectedMember = Members.FirstOrDefault(c => c.Id == selectedMember.Id);
				}
				if (SelectedMember == null && SelectedCommittee != null)
				{
					SelectedMember = Members.FirstOrDefault();
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(Level.Error, "ConstitutionData.GetData", ex, "Error in Data Property Changed.");
			}
		}

		public List<Committee> Committees
		{
			get { return _committees; }
			set
			{
				// List<T> compares by reference, so each new list from ToList raises a notice.
				if (Equals(_committees, value))
				{
					return;
				}
				_committees = value;
				OnPropertyChanged("Committees");
			}
		}

		public Committee SelectedCommittee
		{
			get { return _selectedCommittee; }
			set
			{
				if (Equals(_selectedCommittee, value))
				{ return; }
				_selectedCommittee = value;
				OnPropertyChanged("SelectedCommittee");
				OnPropertyChanged("Members");
				if (_selectedCommittee != null)
				{
					SelectedMember = Members.FirstOrDefault();
				}
			}
		}

		public List<CommitteePerson> Members
		{
			get
			{
				if (SelectedCommittee == null) { return null; }
				// Each read builds a new list.
				return SelectedCommittee.ConstitutionPeople.ToList();
			}
		}

		public CommitteePerson SelectedMember
		{
			get { return _member; }
			set
			{
				if (Equals(_member, value))
				{ return; }
				_member = value;
				OnPropertyChanged("SelectedMember");
			}
		}
	}
}
