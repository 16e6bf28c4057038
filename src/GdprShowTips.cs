using UnityEngine;
using System;
using UnityEngine.SceneManagement;
public class GdprShowTips : MonoBehaviour
{
    static Action startGame;
    static Action<int, string> gdprMt;
	// Use this for initialization
	void Start () {
        if (PUtils.sGuidScene)
        {
            // The flag skips creating the tips bar once and is cleared, so the next start creates
            // it.
            PUtils.sGuidScene = false;//防止新手引导中引导过程自动关闭GDPR条未来得及重新打开
            return;
        }
        TopGdprTips.isshow = false;
        TopGdprTips.Create(ApplicationScene.GotoNextScene, ApplicationScene.GDPR_MT);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
