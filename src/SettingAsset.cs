using UnityEngine;

/// <summary>
/// 设置资源: the game's settings; the language its texts are shown in.
/// </summary>
public class SettingAsset : ScriptableObject
{
    public SystemLanguage Language = SystemLanguage.English;
}
