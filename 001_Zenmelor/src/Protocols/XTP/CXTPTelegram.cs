using System;

namespace Zenmelor.Protocols.XTP
{
	/// <summary>
	/// This class represents a XTP telegram.
	/// </summary>
	class CXTPTelegram
	{
		#region Members

		/// <summary>
		/// The content of the XTP telegram.
		/// </summary>
		String s_content;
		/// <summary>
		/// Ack boolean value of the XTP telegram.
		/// </summary>
		bool b_ack;
		/// <summary>
		/// Sent boolean value of the XTP telegram.
		/// </summary>
		bool b_sent;
		/// <summary>
		/// Number of repeats of the XTP telegram.
		/// </summary>
		int i_nrOfRepeats;
		/// <summary>
		/// PID of the XTP telegram.
		/// </summary>
		readonly int i_pid;
		#endregion

		#region Getter and Setter

		/// <summary>
		/// Gets or sets the XTP telegram content.
		/// </summary>
		public String Content
		{
			get { return (s_content); }
			set { s_content = value; }
		}

		/// <summary>
		/// Gets or sets the ack boolean value of the XTP telegram.
		/// </summary>
		public bool Ack
		{
			get { return (b_ack); }
			set { b_ack = value; }
		}

		/// <summary>
		/// Gets or sets the sent boolean value of the XTP telegram.
		/// </summary>
		public bool Sent
		{
			get { return (b_sent); }
			set { b_sent = value; }
		}

		/// <summary>
		/// Gets or sets the repeats of the XTP telegram.
		/// </summary>
		public int Repeats
		{
			get { return (i_nrOfRepeats); }
			set { i_nrOfRepeats = value; }
		}

		/// <summary>
		/// Gets the PID of the XTP telegram.
		/// </summary>
		public int PID
		{
			get { return (i_pid); }
		}
		#endregion

		#region Ctor
		/// <summary>
		/// Constructs a instance of the XTPTelegram.
		/// </summary>
		/// <param name="_content"></param>
		/// <param name="_pid"></param>
		public CXTPTelegram(String _content, int _pid)
		{
			// The content reference is stored as given, and null is accepted.
			s_content = _content;
			// A new telegram starts unsent and unacknowledged with zero repeats. Only the
			// properties change these flags afterwards.
			b_ack = false;
			b_sent = false;
			i_nrOfRepeats = 0;
			// The PID is readonly and is fixed only here, so it identifies the telegram for its
			// whole life.
			i_pid = _pid;
		}
		#endregion
	}
}
