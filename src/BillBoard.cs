/*
 * Each frame, turns the object to share the main camera's forward direction, keeping it parallel
 * to the view.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    void Update () {
        OnUpdate();
     }

    protected virtual void OnUpdate ()
    {
        if (null != Camera.main)
        {
            Vector3 targetOnView = transform.position + Camera.main.transform.forward;
            transform.LookAt(targetOnView);
        }
    }

    public void UpdateImmediate() {
        OnUpdate();
    }
}
