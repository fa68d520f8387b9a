/*
 * Contract for objects polled with an elapsed time value dt.
 */
namespace Core
{
	internal interface IUpdatable
	{
		void Poll(float dt);
	}
}
