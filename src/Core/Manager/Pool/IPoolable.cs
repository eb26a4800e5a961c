/*
 * Two-method contract, Wake and Sleep, declared in the pool namespace.
 */
namespace Assets.Scripts.Core.Manager.Pool
{
 
public interface IPoolable
	{
		void Wake();
		void Sleep();
	}
}
