using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// The texts of one language, loaded from Resources/Localization/&lt;code&gt;.
    /// </summary>
    public class LanguageTexts : ScriptableObject
    {
        public Dictionary<string, string> Texts;
    }
}
