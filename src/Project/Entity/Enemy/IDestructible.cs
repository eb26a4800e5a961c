/*
 * Destructible object contract: a dispatcher, an Id, an IsDestroyed flag, and an Activate method.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Entity.Enemy
{
	
public interface IDestructible
	{
		IEventDispatcher dispatcher { get; }
		string Id { get; }
		bool IsDestroyed { get; }
		void Activate();
	}
}
