using System;

namespace be.cyladex.irtable.Exceptions
{
	/// <summary>
	/// Summary description for comException.
	/// </summary>
	[Serializable]
	public class ComException : Exception
	{
		/// <summary>
		/// Exception inherits from Exception.
		/// </summary>
		public ComException () 
		{}
	}

	/// <summary>
	/// Thrown on a communication timeout. Handlers that catch ComException also catch it.
	/// </summary>
	public class ComTimeOutException : ComException
	{
		/// <summary>
		/// Exception inherits from ComException.
		/// </summary>
		public ComTimeOutException () 
		{}
	}

    /// <summary>
    /// This exception is thrown when the data in the clipboard is not valid for pasting to
    /// the IRT code editor
    /// </summary>
    public class InvalidClipBoardDataException : Exception
    {
        public InvalidClipBoardDataException(string message) : base(message) { }
    }

    /// <summary>
	/// Summary description for InvalidCodePartTypeException.
	/// </summary>
	public class InvalidCodePartTypeException : Exception
	{
		/// <summary>
		/// Exception inherits from Exception.
		/// </summary>
		public InvalidCodePartTypeException () 
		{}
	}

	/// <summary>
	/// Summary description for NoAVInterfaceException.
	/// </summary>
	public class NoAVInterfaceException : ComException
	{
		/// <summary>
		/// Exception inherits from ComException.
		/// </summary>
		public NoAVInterfaceException () 
		{}
	}

	/// <summary>
	/// Summary description for NoSuchCodePartException.
	/// </summary>
	public class NoSuchCodePartException : Exception
	{
		/// <summary>
		/// Exception inherits from Exception.
		/// </summary>
		public NoSuchCodePartException () 
		{}
	}

	/// <summary>
	/// Summary description for CodeTooLongException.
	/// </summary>
	public class CodeTooLongException : Exception
	{
		/// <summary>
		/// Exception inherits from Exception.
		/// </summary>
		public CodeTooLongException () 
		{}
	}

	/// <summary>
	/// Summary description for RcvCodeException.
	/// </summary>
	public class RcvCodeException : Exception 
	{
		/// <summary>
		/// Exception inherits from Exception.
		/// </summary>
		public RcvCodeException (string Message) : base (Message) {}
	}
}
