namespace Assets.Scripts.Project.Entity.Enemy
{
	/// <summary>
	/// Only Explode, so its value is 0.
	/// </summary>
	public enum DestructibleEvent
	{
		/// <summary>
		/// object is explode
		/// </summary>
		Explode
	}
}
