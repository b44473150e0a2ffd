using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using be.cyladex.communication.Messages;
using be.cyladex.communication.MessageConverters.Attributes;

namespace be.cyladex.communication.MessageConverters
{
	/// <summary>
	///     Class to convert byte messages to an object and object to byte arrays
	/// </summary>
	public class DirectAmqpMessageConverter
	{
		/// <summary>
		/// Searched in order by the byte-to-object path. An identifier must match exactly one type
		/// across all of these assemblies.
		/// </summary>
		private readonly List<Assembly> _messageAssamblies = new List<Assembly>();

		/// <summary>
		///     Message converter which takes the current assambly as message location.
		/// </summary>
		public DirectAmqpMessageConverter()
		{
			// This assembly is always searched, so message types defined here are found even when
			// extra assemblies are passed.
			_messageAssamblies.Add(typeof (DirectAmqpMessageConverter).Assembly);
		}

		/// <summary>
		///     Message converter where the assamblies which contain the messages are passed into the converter
		/// </summary>
		/// <param name="messageLocations">Additional assemblies that contain message types</param>
		public DirectAmqpMessageConverter(Assembly[] messageLocations) : this()
		{
			// The same assembly added twice would make every identifier in it match two types, and
			// decoding would then throw.
			_messageAssamblies.AddRange(messageLocations);
		}

		/// <summary>
		/// "\n" ends the header line and every body value. A value that contains "\n" itself will
		/// split into extra body entries on decode.
		/// </summary>
		private static readonly string[] _newLineSeperator = new[] {"\n"};
		/// <summary>
		/// ";" separates header values. A header value containing ";" shifts all positions after it
		/// when decoded.
		/// </summary>
		private static readonly string[] _customHeaderParamSeperator = new[] {";"};

		/// <summary>
		///     Converts a an object instace to an message which can be sent through the doip amqp bus.
		///     The message to convert needs to be marked with the attribtues to specifie custom message classes.
		/// </summary>
		public byte[] DirectAmqpMessageToMessage(object message)
		{
			string messageIdentifier;
			// Throws ArgumentException if the type has no identification attribute. The identifier
			// is always the first header field.
			ValideDirectAmqpMessage(message, out messageIdentifier);

			//extract values
			//properties and order them
			var headerParamsSelectedOnAttribute = message.GetType().GetProperties().SelectMany(prop =>
				prop.GetCustomAttributes(true).OfType<HeaderParameterPositionAttribute>()
					.Select(customAtt => new {prop, customAtt})).OrderBy(b => b.customAtt.Position)
				.Select(b => new {PropToFill = b.prop, ParamPosition = b.customAtt.Position});

			// Header layout is the identifier, then ";"-prefixed values in Position order. For
			// example "X;a;b\n".
			var headerBuilder = new StringBuilder();
			headerBuilder.Append(messageIdentifier);
			foreach (var prop in headerParamsSelectedOnAttribute)
			{
				headerBuilder.Append(_customHeaderParamSeperator[0]);
				// A null value appends nothing, so the field is empty and decodes as an empty
				// string at its own position.
				headerBuilder.Append(prop.PropToFill.GetValue(message, null));
			}
			//indicated end of header
			headerBuilder.Append(_newLineSeperator[0]);

			//properties and order them
			var bodyParamsSelectedOnAttribute = message.GetType().GetProperties().SelectMany(prop =>
				prop.GetCustomAttributes(true).OfType<PropertyOrderAttribute>()
					.Select(customAtt => new {prop, customAtt})).OrderBy(b => b.customAtt.Order)
				.Select(b => new {PropToFill = b.prop, ParamPosition = b.customAtt.Order});

			var bodyBuilder = new StringBuilder();
			foreach (var prop in bodyParamsSelectedOnAttribute)
			{
				// The body holds one value per line, in Order order. A null value gives an empty
				// line, which decodes as an empty string.
				bodyBuilder.Append(prop.PropToFill.GetValue(message, null));
				bodyBuilder.Append(_newLineSeperator[0]);
			}

			var specialMessage = message as AmqpDirectMessageBase;

			var memoryStream = new MemoryStream();
			//Write header to stream
			var headerAsByte = Encoding.Default.GetBytes(headerBuilder.ToString());
			// Encoding.Default is the machine's ANSI code page. Sender and receiver must share it,
			// or non-ASCII text changes in transit.
			memoryStream.Write(headerAsByte, 0, headerAsByte.Length);

			//the body might be null
			var bodyAsBytes = new byte[0];
			var bodyAsString = bodyBuilder.ToString();
			if (!string.IsNullOrEmpty(bodyAsString))
				bodyAsBytes = Encoding.Default.GetBytes(bodyAsString);

			// If the message has no body properties, the frame is just the header line.
			if (bodyAsBytes.Length != 0)

				memoryStream.Write(bodyAsBytes, 0, bodyAsBytes.Length);

			var fullBytes = memoryStream.ToArray();

			return fullBytes;
		}

