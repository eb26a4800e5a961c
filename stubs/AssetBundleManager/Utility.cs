// Stand-in for Unity's AssetBundle Manager helper (AssetBundles.Utility) as the game's copy has it:
// a bundle's path under the streaming-assets folder.
using System.IO;
using UnityEngine;

namespace AssetBundles
{
	public class Utility
	{
		public const string AssetBundlesOutputPath = "AssetBundles";

		public static string GetAssetBundlePath(string assetBundleName)
		{
			return Path.Combine(Application.streamingAssetsPath, assetBundleName);
		}
	}
}
