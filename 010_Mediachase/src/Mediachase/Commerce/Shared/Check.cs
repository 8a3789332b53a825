using System;
using System.Diagnostics;

namespace Mediachase.Commerce.Shared
{
	/// <summary>
	/// Validation
	/// </summary>
	[Obsolete("This class is no longer used. Will remain at least until August 2020.", false)]
	public static class Check
	{
		/// <summary>
		/// Ensure that argument is not null
		/// </summary>
		/// <param name="argument">Variable to check.</param>
		/// <param name="name">Parameter name</param>
		[DebuggerStepThrough]
		public static void ArgumentIsNotNull(object argument, string name)
		{
			// A null argument raises ArgumentNullException. The other checks in this class raise
			// InvalidOperationException instead.
			if (argument == null)
				throw new ArgumentNullException(name);
		}

		/// <summary>
		/// Validate that argument is true
		/// </summary>
		/// <param name="argument">The parameter to check.</param>
		/// <param name="message">Information on how to correct the error</param>
		[DebuggerStepThrough]
		public static void IsTrue(bool argument, string message)
		{
			if (!argument)
				throw new InvalidOperationException(message);
		}

		/// <summary>
		/// Validate that argument is false
		/// </summary>
		/// <param name="argument">The parameter to check.</param>
		/// <param name="message">Information on how to correct the error</param>
		[DebuggerStepThrough]
		public static void IsNotTrue(bool argument, string message)
		{
			if (argument)
				throw new InvalidOperationException(message);
		}

		/// <summary>
		/// Verifies argument is not null
		/// </summary>
		[DebuggerStepThrough]
		public static void IsNotNull(object argument, string message)
		{
			// This differs from ArgumentIsNotNull in two ways: it throws
			// InvalidOperationException, and the message describes the problem instead of naming
			// the parameter.
			if (argument == null)
				throw new InvalidOperationException(message);
		}
	}
}