		/// <summary>
		///     Converts a byte[] to a message of the corresponding type
		/// </summary>
		/// <param name="messageFromAmqp">The raw message received from the bus</param>
		/// <returns>The message object of the identified type</returns>
		public object MessageToDirectAmqpMessage(byte[] messageFromAmqp)
		{
			string[] headerParams;
			string[] bodyParams;
			Type messageType;

			// Throws ArgumentException if the frame is empty, has no header, or its identifier
			// matches zero or more than one type.
			ValideDirectAmqpMessage(messageFromAmqp, out headerParams, out bodyParams, out messageType);

			//create new message object
			var message = Activator.CreateInstance(messageType);

			//extract values
			//properties and order them
			var headerParamsSelectedOnAttribute = messageType.GetProperties().SelectMany(prop =>
				prop.GetCustomAttributes(true).OfType<HeaderParameterPositionAttribute>()
					.Select(customAtt => new {prop, customAtt.Position}));

			foreach (var prop in headerParamsSelectedOnAttribute)
			{
				// Positions count from the identifier at index 0, so Position 1 is the first value
				// after it. Out-of-range positions are skipped, and the property keeps its
				// default.
				if (prop.Position < 0 || prop.Position >= headerParams.Length)
					continue;
				// Values are assigned as strings, so a header property of any other type makes
				// SetValue throw.
				prop.prop.SetValue(message, headerParams[prop.Position], null);
			}

			//properties and order them
			var bodyParamsSelectedOnAttribute = messageType.GetProperties().SelectMany(prop =>
				prop.GetCustomAttributes(true).OfType<PropertyOrderAttribute>()
					.Select(customAtt => new {prop, customAtt.Order}));

			foreach (var prop in bodyParamsSelectedOnAttribute)
			{
				// Body lines are indexed from 0 after the header line, with empty lines kept.
				if (prop.Order < 0 || prop.Order >= bodyParams.Length)
					continue;
				// Like header values, body values are set as strings.
				prop.prop.SetValue(message, bodyParams[prop.Order], null);
			}


			//fill extra amqp message params
			var specialMessage = message as AmqpDirectMessageBase;
			if (specialMessage != null)
			{
				//fill extra amqp message params
				specialMessage.Headers = headerParams;
				// The raw split arrays are kept as well, including the identifier at Headers[0].
				specialMessage.RawBoy = bodyParams;
			}
			return message;
		}

		/// <summary>
		///     Checks if the messages contains the needed header identifier to find the appropriate message type
		/// </summary>
		/// <param name="messageIdentifier">The identifier of the message type</param>
		private void ValideDirectAmqpMessage(object message, out string messageIdentifier)
		{
			var attribute =
				message.GetType().GetCustomAttributes(true).OfType<DirectAmqpMessageIdentificationAttribute>()
					.FirstOrDefault();

			if (attribute == null)
			{
				throw new ArgumentException(string.Format(
					"message of type {0} does not contain an DirectAmqpMessageIdentificationAttribute to specifie the message type",
					message.GetType().FullName));
			}

			messageIdentifier = attribute.MessageTypeIdentificationTag;
		}

