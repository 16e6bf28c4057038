/*
 * A single click on this pause button looks up the Pause object and asks its PauseDialog to show;
 * if no object named Pause exists, nothing happens.
 */
using UnityEngine;

public class PauseEvent : MonoBehaviour
{
    [HideInInspector]
    public Vector3 savedPosition = Vector3.zero;
    void Awake()
    {
        savedPosition = gameObject.transform.localPosition;
        NGUIEventDelegate nguiDelegate = gameObject.GetComponent<NGUIEventDelegate>();
        nguiDelegate.OnSingleClick += OnButtonClickPause;
    }
    void Update()
    {
    }
    void OnButtonClickPause(NGUIEventDelegate ngui)
    {
        GameObject pauseGo = GameObject.Find("Pause");
        if (pauseGo)
        {
            pauseGo.GetComponent<PauseDialog>().ShowDialog();
        }
    }


}
