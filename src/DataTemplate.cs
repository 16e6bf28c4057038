using System.Collections.Generic;
using System.Text;

/// <summary>
/// The key that Tem looks up: the parts joined with ":", so ("Card", 7) gives "Card:7".
/// </summary>
public static class TemplateKey
{
    public static string Join(object[] keys)
    {
        StringBuilder stringBuilder = new StringBuilder(keys[0].ToString());
        for (int i = 1; i < keys.Length; i++)
        {
            stringBuilder.Append(":").Append(keys[i].ToString());
        }
        return stringBuilder.ToString();
    }
}

/// <summary>
/// 数据模板基类: the lookups that every data table shares, in the manner of GameCardTemplate. The
/// rows are added by the table's own Fill on the first call to Dic or Tem and kept for the life of
/// the process. Tem matches one exact key and gives null on a miss.
/// </summary>
public abstract class DataTemplate<T> where T : DataTemplate<T>, new()
{
    /// <summary>
    /// 模板ID
    /// </summary>
    public string key;

    /// <summary>
    /// 以字典格式返回数据模板
    /// </summary>
    public static Dictionary<string, T> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            new T().Fill();
        }
        return msData;
    }

    /// <summary>
    /// 按key查找单个数据模板，多个key以":"连接; 未找到时返回null
    /// </summary>
    public static T Tem(params object[] keys)
    {
        Dic();
        T result;
        return msData.TryGetValue(TemplateKey.Join(keys), out result) ? result : null;
    }

    /// <summary>
    /// Adds the table's rows to msData.
    /// </summary>
    protected abstract void Fill();

    /// <summary>
    /// Adds one row under its key.
    /// </summary>
    protected static T Add(string key)
    {
        T row = new T();
        row.key = key;
        msData.Add(key, row);
        return row;
    }

    /// <summary>
    /// 模板数据
    /// </summary>
    protected static Dictionary<string, T> msData = new Dictionary<string, T>();
    /// <summary>
    /// 模板数据是否已初始化
    /// </summary>
    protected static bool msIsInit = false;
}
