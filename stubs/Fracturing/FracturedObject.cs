// Stand-in for the fracture asset's FracturedObject: the pieces are not simulated; Explode logs what it was asked.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
    public void Explode(Vector3 position, float force)
    {
        Debug.Log("FracturedObject.Explode " + name + " at " + position + " force " + force);
    }
}
