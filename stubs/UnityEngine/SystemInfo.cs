// Stands in for UnityEngine.SystemInfo and UnityEngine.SystemLanguage: the device id is a stable
// hex string of this machine (SHA-1 of its name), as Unity gives on desktop platforms.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        private static string sDeviceId;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (sDeviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
                    sDeviceId = System.Convert.ToHexString(hash).ToLowerInvariant();
                }
                return sDeviceId;
            }
        }
    }

    public enum SystemLanguage
    {
        English = 10
    }
}
