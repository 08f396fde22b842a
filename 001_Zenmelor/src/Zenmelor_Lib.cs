using System;
using System.Collections.Generic;
using System.Text;
using Zenmelor.Utils;

namespace Zenmelor
{
	/// <summary>
	/// Library containing general functions.
	/// </summary>
	public class Zenmelor_Lib
	{
		public Zenmelor_Lib()
		{

		}
	}

	#region structures

	/// <summary>
	/// Structure for returning results messages
	/// </summary>
	public struct Message
	{
		/// <summary>
		/// A default Message has DateTime.MinValue, a null text and default enum values.
		/// </summary>
		DateTime dateTime;
		Status status;
		Error error;
		byte[] text;

		/// <summary>
		/// Get the creation date and time of the message.
		/// </summary>
		public DateTime Creation_DateTime
		{
			get { return (dateTime); }
		}

		/// <summary>
		/// Get the status of the message.
		/// </summary>
		public Status Status
		{
			get { return (status); }
		}

		/// <summary>
		/// Get the error of the message.
		/// </summary>
		public Error Error
		{
			get { return (error); }
		}

		/// <summary>
		/// Received data in bytes.
		/// </summary>
		public byte[] Text_Byte
		{
			get { return (text); }
		}

		/// <summary>
		/// Received data in string decoded in the used encoding of the platform.
		/// </summary>
		public string Text
		{
			// Decoding failures return an empty string, including the null text of a default
			// Message.
			get { try { return (EncodingUtils.GetEncoding().GetString(text)); } catch { return (""); } }
		}

		/// <summary>
		/// Construct a message with status and no text.
		/// </summary>
		/// <param name="status">Status of message.</param>
		public Message(Status status) : this(status, "", Error.None)
		{
		}

		/// <summary>
		/// Construct a message with status and a string.
		/// </summary>
		/// <param name="status">Status of message.</param>
		/// <param name="text">String of message.</param>
		public Message(Status status, string text) : this(status, text, Error.None)
		{
		}

		/// <summary>
		/// Construct a message with status, error and bytes of message.
		/// </summary>
		/// <param name="status">Status of message.</param>
		/// <param name="text">Bytes of message.</param>
		/// <param name="error">Error of message.</param>
		public Message(Status status ,byte[] text, Error error)
		{
			// This is local time, taken at construction and never updated.
			dateTime = DateTime.Now;
			this.error = error;
			this.status = status;
			// The array is stored by reference, so later changes by the caller show through
			// Text_Byte and Text.
			this.text = text;
		}

		/// <summary>
		/// Construct a message with status, error and a string decoded in the encoding of the platform.
		/// </summary>
		/// <param name="status">Status of message.</param>
		/// <param name="text">String of message.</param>
		/// <param name="error">Error of message.</param>
		public Message(Status status, string text, Error error)
		{
			dateTime = DateTime.Now;
			this.error = error;
			this.status = status;
			// Encoding.GetBytes throws ArgumentNullException for a null string.
			this.text = EncodingUtils.GetEncoding().GetBytes(text);
		}

		/// <summary>
		/// Construct a message with status, error, date and a string.
		/// </summary>
		/// <param name="status">Status of message.</param>
		/// <param name="text">String of message.</param>
		/// <param name="error">Error of message.</param>
		/// <param name="created">Date and time of message.</param>
		public Message(Status status, string text, Error error, DateTime created)
		{
			// The supplied timestamp is used instead of DateTime.Now.
			dateTime = created;
			this.error = error;
			this.status = status;
			this.text = EncodingUtils.GetEncoding().GetBytes(text);
		}
	}

	/// <summary>
	/// Structure for returning a result list
	/// </summary>
	public struct ReplyList
	{
		List<string> list;
		Message msg;

		/// <summary>
		/// Gets the list.
		/// </summary>
		public List<string> List
		{
			get { return (list); }
		}

		/// <summary>
		/// Returns the message.
		/// </summary>
		public Message Message
		{
			get { return (msg); }
		}

		/// <summary>
		/// Constructs a structure with a list and a message.
		/// </summary>
		/// <param name="list">List for return.</param>
		/// <param name="msg">Message for return.</param>
		public ReplyList(List<string> list, Message msg)
		{
			// The list is shared rather than copied, and a default ReplyList returns a null List.
			this.list = list;
			this.msg = msg;
		}
	}
	#endregion
}
