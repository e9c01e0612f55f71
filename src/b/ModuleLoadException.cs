using System;
using System.Runtime.Serialization;
using System.Security;

namespace b
{
	#region Public Exceptions

	/// <summary>
	/// Represents an exception thrown when the module fails to load.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		/// <summary>
		/// Message prefix for a failure that happened while a module-load failure was already being
		/// handled.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		#region Constructors
		/// <summary>
		/// Deserialization constructor required for [Serializable] exceptions.
		/// </summary>
		protected ModuleLoadException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ModuleLoadException class with a specified error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public ModuleLoadException(string message, Exception innerException) :
			base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <c>ModuleLoadException</c> class with a specified error message.
		/// </summary>
		/// <param name="message"></param>
		public ModuleLoadException(string message) :
			base(message)
		{
		}
		#endregion
	}

	/// <summary>
	/// A module load exception that additionally carries a nested exception.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		#region Member Variables
		/// <summary>
		/// Placeholders: {0} type, {1} message, {2} primary (inner) exception, {3} nested
		/// exception.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
		private Exception m_Exception;
		#endregion

		#region Constructors
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			// Must use the same key as GetObjectData, otherwise the nested exception is lost on a
			// round trip.
			NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
			GC.KeepAlive(this);
		}

		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		/// <param name="nestedException">The nested exception.</param>
		public ModuleLoadExceptionHandlerException(string message,
			Exception innerException, Exception nestedException) :
			base(message, innerException)
		{
			NestedException = nestedException;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the nested exception.
		/// </summary>
		public Exception NestedException
		{
			get
			{
				return m_Exception;
			}
			set
			{
				m_Exception = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the type, message, inner exception and nested exception as text.
		/// </summary>
		public override string ToString()
		{
			// A missing inner or nested exception becomes an empty section instead of failing the
			// formatting.
			string innerExceptionString;
			if (InnerException != null)
			{
				innerExceptionString = InnerException.ToString();
			}
			else
			{
				innerExceptionString = string.Empty;
			}

			string nestedExceptionString;
			if (NestedException != null)
			{
				nestedExceptionString = NestedException.ToString();
			}
			else
			{
				nestedExceptionString = string.Empty;
			}

			string ret = string.Format(
				formatString,
				GetType(),
				Message != null ? Message : string.Empty,
				innerExceptionString != null ? innerExceptionString : string.Empty,
				nestedExceptionString != null ? nestedExceptionString : string.Empty
				);
			GC.KeepAlive(this);

			return ret;
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first, so message and inner exception travel alongside the
			// nested exception.
			base.GetObjectData(info, context);
			info.AddValue("NestedException", NestedException, typeof(Exception));
			GC.KeepAlive(this);
		}
		#endregion
	}

	#endregion
}
