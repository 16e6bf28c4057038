// Stand-in for the fracture asset's FracturedObject: the pieces are not simulated; the component keeps what Explode
// was asked, so callers and tests can see that (and where, and how hard) the object was burst.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
    public int ExplodeCount;
    public Vector3 LastExplodePosition;
    public float LastExplodeForce;

    public void Explode(Vector3 position, float force)
    {
        ExplodeCount++;
        LastExplodePosition = position;
        LastExplodeForce = force;
        Debug.Log("FracturedObject.Explode " + name + " at " + position + " force " + force);
    }
}
