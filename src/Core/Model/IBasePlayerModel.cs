/*
 * Base player model contract: settings, a user record, and a Reset method.
 */
using Assets.Scripts.Core.Model.Vo;

namespace Assets.Scripts.Core.Model
{
	public interface IBasePlayerModel
	{
        ISettingsVo Settings { get; set; }
        UserVo User { get; set; }
        void Reset();
	}
}
