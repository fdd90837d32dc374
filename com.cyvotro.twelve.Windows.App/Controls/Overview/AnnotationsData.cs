/*
 * Loads the meetings, information documents and polls that carry annotations from
 * TwelveDataLayer.Instance and exposes presence flags and counts derived from them for binding.
 * The constructor loads all three lists through GetData, and DataPropertyChanged reloads only the
 * list whose source property changed. Each list setter raises change notifications for every
 * derived property that reads that list, so bindings on HasAnyItems or the combined count also
 * refresh. A load that throws is logged, and the previous list stays in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Utility;
using TwelveEntity = com.cyvotro.twelve.Windows.Data.TwelveEntity;
namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{

	public class AnnotationsData : Pages.PageBaseData
	{

		private List<TwelveEntity.Meeting> _meetings;

		private List<TwelveEntity.InformationDocument> _informationDocuments;

		private List<TwelveEntity.Poll> _polls;


		public AnnotationsData()
		{
			GetData();
		}

		public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Several source property names map to the same reload. Names not listed here cause no
			// reload but still reach the base handler below.
			if (e.PropertyName == "MeetingsWithAnnotations" || e.PropertyName == "FilteredDocuments" || e.PropertyName == "FilteredMyFiles")
			{
				GetMeetings();
			}
			else if (e.PropertyName == "InformationDocumentsWithAnnotations" || e.PropertyName == "InformationDocumentTypes")
			{
				GetInformationDocuments();
			}
			else if (e.PropertyName == "PollsWithAnnotations" || e.PropertyName == "FilteredPolls")
			{
				GetPolls();
			}
			// Runs for every property name, after any reload, so the base class sees the lists
			// already updated.
			base.DataPropertyChanged(sender, e);
		}

		public override void GetData()
		{
			GetMeetings();
			GetInformationDocuments();
			GetPolls();
		}

		private void GetMeetings()
		{
			try
			{
				// ToList builds a new list on every call, so the setter's equality check never
				// matches and notifications always fire after a reload.
				Meetings = Enumerable.ToList(TwelveDataLayer.Instance.MeetingsWithAnnotations);
			}
			catch (Exception e)
			{
				// On failure Meetings is not assigned and keeps its earlier value, which is null
				// if no load has succeeded.
				Logger.Instance.Log(Level.Error, "AnnotationsData.GetMeetings", e, "Error in Data Property Changed.");
			}
		}

		private void GetInformationDocuments()
		{
			try
			{
				InformationDocuments = Enumerable.ToList(TwelveDataLayer.Instance.InformationDocumentsWithAnnotations);
			}
			catch (Exception e)
			{
				Logger.Instance.Log(Level.Error, "AnnotationsData.GetInformationDocuments", e, "Error in Data Property Changed.");
			}
		}

		private void GetPolls()
		{
			try
			{
				// When ShowVoting is off, Polls is not assigned at all. It keeps its previous
				// value, so polls loaded earlier stay visible to the derived flags.
				if (Data.Helper.SystemParameters.Instance.ShowVoting)
				{
					Polls = Enumerable.ToList(TwelveDataLayer.Instance.PollsWithAnnotations);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.Log(Level.Error, "AnnotationsData.GetPolls", e, "Error in Data Property Changed.");
			}
		}

		public List<TwelveEntity.Meeting> Meetings
		{
			get
			{
				return _meetings;
			}
			set
			{
				// List<T> does not override Equals, so this only skips the same instance or two
				// nulls.
				if (Equals(_meetings, value))
				{
					return;
				}

				_meetings = value;
				OnPropertyChanged("HasMeetings");
				OnPropertyChanged("HasAnyItems");
				OnPropertyChanged("MeetingsCount");
				OnPropertyChanged("Meetings");
			}
		}

		public bool HasMeetings
		{
			get
			{
				var data = Meetings;
				if (data == null)
				{
					return false;
				}
				return Enumerable.Any(data);
			}
		}

		public int MeetingsCount
		{
			get
			{
				var data = Meetings;
				if (data == null)
				{
					return 0;
				}
				// Counts annotated documents across all meetings, not meetings. For example,
				// meetings with 2+1 and 0+3 bookmarked documents give 6.
				return Enumerable.Sum(data, m => Enumerable.Count(m.DocumentsWithAnnotationBookmark) + Enumerable.Count(m.MyFilesWithAnnotationBookmark));
			}
		}

		public List<TwelveEntity.InformationDocument> InformationDocuments
		{
			get
			{
				return _informationDocuments;
			}
			set
			{
				if (Equals(_informationDocuments, value))
				{
					return;
				}

				_informationDocuments = value;
				OnPropertyChanged("HasInformationDocuments");
				OnPropertyChanged("HasAnyItems");
				// These combined flags and the combined count read both lists, so both the
				// InformationDocuments and Polls setters must raise them.
				OnPropertyChanged("HasInformationDocumentsNoPolls");
				OnPropertyChanged("HasPollsNoInformationDocuments");
				OnPropertyChanged("HasInformationDocumentsAndPolls");
				OnPropertyChanged("HasInformationDocumentsOrPolls");
				OnPropertyChanged("InformationDocumentsCount");
				OnPropertyChanged("InformationDocumentsAndPollsCount");
				OnPropertyChanged("InformationDocuments");
			}
		}

		public bool HasInformationDocuments
		{
			get
			{
				var data = InformationDocuments;
				if (data == null)
				{
					return false;
				}
				return Enumerable.Any(data);
			}
		}

		public int InformationDocumentsCount
		{
			get
			{
				if (InformationDocuments != null)
				{
					// Counts list entries directly, unlike MeetingsCount, which sums documents
					// inside each meeting.
					return InformationDocuments.Count;
				}
				return 0;
			}
		}

		public List<TwelveEntity.Poll> Polls
		{
			get
			{
				return _polls;
			}
			set
			{
				if (Equals(_polls, value))
				{
					return;
				}

				_polls = value;
				OnPropertyChanged("HasPolls");
				OnPropertyChanged("HasAnyItems");
				OnPropertyChanged("HasInformationDocumentsNoPolls");
				OnPropertyChanged("HasPollsNoInformationDocuments");
				OnPropertyChanged("HasInformationDocumentsAndPolls");
				OnPropertyChanged("HasInformationDocumentsOrPolls");
				OnPropertyChanged("PollsCount");
				OnPropertyChanged("InformationDocumentsAndPollsCount");
				OnPropertyChanged("Polls");
			}
		}

		public bool HasPolls
		{
			get
			{
				var data = Polls;
				if (data == null)
				{
					return false;
				}
				return Enumerable.Any(data);
			}
		}

		public int PollsCount
		{
			get
			{
				if (Polls != null)
				{
					return Polls.Count;
				}
				return 0;
			}
		}

		public bool HasAnyItems
		{
			get
			{
				// False only when all three lists are null or empty.
				return HasMeetings || HasInformationDocuments || HasPolls;
			}
		}

		public bool HasInformationDocumentsNoPolls
		{
			get
			{
				return HasInformationDocuments && !HasPolls;
			}
		}

		public bool HasPollsNoInformationDocuments
		{
			get
			{
				return !HasInformationDocuments && HasPolls;
			}
		}

		public bool HasInformationDocumentsAndPolls
		{
			get
			{
				return HasInformationDocuments && HasPolls;
			}
		}

		public bool HasInformationDocumentsOrPolls
		{
			get
			{
				return HasInformationDocuments || HasPolls;
			}
		}

		public int InformationDocumentsAndPollsCount
		{
			get
			{
				// A null list contributes 0, so two null lists give 0.
				return InformationDocumentsCount + PollsCount;
			}
		}

	}

}
