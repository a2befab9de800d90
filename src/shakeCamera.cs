/*
 * Fires the Animator trigger "shake" on demand, and does nothing when no Animator is assigned.
 */
using UnityEngine;

public class shakeCamera : MonoBehaviour
{

    [SerializeField] private Animator _camShake;
   
    public void camShake()
    {

        if (_camShake != null)
        {
            _camShake.SetTrigger("shake");
        }
    }
}
