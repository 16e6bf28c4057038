/*
 * Names the stages one file passes through while it updates, and declares the delegate that
 * reports whether the whole update succeeded.
 */
namespace TORVILOR
{
	/// <summary>
	/// 单个文件的更新进度：开始、解压、完成
	/// </summary>
	public enum BundleUpdateState
	{
		begin,
		unzip,
		end
	}

	public delegate void EventAssetsBundleUpdateFinish (bool success);
}
