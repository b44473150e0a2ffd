using System;

namespace be.cyladex.communication.MessageConverters.Attributes
{
	/// <summary>
	///     This class is used to specifie the length of bytes a property needs in the message of a doip amqp message
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyByteLengthAttribute : Attribute
	{
		public int Length { get; set; }

		/// <summary>
		/// A Length of 0 on an array property means the array takes the remaining bytes.
		/// </summary>
		public PropertyByteLengthAttribute()
		{
		}

		public PropertyByteLengthAttribute(int length)
		{
			Length = length;
		}
	}

	/// <summary>
	///     This class is used to specifie the order of a property in the message of a amqp message
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		/// <summary>
		/// Sorts the raw byte layout and also indexes the text body lines from 0.
		/// </summary>
		public int Order { get; set; }

		public PropertyOrderAttribute()
		{
		}

		public PropertyOrderAttribute(int position)
		{
			Order = position;
		}
	}
}
