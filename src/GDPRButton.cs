/*
 * Shows this object's image only while TopGdprTips.ButtonShow is true, checked every frame. A
 * click disables the button, clears TopGdprTips.isshow, and opens the GDPR scene on page 4 with
 * the app's continue and event callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
public class GDPRButton : MonoBehaviour
{
    Image img = null;
    static Action startGame;
    static Action<int, string> gdprMt;
    // Use this for initialization
	void Start () {
        img = this.gameObject.GetComponent<Image>();
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            // Disabling first stops further clicks from calling ChangeToThis again.
            btn.interactable = false;
            TopGdprTips.isshow = false;
			Gdpr.ChangeToThis(4,ApplicationScene.GotoNextScene, ApplicationScene.GDPR_MT);
        });
	}
	
	// Update is called once per frame
	void Update () {
        if (TopGdprTips.ButtonShow)
        {
            this.img.enabled = true;
        }
        else
        {
            this.img.enabled = false;
        }
	}
}
