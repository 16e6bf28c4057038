using UnityEngine;

/// <summary>
/// 配置资源读取: gives the one asset of type TAsset, loaded from Resources under the asset type's
/// name on first use, or made empty when there is none. TReader names the reader.
/// </summary>
public class IScriptableObjectReader<TReader, TAsset> where TAsset : UnityEngine.ScriptableObject
{
    private static TAsset msAsset;

    public static TAsset ScriptableObject
    {
        get
        {
            if (msAsset == null)
            {
                msAsset = Resources.Load<TAsset>(typeof(TAsset).Name);
                if (msAsset == null)
                {
                    msAsset = UnityEngine.ScriptableObject.CreateInstance<TAsset>();
                }
            }
            return msAsset;
        }
    }
}

/// <summary>
/// 设置读取器
/// </summary>
public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
{
}
