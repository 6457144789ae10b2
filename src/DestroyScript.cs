/*
 * Removes the GameObject this component is attached to when DestroyObject runs.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{

    private void DestroyObject()
    {
        Destroy(this.gameObject);

    }
}
