/*
 * Contract for objects that take a touch and report their layer.
 */
namespace Core
{
	internal interface IProcessible
	{
		Layer Layer { get; }

		bool Process(UnityEngine.Vector2 touchPoint, UnityEngine.TouchPhase touchPhase, int fingerId);
	}
}
