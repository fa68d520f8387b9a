/*
 * Offers the container's touch routing and ordering without changes.
 */
using UnityEngine;

namespace UIEditor.Node
{
	public class Panel : NodeContainer
	{
	}
}
