namespace Assets.Scripts.Project.Entity.Enemy
{
	/// <summary>
	/// PreDead is last, so inserting a member before it changes its value.
	/// </summary>
	public enum EnemyEvent
	{
		Dead,
		/// <summary>
		/// drops an item
		/// </summary>
		DropItem,
		
		PreDead
	}
}
