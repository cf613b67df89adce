/*
 * Serializable operator set of arithmetic, logical and percent operators, numbered from zero in
 * order.
 */
using System;
using System.Linq.Expressions;

namespace LawOfficeUserInterface.Common
{
	[Serializable]
	public enum ELogicOperators
	{
		Multiplication,
		Division,
		Modulus,

		Addition,
		Subtraction,

		Logical_AND,
		Logical_XOR,
		Logical_OR,

		Percent,
	}
}
