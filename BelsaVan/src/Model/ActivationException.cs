/*
 * Defines an application exception with constructors taking nothing, a message, a message with an
 * inner exception, or serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace BelsaVan.Model
{
	public class ActivationException: ApplicationException
	{
		public ActivationException()
		{
		}

		public ActivationException(string message) : base(message)
		{
		}

		public ActivationException(string message, Exception inner)
			: base (message, inner)
		{
		}

		protected ActivationException(SerializationInfo info,StreamingContext context)
		{		
		}
	}
}
