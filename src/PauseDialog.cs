/*
 * A pause overlay that is shown and hidden by moving it. Hiding parks it at -9999,-9999, and
 * showing restores the local position captured in Awake. It opens only during normal, unfinished
 * play, where it saves the elapsed time and pauses movement; continuing re-enters the game and
 * unpauses.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour
{

    protected Vector3 savedPosition;
	// Use this for initialization
	void Awake ()
    {
        GameObject resetGameButton = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ResetEvent");
        NGUIEventDelegate nguiDelegate = resetGameButton.GetComponent<NGUIEventDelegate>();
        nguiDelegate.OnSingleClick += onContinueGame;

		savedPosition = gameObject.transform.localPosition;
		// Passing false parks the overlay offscreen at startup without calling OnEnterIntoGame.
		HideDialog(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    void onContinueGame(NGUIEventDelegate go)
    {
        HideDialog(true);
        GameManagers.instance.PauseMove = false;
    }

    public void HideDialog(bool b)
    {
        if(b)
        {
            GameManagers.instance.OnEnterIntoGame();
        }
        gameObject.transform.localPosition = new Vector3(-9999,-9999, 0);
    }
    public void ShowDialog()
    {
        // Being at the saved position means the overlay is already shown, so a second request does
        // nothing.
        if (gameObject.transform.localPosition.Equals(savedPosition))
            return;
        if (IsPlayingGame())
        {
            GameManagers.instance.SaveGameCostTimeEnterBackground();
            GameManagers.instance.PauseMove = true;
            gameObject.transform.localPosition = savedPosition;
        }
    }

    public bool IsPlayingGame()
    {
        GameObject goGameState = GameObject.Find("GameState");

        if (goGameState)
        {
            StateBase baseState = goGameState.GetComponentInChildren<StateBase>();
            // Requires a StateBase under GameState that is in normalState and whose mGameOver is
            // false.
            if (baseState && baseState.GetGameStateType() == StateBase.GameStateType.normalState && !baseState.mGameOver)
                return true;
        }
        return false;
    }
}
