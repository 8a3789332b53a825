/*
 * Serializable holder of a CollapsedItemsMode and an ArrayList of exceptions; the list starts
 * empty, but its setter accepts any list, including null.
 */
using System;
using System.Collections;

namespace Mediachase.BusinessFoundation.Core
{
	[Serializable]
	public class CollapsedItemsInfo
	{
		private CollapsedItemsMode _mode;
		private ArrayList _exceptions = new ArrayList();

		public CollapsedItemsInfo()
		{
		}

		public CollapsedItemsMode Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
			}
		}

		public ArrayList Exceptions
		{
			get
			{
				return _exceptions;
			}
			set
			{
				_exceptions = value;
			}
		}
	}
}
