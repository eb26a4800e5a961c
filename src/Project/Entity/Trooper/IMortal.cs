namespace Assets.Scripts.Project.Entity.Trooper
{
	public interface IMortal
	{
		/// <summary>
		/// bullet mi yoksa noise mi
		/// </summary>
		void Dead(bool isBullet = false);
		/// <summary>
		/// Damaged takes no amount, so damage size is not passed through this interface.
		/// </summary>
		void Damaged();
	}
}
