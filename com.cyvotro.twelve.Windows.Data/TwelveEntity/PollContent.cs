/*
 * Maps a poll's content row, keyed by an autoincremented Id and linked to its poll through IdPoll,
 * with the shared content members inherited from DocumentContentBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite.CodeFirst;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
	[Table("pollcontent")]
	public class PollContent : DocumentContentBase
	{
		private int _idPollContent;
		/// <summary>
		/// SQLite assigns this key on insert, unlike Poll, whose Id the caller sets.
		/// </summary>
		[Autoincrement]
		[Column("idpollcontent")]
		[Key]
		public override int Id
		{
			get { return _idPollContent; }
			set
			{
				if (_idPollContent == value) return;
				_idPollContent = value;
				OnPropertyChanged("Id");
			}
		}

		private int _idPoll;
		[Column("idpoll")]
		public int IdPoll
		{
			get { return _idPoll; }
			set
			{
				if (_idPoll == value) return;
				_idPoll = value;
				OnPropertyChanged("IdPoll");
			}
		}
	}
}
