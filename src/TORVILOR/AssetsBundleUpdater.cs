/*
 * Keeps the bundle files under Application.persistentDataPath matching a manifest read either from
 * StreamingAssets or from a web address. A public start method stores the caller's callbacks, sets
 * mIsUpdating and picks the first state of a LiteSM machine that Update drives every frame. The
 * manifest state diffs entries against the files on disk by MD5. The bundle states then walk the
 * changed entries one at a time, copying or downloading each file and LZMA-decompressing it in
 * place, and the "Over" states advance the shared index. mFileArray, mFileIndex and mIsUpdating
 * are shared by the handlers and coroutines, and Awake must have built the machine before any
 * start method runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TORVILOR
{
	/// <summary>
	/// 0：开始下载
	/// 1：解压
	/// 2：解压完成
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="currentProcess">Current process.</param>
	public delegate void EventAssetsBundleDownload (int index, ref AssetsBundleUpdater.DownloadFile[] downloadArray, BundleUpdateState currentProcess, string error);
	/// <summary>
	/// Receives the diff array by ref before any transfer starts, so a handler can replace or
	/// reorder it; the loop then walks whatever array mFileArray holds afterwards.
	/// </summary>
	public delegate void EventAssetsBundlePredownload (ref AssetsBundleUpdater.DownloadFile[] downloadArray);
	public delegate void EventAssetsBundleDownloadProgress (int index, ref AssetsBundleUpdater.DownloadFile[] downloadArray, float progress);

	/// <summary>
	/// 启动更新函数<see cref="UpdateBundleFromStreamingAssets"/>前请先进行<see cref="AssetsBundlePathSetting.EnsureAllPath"/>调用
	/// </summary>
	public class AssetsBundleUpdater : MonoBehaviour
	{
		/// <summary>
		/// States are registered and selected by their ToString names; None has no handler in
		/// InitFSM and is where the machine is parked after finishing or failing.
		/// </summary>
		public enum UpdaterState
		{
			None,
			DownloadStreamingAssetsManifest,
			DownloadStreamingAssetsBundle,
			DownloadStreamingAssetsBundleOver,
			DownloadWebServiceManifest,
			DownloadWebServiceBundle,
			DownloadWebServiceBundleOver
		}

		/// <summary>
		/// key is the manifest-relative path, used both as the StreamingAssets source and as the
		/// suffix of the download URL; filePath is the absolute destination under the persistent
		/// path; size is copied from the manifest.
		/// </summary>
		public class DownloadFile
		{
			public string key;
			public string filePath;
			public long size;

			public DownloadFile(string _key, string _filePath, long _size)
			{
				key = _key;
				size = _size;
				filePath = _filePath;
			}
		}

		protected LiteSM mFsm = null;
		protected bool mIsUpdating = false;
		/// <summary>
		/// Position in mFileArray; reset to 0 after the predownload callback and advanced only by
		/// the "Over" enter handlers.
		/// </summary>
		protected int mFileIndex = 0;
		protected DownloadFile[] mFileArray = null;
		protected string mWebServiceAddress = "";
		/// <summary>
		/// Reused across runs; each run re-serializes it from the freshly read manifest text.
		/// </summary>
		protected AssetsBundleManifest mSourceManifest = new AssetsBundleManifest();

		protected EventAssetsBundleDownload onAssetsDownload = null;
		protected EventAssetsBundleDownloadProgress onAssetsDownloadProgress = null;
		protected EventAssetsBundleUpdateFinish onAssetsUpdateFinish = null;
		protected EventAssetsBundlePredownload onAssetsPredownload = null;

		/// <summary>
		/// Current web bundle request, kept as a field so the per-frame progress handler can read
		/// it; disposed before the next request replaces it.
		/// </summary>
		WWW www = null;

		/// <summary>
		/// Only DownloadWebServiceBundle also gets a per-frame handler, which reports download
		/// progress.
		/// </summary>
		protected void InitFSM ()
		{
			mFsm = new LiteSM ();
			mFsm.Add (UpdaterState.DownloadStreamingAssetsManifest.ToString (), OnDownloadStreamingAssetsManifestEnter);
			mFsm.Add (UpdaterState.DownloadStreamingAssetsBundle.ToString(), OnDownloadStreamingAssetsBundleEnter);
			mFsm.Add (UpdaterState.DownloadStreamingAssetsBundleOver.ToString(), OnDownloadStreamingAssetsBundleOverEnter);
			mFsm.Add (UpdaterState.DownloadWebServiceManifest.ToString(), OnDownloadWebServiceManifestEnter);
			mFsm.Add (UpdaterState.DownloadWebServiceBundle.ToString(), OnDownloadWebServiceBundleEnter, OnDownloadWebServiceBundleUpdate);
			mFsm.Add (UpdaterState.DownloadWebServiceBundleOver.ToString(), OnDownloadWebServiceBundleOverEnter);
		}

		/// <summary>
		/// Paths containing "://" cannot be opened with File, so they are read through WWW, polled
		/// until done; if 5 seconds of real time pass first, null is returned.
		/// </summary>
		protected byte[] ReadAllBytesFromStreamingAssets (string relativePath)
		{
			byte[] result = null;
			string path = Path.Combine (Application.streamingAssetsPath, relativePath);
			if (path.Contains ("://")) {
				WWW www = new WWW (path);
				float starTime = Time.realtimeSinceStartup;
				while (!www.isDone) 
				{
					if (Time.realtimeSinceStartup - starTime > 5f)
					{
						return null;
					}
				}
				result = www.bytes;
			} else {
				result = File.ReadAllBytes(path);
			}
			return result;
		}

		/// <summary>
		/// The same relative path names both source and destination; returns false only when the
		/// read gave null, and File.Create replaces an existing destination.
		/// </summary>
		protected bool CopyStreamingAssetsToPersistent (string srcInStreamingAssets, string destInPersistent)
		{
			byte[] content = ReadAllBytesFromStreamingAssets (srcInStreamingAssets);
			if (content != null) {
				string destPath = Path.Combine (Application.persistentDataPath, destInPersistent);
				FileStream fs = File.Create (destPath);
				fs.Write (content, 0, content.Length);
				fs.Flush ();
				fs.Close ();
				return true;
			} else {
				return false;
			}
		}


		/// <summary>
		/// Example: entries "a" with a matching hash and "b" missing on disk give an array holding
		/// only "b". An empty diff yields null, not an empty array, and callers test for null to
		/// finish at once.
		/// </summary>
		protected DownloadFile[] CompareDiff (AssetsBundleManifest manifest)
		{
			List<DownloadFile> fileList = new List<DownloadFile> (8);
			foreach (var item in manifest.ResHashValues) {
				string fp = Path.Combine (Application.persistentDataPath, item.Key);
				if (!IsInsidePersistentPath (fp)) {
					continue;
				}
				if (File.Exists (fp)) {
					if (item.Value.hash != CryptUtils.Md5FromFile (fp)) {
						fileList.Add (new DownloadFile (item.Key, fp, item.Value.size));
					}
				} else {
					fileList.Add (new DownloadFile (item.Key, fp, item.Value.size));
				}
			}
			return fileList.Count > 0 ? fileList.ToArray () : null;
		}

		/// <summary>
		/// Example: root "/data/app" becomes "/data/app/"; "/data/app/../x" resolves to "/data/x"
		/// and fails, and the added separator keeps "/data/app2/x" from matching.
		/// </summary>
		private static bool IsInsidePersistentPath (string path)
		{
			string root = Path.GetFullPath (Application.persistentDataPath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath (path).StartsWith (root, System.StringComparison.Ordinal);
		}

		/// <summary>
		/// Decompresses into a sibling "_temp_uncompress" file, then deletes the original and
		/// renames the result into its place; files not detected as LZMA stay as they are.
		/// </summary>
		protected void DecompressFile (string filePath)
		{
			if (CryptUtils.IsLZMACompressFile(filePath)) {
				CryptUtils.DecompressFileLZMA (filePath, filePath + "_temp_uncompress");
				File.Delete (filePath);
				File.Move (filePath + "_temp_uncompress", filePath);
			}
		}

		/// <summary>
		/// onFinished runs after the swap completes, or straight away when the file is not LZMA, so
		/// callers can advance the machine from it in both cases.
		/// </summary>
		protected void DecompressFileAsyn (string filePath, ED_Void onFinished)
		{
			if (CryptUtils.IsLZMACompressFile(filePath)) {
				CryptUtils.DecompressFileLZMAAsyn (filePath, filePath + "_temp_uncompress", "", delegate(string key) {

					File.Delete (filePath);
					File.Move (filePath + "_temp_uncompress", filePath);

					if (onFinished != null) onFinished ();
				});
			} else {
				if (onFinished != null) onFinished ();
			}
		}

		public void UpdateBundleFromStreamingAssets (EventAssetsBundleDownload downloadCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish finishCallback)
		{
			// Ignored while a run is in progress; the progress callback set by an earlier web run
			// is left as it was.
			if (!mIsUpdating) {
				AssetsBundlePathSetting.EnsureAllPath ();
				mIsUpdating = true;
				onAssetsUpdateFinish = finishCallback;
				onAssetsPredownload = predownloadCallback;
				onAssetsDownload = downloadCallback;

				mFsm.NextState = UpdaterState.DownloadStreamingAssetsManifest.ToString ();
			}
		}

		public void UpdateBundleFromWebService (string webServiceAddress, EventAssetsBundleDownload downloadCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish finishCallback, EventAssetsBundleDownloadProgress downloadProgressCallback)
		{
			if (!mIsUpdating) {
				AssetsBundlePathSetting.EnsureAllPath ();
				mIsUpdating = true;

				onAssetsUpdateFinish = finishCallback;
				onAssetsPredownload = predownloadCallback;
				onAssetsDownload = downloadCallback;
				onAssetsDownloadProgress = downloadProgressCallback;
				mWebServiceAddress = webServiceAddress;
				//最后一个字符必须是/或者\
				if ((mWebServiceAddress [mWebServiceAddress.Length - 1] != '/' && mWebServiceAddress [mWebServiceAddress.Length - 1] != '\\')) {
					mWebServiceAddress += "/";
				}
				mFsm.NextState = UpdaterState.DownloadWebServiceManifest.ToString ();
			}
		}

		/// <summary>
		/// Wipes AssetsBundleRootPath and copies and decompresses every manifest entry
		/// synchronously, without touching mIsUpdating, the machine or any callback.
		/// </summary>
		public void ForceReplaceBundleFromStreamingAssets ()
		{
			AssetsBundlePathSetting.EnsureAllPath ();
			Directory.Delete (AssetsBundlePathSetting.AssetsBundleRootPath, true);
			AssetsBundlePathSetting.EnsureAllPath ();
			//使用强制更新方式更新Streamingassets资源
			byte[] byteContent = ReadAllBytesFromStreamingAssets ("AssetsBundle/Manifest.json");
			mSourceManifest.Serialize (System.Text.Encoding.Default.GetString (byteContent));
			foreach (var item in mSourceManifest.ResHashValues) {
				CopyStreamingAssetsToPersistent (item.Key, item.Key);
				DecompressFile (Path.Combine (Application.persistentDataPath, item.Key));
			}
		}

		void Awake ()
		{
			InitFSM ();
		}

		void Update ()
		{
			mFsm.Update (Time.deltaTime);
		}

		#region events functions of FSM

		void OnDownloadStreamingAssetsManifestEnter (LiteState state)
		{
			//同步拷贝必须优先于异步
			byte[] byteContent = ReadAllBytesFromStreamingAssets ("AssetsBundle/Manifest.json");
			// An unreadable manifest ends the run with false; an empty diff ends it with true.
			if (byteContent == null) {
				mIsUpdating = false;
				state.Performer.NextState = UpdaterState.None.ToString ();
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (false);
				return;
			}
			// The manifest bytes are decoded with the platform default encoding before parsing.
			mSourceManifest.Serialize (System.Text.Encoding.Default.GetString (byteContent));
			mFileArray = CompareDiff (mSourceManifest);
			if (mFileArray == null) {
				mIsUpdating = false;
				state.Performer.NextState = UpdaterState.None.ToString ();
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (true);
			} else {
				//预下载函数
				if (onAssetsPredownload != null) onAssetsPredownload (ref mFileArray);
				// Reset after the predownload callback, which may have swapped the array.
				mFileIndex = 0;
				state.Performer.NextState = UpdaterState.DownloadStreamingAssetsBundle.ToString ();
			}
		}

		void OnDownloadStreamingAssetsBundleEnter (LiteState state)
		{
			StartCoroutine (DownloadStreamingAssets ());
		}

		/// <summary>
		/// All work runs when StartCoroutine is called, up to the final yield. A failed copy is
		/// reported through the end event with an error text and still moves to the Over state, so
		/// one bad file does not stop the run.
		/// </summary>
		IEnumerator DownloadStreamingAssets ()
		{
			string filePath = mFileArray [mFileIndex].filePath;
			if (File.Exists (filePath)) {
				File.Delete (filePath);
			}

			if (onAssetsDownload != null)
				onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.begin, null);
			if (CopyStreamingAssetsToPersistent (mFileArray [mFileIndex].key, mFileArray [mFileIndex].key)) {
				if (onAssetsDownload != null)
					onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.unzip, null);
				// The end event and the state change wait for decompression, so the next file
				// starts only after this one is in place.
				DecompressFileAsyn (filePath, delegate {
					if (onAssetsDownload != null)
						onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.end, null);
					mFsm.NextState = UpdaterState.DownloadStreamingAssetsBundleOver.ToString ();
				});
			} else {
				if (onAssetsDownload != null)
					onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.end, "拷贝StreamingAssets中的" + mFileArray [mFileIndex].key + "错误!");
				mFsm.NextState = UpdaterState.DownloadStreamingAssetsBundleOver.ToString ();
			}
			yield return new WaitForFixedUpdate ();
		}

		/// <summary>
		/// Example: with 3 entries, the index goes 0→1→2→3, and reaching 3 ends the run with true.
		/// </summary>
		void OnDownloadStreamingAssetsBundleOverEnter (LiteState state)
		{
			mFileIndex++;
			if (mFileIndex >= mFileArray.Length) {
				mIsUpdating = false;
				state.Performer.NextState = UpdaterState.None.ToString ();
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (true);
			} else {
				state.Performer.NextState = UpdaterState.DownloadStreamingAssetsBundle.ToString ();
			}
		}

		void OnDownloadWebServiceManifestEnter (LiteState state)
		{
			StartCoroutine (DownloadManifestFromWebService ());
		}

		/// <summary>
		/// Any request error ends the run with false before a diff is made; otherwise it follows
		/// the same path as the StreamingAssets manifest.
		/// </summary>
		IEnumerator DownloadManifestFromWebService ()
		{
			WWW manifestWWW = new WWW (mWebServiceAddress + "AssetsBundle/Manifest.json");
			yield return manifestWWW;
			if (manifestWWW.error != null) {
				mFsm.NextState = UpdaterState.None.ToString ();
				mIsUpdating = false;
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (false);
			} else {
				mSourceManifest.Serialize (System.Text.Encoding.Default.GetString (manifestWWW.bytes));
				mFileArray = CompareDiff (mSourceManifest);
				if (mFileArray == null) {
					mIsUpdating = false;
					mFsm.NextState = UpdaterState.None.ToString ();
					if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (true);
				} else {
					//预下载函数
					if (onAssetsPredownload != null) onAssetsPredownload (ref mFileArray);
					mFileIndex = 0;
					mFsm.NextState = UpdaterState.DownloadWebServiceBundle.ToString ();
				}
			}
		}

		void OnDownloadWebServiceBundleEnter (LiteState state)
		{
			StartCoroutine (DownloadBundleFromWebService ());
		}

		/// <summary>
		/// Reports progress every frame while the current request is unfinished.
		/// </summary>
		void OnDownloadWebServiceBundleUpdate (LiteState state)
		{
			if (onAssetsDownloadProgress != null && !www.isDone) {
				onAssetsDownloadProgress (mFileIndex, ref mFileArray, www.progress);
			}
		}

		/// <summary>
		/// Unlike the StreamingAssets loop, a failed download stops the whole run: it fires end
		/// with the WWW error and finishes with false.
		/// </summary>
		IEnumerator DownloadBundleFromWebService ()
		{
			if (onAssetsDownload != null)
				onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.begin, null);
			if (www != null) www.Dispose ();
			www = new WWW (mWebServiceAddress + mFileArray [mFileIndex].key);
			yield return www;
			if (www.error != null) {
				//如果这一个文件下载失败就什么都不干
				mFsm.NextState = UpdaterState.None.ToString ();
				mIsUpdating = false;
				if (onAssetsDownload != null)
					onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.end, www.error);
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (false);
			} else {
				string filePath = mFileArray [mFileIndex].filePath;
				if (File.Exists (filePath)) {
					File.Delete (filePath);
				}
				// The downloaded bytes replace any existing file before decompression.
				FileStream fs = File.Create (filePath);
				fs.Write (www.bytes, 0, www.bytes.Length);
				fs.Flush ();
				fs.Close ();
				if (onAssetsDownload != null)
					onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.unzip, null);
				DecompressFileAsyn (filePath, delegate {
					if (onAssetsDownload != null)
						onAssetsDownload (mFileIndex, ref mFileArray, BundleUpdateState.end, null);
					mFsm.NextState = UpdaterState.DownloadWebServiceBundleOver.ToString ();
				});
			}
		}

		/// <summary>
		/// Same advance rule as the StreamingAssets Over state, looping back to the web bundle
		/// state until the index passes the last entry.
		/// </summary>
		void OnDownloadWebServiceBundleOverEnter (LiteState state)
		{
			mFileIndex++;
			if (mFileIndex >= mFileArray.Length) {
				mIsUpdating = false;
				state.Performer.NextState = UpdaterState.None.ToString ();
				if (onAssetsUpdateFinish != null) onAssetsUpdateFinish (true);
			} else {
				state.Performer.NextState = UpdaterState.DownloadWebServiceBundle.ToString ();
			}
		}

		#endregion

	}
}
