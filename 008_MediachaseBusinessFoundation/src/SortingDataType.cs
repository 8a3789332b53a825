/*
 * Internal sort kinds by data: Text, Number or DateTime, numbered zero to two.
 */
using System;

namespace Mediachase.BusinessFoundation
{
	internal enum SortingDataType
	{
		Text = 0,
		Number = 1,
		DateTime = 2
	}
}
