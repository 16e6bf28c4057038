/*
 * Gives the local folder for downloaded bundles, persistentDataPath/AssetsBundle. EnsureAllPath
 * creates that folder.
 */
using UnityEngine;
using System.IO;

namespace TORVILOR
{
	/// <summary>
	/// 资源包在本地（persistentDataPath）的存放路径；清单的键是相对persistentDataPath的路径，如"AssetsBundle/ui.bundle"
	/// </summary>
	public static class AssetsBundlePathSetting
	{
		public static string AssetsBundleRootPath {
			get { return Path.Combine (Application.persistentDataPath, "AssetsBundle"); }
		}

		public static void EnsureAllPath ()
		{
			// CreateDirectory does nothing when the folder already exists, so repeated calls are
			// harmless.
			Directory.CreateDirectory (AssetsBundleRootPath);
		}
	}
}
