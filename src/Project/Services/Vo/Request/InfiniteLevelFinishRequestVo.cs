using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// The end of an endless level: its time in seconds, a count the caller sends, and the final
	/// totals.
	/// </summary>
	[Serializable]
	public class InfiniteLevelFinishRequestVo
	{
		public int FinishTime;
		public int Count;
		public InfiniteLevelCheckpointRequestVo Checkpoint;

		public InfiniteLevelFinishRequestVo(int finishTime, int count, InfiniteLevelCheckpointRequestVo checkpoint)
		{
			FinishTime = finishTime;
			Count = count;
			Checkpoint = checkpoint;
		}
	}
}