		/// <summary>
		///     Checks if the message is valide and handleable, if so the method splits of the header from the message
		/// </summary>
		/// <param name="messageFromAmqp">The raw message received from the bus</param>
		private void ValideDirectAmqpMessage(byte[] messageFromAmqp, out string[] headerParams, out string[] messageBody,
			out Type messageType)
		{
			var messageText = Encoding.Default.GetString(messageFromAmqp);

			// This check runs after decoding, but it is cheap either way. An empty array cannot
			// reach the split.
			if (messageFromAmqp.Length == 0)
				throw new ArgumentException("Could not extract the header params from the message. Empty message");

			var headerAndBodyAsStr = messageText.Split(_newLineSeperator, StringSplitOptions.RemoveEmptyEntries);
			if (headerAndBodyAsStr.Length == 0)
				throw new ArgumentException("Message does not contain any header params");
			var headerAsStr = headerAndBodyAsStr[0];
			if (string.IsNullOrEmpty(headerAsStr))
				throw new ArgumentException("Message does not contain any header params");

			// Everything after the first "\n" is the body. With no "\n", IndexOf returns -1 and
			// the body becomes the whole string, header included.
			messageBody = messageText.Substring(messageText.IndexOf(_newLineSeperator[0]) + _newLineSeperator[0].Length)
				.Split(_newLineSeperator, StringSplitOptions.None);
			// Empty entries are kept, so "X;;b" yields ["X","","b"] and b stays at position 2.
			headerParams = headerAsStr.Split(_customHeaderParamSeperator, StringSplitOptions.None);
			if (headerParams.Length == 0)
				throw new ArgumentException("Message does not contain any header params");

			//Extract the message type
			var messageIdentifier = headerParams.First();
			// Every type in every registered assembly is scanned on each decode.
			var foundMessageTypes = _messageAssamblies.SelectMany(assamb => assamb.GetTypes(),
				(assamb, type) => new {assamb, type}).SelectMany(b =>
					b.type.GetCustomAttributes(true).OfType<DirectAmqpMessageIdentificationAttribute>()
						.Select(customAtt => new {b, customAtt})).Where(
							b => b.customAtt.MessageTypeIdentificationTag == messageIdentifier)
				.Select(b => b.b.type).ToArray();

			if (foundMessageTypes.Length == 0)
				throw new ArgumentException(
					string.Format(
						"Could not find a message type for the defined message identifier in the header of the amqp message. MessageIdentifier={0}",
						messageIdentifier));
			// Duplicate identifiers are rejected rather than picking one of them.
			if (foundMessageTypes.Length > 1)
				throw new ArgumentException(
					string.Format(
						"Could not find a message type for the defined message identifier in the header of the amqp message. MessageIdentifier={0}",
						messageIdentifier));

			messageType = foundMessageTypes[0];
		}
	}

	/// <summary>
	///     Generic class to convert byte messages to an object and object to byte arrays
	/// </summary>
	/// <typeparam name="T">The message type</typeparam>
	public class RawByteMessageConverter<T>
	{
		/// <summary>
		/// Each entry holds the property, its Order, and its byte length. A length of 0 means the
		/// array takes the rest of the buffer. The list is sorted by Order, which fixes the wire
		/// layout.
		/// </summary>
		private readonly List<Tuple<PropertyInfo, int, int>> _propertiesOfMessage;

		/// <summary>
		///     Initializes the message converter and checks the class for RawByteProperty attributes to
		///     understand the messate structure.
		///     Useful to create direct message converters for cmi messages
		/// </summary>
		public RawByteMessageConverter()
		{
			// Only properties with PropertyOrderAttribute take part in the layout. Order decides
			// their sequence, but fields are packed back to back, so gaps in Order values do not
			// leave gaps in the bytes.
			_propertiesOfMessage = typeof (T).GetProperties().Select(
				prop =>
					new
					{
						prop,
						propLength =
							prop.GetCustomAttributes(true)
								.OfType<PropertyByteLengthAttribute>()
								.FirstOrDefault()
					}).Select(b => new
				{
					b.prop,
					b.propLength,
					positionProp =
						b.prop.GetCustomAttributes(true)
							.OfType<PropertyOrderAttribute>()
							.FirstOrDefault()
				}).Where(b => b.positionProp != null)
				.OrderBy(b => b.positionProp.Order)
				.Select(b => new Tuple<PropertyInfo, int, int>(b.prop, b.positionProp.Order,
					GetByteLengthForProperty(b.prop, b.propLength)))
				.ToList();
		}

