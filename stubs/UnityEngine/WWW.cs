// Stands in for UnityEngine.WWW: a GET of an http(s) URL, a file:// URL or a plain file path, run on the thread
// pool and finishing off the main thread. A coroutine may yield it (it is a CustomYieldInstruction) or a caller may
// poll isDone. error is null on success, the exception's message on a failure, and "404 Not Found" and the like for
// an HTTP status that is not 2xx; bytes is then null (an empty array while the download runs). Dispose aborts a
// download still running and drops its bytes.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        static readonly HttpClient sClient = new HttpClient();

        volatile bool mDone;
        long mReceived, mLength;
        byte[] mBytes;
        string mError;
        readonly CancellationTokenSource mAbort = new CancellationTokenSource();

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        public bool isDone { get { return mDone; } }

        public float progress
        {
            get
            {
                if (mDone) return 1f;
                long length = Interlocked.Read(ref mLength);
                return length > 0 ? (float)Interlocked.Read(ref mReceived) / length : 0f;
            }
        }

        public byte[] bytes { get { return mDone ? mBytes : Array.Empty<byte>(); } }

        public string text { get { byte[] b = bytes; return b == null ? "" : Encoding.UTF8.GetString(b); } }

        public string error { get { return mDone ? mError : null; } }

        public override bool keepWaiting { get { return !mDone; } }

        public void Dispose()
        {
            mAbort.Cancel();
            mBytes = null;
        }

        async Task Fetch(string address)
        {
            try
            {
                if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                    address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    await FetchHttp(address);
                else
                    mBytes = File.ReadAllBytes(address.Contains("://") ? new Uri(address).LocalPath : address);
            }
            catch (Exception e)
            {
                mBytes = null;
                mError = e.Message;
            }
            mDone = true;
        }

        async Task FetchHttp(string address)
        {
            using (HttpResponseMessage response = await sClient.GetAsync(address, HttpCompletionOption.ResponseHeadersRead, mAbort.Token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return;
                }
                Interlocked.Exchange(ref mLength, response.Content.Headers.ContentLength ?? 0);
                using (Stream body = await response.Content.ReadAsStreamAsync())
                using (MemoryStream data = new MemoryStream())
                {
                    byte[] buffer = new byte[16384];
                    int n;
                    while ((n = await body.ReadAsync(buffer, 0, buffer.Length, mAbort.Token)) > 0)
                    {
                        data.Write(buffer, 0, n);
                        Interlocked.Add(ref mReceived, n);
                    }
                    mBytes = data.ToArray();
                }
            }
        }
    }
}
