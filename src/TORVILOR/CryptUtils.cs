/*
 * Checks and unpacks downloaded files. Md5FromFile hashes a file as lowercase hex, which matches
 * the manifest's hash format. IsLZMACompressFile checks only the 13-byte header and decides
 * whether DecompressFileLZMA should run. The async variant unpacks on a pool thread, then queues
 * the callback on a hidden MainThreadCallbacks object so that it runs in a later Update on the
 * main thread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using SharpCompress.Compressors.LZMA;

namespace TORVILOR
{
	/// <summary>
	/// 文件MD5与LZMA解压。LZMA文件为LZMA SDK的单文件格式：5字节属性 + 8字节解压后大小（小端，-1表示未知） + 压缩数据
	/// </summary>
	public static class CryptUtils
	{
		/// <summary>
		/// The header is 5 property bytes followed by an 8-byte size, which makes 13 bytes.
		/// </summary>
		const int LZMAHeaderSize = 13;

		public static string Md5FromFile (string filePath)
		{
			using (FileStream fs = File.OpenRead (filePath)) {
				// HashData reads the stream to its end. The lowercase hex output can be compared
				// directly with the manifest's hash string.
				return Convert.ToHexStringLower (MD5.HashData (fs));
			}
		}

		/// <summary>
		/// 文件头是否为LZMA单文件格式：属性字节合法（lc/lp/pb），字典大小为2^n或3*2^n，解压大小为-1或非负
		/// </summary>
		public static bool IsLZMACompressFile (string filePath)
		{
			byte[] header = new byte[LZMAHeaderSize];
			using (FileStream fs = File.OpenRead (filePath)) {
				if (fs.Read (header, 0, LZMAHeaderSize) < LZMAHeaderSize) return false;
			}
			// The first property byte packs (pb*5+lp)*9+lc with lc<9, lp<5 and pb<5, so any valid
			// value is at most 224.
			if (header [0] >= 9 * 5 * 5) return false;
			uint dict = BitConverter.ToUInt32 (header, 1);
			// Dictionaries below 4096 are rejected, and this also rules out 0, which IsPowerOfTwo
			// would pass. Worked values: 4096 (2^12) passes, 12288 (3*4096) passes, and 5000 fails
			// both tests.
			if (dict < 4096 || !(IsPowerOfTwo (dict) || (dict % 3 == 0 && IsPowerOfTwo (dict / 3)))) return false;
			long size = BitConverter.ToInt64 (header, 5);
			// A size of -1 marks an unknown unpacked size; any other negative value is rejected.
			return size >= -1;
		}

		static bool IsPowerOfTwo (uint value)
		{
			return (value & (value - 1)) == 0;
		}

		public static void DecompressFileLZMA (string inFile, string outFile)
		{
			using (FileStream input = File.OpenRead (inFile))
			using (FileStream output = File.Create (outFile)) {
				byte[] header = new byte[LZMAHeaderSize];
				// ReadExactly throws EndOfStreamException when the file is shorter than the
				// header. The async wrapper catches that exception and logs it.
				input.ReadExactly (header, 0, LZMAHeaderSize);
				byte[] properties = new byte[5];
				Array.Copy (header, properties, 5);
				long outSize = BitConverter.ToInt64 (header, 5);
				// The compressed length is everything after the header. outSize is passed on
				// exactly as read, including -1.
				using (LzmaStream lzma = new LzmaStream (properties, input, input.Length - LZMAHeaderSize, outSize)) {
					lzma.CopyTo (output);
				}
			}
		}

		/// <summary>
		/// 在线程池解压，完成后在主线程（下一帧的Update）回调callback(tag)；解压失败只打印错误，不回调
		/// </summary>
		public static void DecompressFileLZMAAsyn (string inFile, string outFile, string tag, Action<string> callback)
		{
			// Ensure creates a GameObject, so it has to run here, on the calling main thread, and
			// not inside the pool task.
			MainThreadCallbacks.Ensure ();
			Task.Run (delegate {
				try {
					DecompressFileLZMA (inFile, outFile);
				} catch (Exception e) {
					Debug.LogError ("DecompressFileLZMAAsyn " + inFile + ": " + e.Message);
					return;
				}
				// Post only queues the delegate; it runs during the next Update of the
				// MainThreadCallbacks component.
				MainThreadCallbacks.Post (delegate {
					if (callback != null) callback (tag);
				});
			});
		}

		/// <summary>
		/// 把其他线程的回调交给主线程执行
		/// </summary>
		class MainThreadCallbacks : MonoBehaviour
		{
			static MainThreadCallbacks sInstance = null;
			static readonly List<Action> sPending = new List<Action> ();

			public static void Ensure ()
			{
				if (sInstance == null) {
					GameObject go = new GameObject ("CryptUtilsCallbacks");
					// Keeping the object across scene loads lets callbacks queued during a load
					// still run afterwards.
					DontDestroyOnLoad (go);
					sInstance = go.AddComponent<MainThreadCallbacks> ();
				}
			}

			public static void Post (Action action)
			{
				// Post is called from pool threads while Update reads the list on the main thread,
				// so both take the same lock.
				lock (sPending) sPending.Add (action);
			}

			void Update ()
			{
				Action[] actions;
				lock (sPending) {
					// The list is copied and cleared under the lock so that the actions run
					// outside it. An action that posts again while running is queued for the next
					// frame.
					actions = sPending.ToArray ();
					sPending.Clear ();
				}
				foreach (Action action in actions) action ();
			}
		}
	}
}