		/// <summary>
		/// Fields are read sequentially from offset 0. A field that fails to parse, for example
		/// because the buffer is too short, is swallowed and left at its default, while the offset
		/// may already have advanced.
		/// </summary>
		public T MessageAsBytesToMessageObject(byte[] messageFromAmqp)
		{
			var instance = Activator.CreateInstance<T>();

			var i = 0;
			foreach (var propertyTupel in _propertiesOfMessage)
			{
				try
				{
					var messageLength = propertyTupel.Item3;

					//if the message is an array, take the rest of the message length (used to extract the payload
					//of a message)
					if (propertyTupel.Item3 == 0 && propertyTupel.Item1.PropertyType.IsArray)
						messageLength = messageFromAmqp.Length - i;

					var bufferOfMessagePart = new byte[messageLength];
					Array.Copy(messageFromAmqp, i, bufferOfMessagePart, 0, messageLength);
					i += messageLength;

					propertyTupel.Item1.SetValue(instance,
						GetObjectFromBytes(bufferOfMessagePart, propertyTupel.Item1.PropertyType), null);
				}
				catch (Exception)
				{
				}
			}

			// RawMessage instances also keep the untouched input buffer.
			var castedIt = instance as RawMessage;
			if (castedIt != null)
				castedIt.OriginalMessage = messageFromAmqp;

			return instance;
		}

		/// <summary>
		/// Fields are written in the same order as they are read. The output length comes from the
		/// actual values, not from the declared byte lengths.
		/// </summary>
		public byte[] MessageObjectToMessageAsBytes(T message)
		{
			using (var mem = new MemoryStream())
			{
				foreach (var propertyTupel in _propertiesOfMessage)
				{
					var propVal = GetBytesFromProperty(propertyTupel.Item1, message);
					mem.Write(propVal, 0, propVal.Length);
				}
				return mem.ToArray();
			}
		}

		private byte[] GetBytesFromProperty(PropertyInfo propertyType, T message)
		{
			if (propertyType.PropertyType == typeof (short))
				return BitConverter.GetBytes((short) propertyType.GetValue(message, null)).Reverse().ToArray();
			if (propertyType.PropertyType == typeof (int))
				return BitConverter.GetBytes((int) propertyType.GetValue(message, null)).Reverse().ToArray();
			if (propertyType.PropertyType == typeof (byte))
				return new[] {((byte) propertyType.GetValue(message, null))};

			if (propertyType.PropertyType == typeof (char))
				return BitConverter.GetBytes((char) propertyType.GetValue(message, null)).ToArray();
			if (propertyType.PropertyType == typeof (string))
				return Encoding.ASCII.GetBytes((string) propertyType.GetValue(message, null));

			if (propertyType.PropertyType == typeof (byte[]))
				return (byte[]) propertyType.GetValue(message, null);

			throw new NotImplementedException();
		}

		private object GetObjectFromBytes(byte[] bytes, Type propertyType)
		{
			if (propertyType == typeof (short))
			{
				return BitConverter.ToInt16(bytes.Reverse().ToArray(), 0);
			}
			if (propertyType == typeof (int))
			{
				// A 4-byte field is decoded as a big-endian int.
				if (bytes.Length == Marshal.SizeOf(typeof (int)))
					return BitConverter.ToInt32(bytes.Reverse().ToArray(), 0);

				// A shorter field is reversed into the low bytes and padded with zeros. For
				// example, {0x01, 0x02} becomes 0x0102 = 258.
				var paddedBytes = new byte[Marshal.SizeOf(typeof (int))];
				var reversedBytes = bytes.Reverse().ToArray();
				Array.Copy(reversedBytes, paddedBytes, reversedBytes.Length);

				return BitConverter.ToInt32(paddedBytes, 0);
			}
			if (propertyType == typeof (byte))
				return bytes[0];
			if (propertyType == typeof (byte[]))
				return bytes;
			if (propertyType == typeof (char))
				return BitConverter.ToChar(bytes, 0);
			if (propertyType == typeof (string))
				return Encoding.ASCII.GetString(bytes);

			throw new NotImplementedException();
		}

		private int GetByteLengthForProperty(PropertyInfo propertyInfo, PropertyByteLengthAttribute lengthAttribute)
		{
			//length is defined in attribute
			if (lengthAttribute != null)
				return lengthAttribute.Length;

			//The value is undefined, instead take the rest of the buffer
			if (propertyInfo.PropertyType.IsArray)
				return 0;

			//Length is defined by size of type
			return propertyInfo.PropertyType == typeof (char) ? sizeof (char) : Marshal.SizeOf(propertyInfo.PropertyType);
		}
	}
}
