using UnityEngine;

/// <summary>
/// 应用根对象基类: the launch scene's application object. It is kept across scene loads and hands
/// its Awake to SuperOnAwake, where the game does its start-up work.
/// </summary>
public class WJApplication : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SuperOnAwake();
    }

    protected virtual void SuperOnAwake()
    {
    }
}
