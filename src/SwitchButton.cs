using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开关按钮: a UGUI toggle on a Button; a tap turns it over. It starts on.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    private bool mIson = true;

    public bool Ison
    {
        get { return mIson; }
    }

    void Start()
    {
        Button button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(() => SetIson(!mIson));
        }
    }

    public void SetIson(bool ison)
    {
        mIson = ison;
    }
}
