/*
 * Tree-node contract: each item exposes its parent and a list of children.
 */
using System.Collections.Generic;

namespace LawOfficeUserInterface
{
	public interface IHierarchical<T>
	{
		T Parent { get; }
		List<T> Children { get; }
	}

}
