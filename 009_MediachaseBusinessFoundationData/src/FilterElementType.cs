/*
 * A serializable enum of filter operators: comparisons, null tests, In/NotIn sets, Like and
 * string-match tests, ranges, Exists tests, Or/And blocks and Custom.
 */
using System;

namespace Mediachase.BusinessFoundation.Data
{
	[Serializable]
	public enum FilterElementType
	{
		Abstract,
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual,
		IsNull,
		IsNotNull,
		In,
		NotIn,
		Like,
		NotLike,
		Between,
		Exists,
		NotExists,
		OrBlock,
		AndBlock,
		Custom,
		Contains,
		NotContains,
		StartsWith,
		NotStartsWith,
		EndsWith,
		NotEndsWith,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		IsBetween
	}
}
