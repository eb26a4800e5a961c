using System;
using System.Collections.Generic;

namespace Assets.Scripts.Service.Ad.Vo
{
    /// <summary>
    /// The ad sources sent with init.
    /// </summary>
    [Serializable]
    public class AdServiceData
    {
        public List<AdServiceVo> List;
    }
}
