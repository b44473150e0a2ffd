/*
 * Reports a missing user, or a missing user or group, by adding that detail on its own line after
 * the base message.
 */
using System;
namespace be.cyladex.nbtfile.exceptions
{
	public class UserDoesNotExistsException : Exception
	{
		private string mText;

		public UserDoesNotExistsException(string user)
		{
			this.mText = "The user: " + user + " does not exist";
		}

		public UserDoesNotExistsException(string user, string group)
		{
			this.mText = "The user: " + user + " or the group " + group + " does not exist";
		}

		public override string Message
		{
			get
			{
				// No message is passed to the base constructor, so base.Message is the runtime's
				// default text.
				return base.Message + Environment.NewLine + this.mText;
			}
		}
	}
}
