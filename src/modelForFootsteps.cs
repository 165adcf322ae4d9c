/*
 * Passes FootstepsL and FootstepsR calls made on this child object to the Footsteps component on
 * its parent, which is found once in Start.
 */
using UnityEngine;

public class modelForFootsteps : MonoBehaviour
{
    Footsteps footsteps;

    void Start ()
    {
        footsteps = transform.parent.GetComponent<Footsteps>();
    }

    public void FootstepsL()
    {
        footsteps.FootstepsL();
    }

    public void FootstepsR()
    {
        footsteps.FootstepsR();
    }
}
