/*
 * Bit flags for the five pipeline stages, each a distinct power of two; All (31 = 1+2+4+8+16)
 * combines them.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Business
{
	[Flags]
	public enum EventPipeLineStage
	{
		None = 0,
		PreMainOperation = 1,
		PreMainOperationInsideTranasaction = 2,
		MainOperation = 4,
		PostMainOperationInsideTranasaction = 8,
		PostMainOperation = 16,
		All = 31
	}
}
