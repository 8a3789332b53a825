using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// While an instance is alive on the current thread, <see cref="DataCache"/> reads miss; scopes
	/// may nest.
	/// </summary>
	public sealed class DisableDataCacheScope : IDisposable
	{
		[ThreadStatic]
		private static int _depth;
		private bool _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisableDataCacheScope"/> class and opens the scope.
		/// </summary>
		public DisableDataCacheScope()
		{
			_depth++;
		}

		/// <summary>
		/// Gets a value indicating whether a scope is open on the current thread.
		/// </summary>
		public static bool IsActive
		{
			get { return _depth > 0; }
		}

		/// <summary>
		/// Closes the scope.
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				_disposed = true;
				_depth--;
			}
		}
	}
}
