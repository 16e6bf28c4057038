/*
 * Shows an info popup under the UI Root object and routes its button clicks by button name: close
 * hides it, the others open a web page, start an e-mail whose text ends with the app version name,
 * or show a store rating prompt.
 */
using UnityEngine;

public class InfoDialog : PopupBoxBase {

    public static void ShowDialog()
    {
        GameObject infoDialog = Common.InstantiateDump("UI/InfoDialog", GameObject.Find("UI Root"), true);
        infoDialog.GetComponent<InfoDialog>().Show(null, PopupMode.ScaleOutbackWithAlpha);
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    public void OnButtonClick()
    {
        // UIButton.current is the button whose click is being handled; a name matching none of the
        // branches does nothing.
        string btn = UIButton.current.name;
        if (btn == "ButtonClose")
        {
            Hide(null, true);
        }
        else if (btn == "ButtonFacebook")
        {
            WJUtils.OpenURL("http://www.facebook.com/ExampleGameStudio");
        }
        else if (btn == "ButtonEmail")
        {
            WJUtils.SendEMail("contact@gamestudio.example|Feedback about Bounce Up!(Android) V" + WJUtils.GetThisAppVerName());         
        }
        else if (btn == "ButtonRate")
        {
            WJUtils.PromptForRating("", "If you like this game please rate it to keep free updates coming. Thanks!", "https://play.google.com/store/apps/details?id=com.example.bounceup", false);    
        }     
    }

}
