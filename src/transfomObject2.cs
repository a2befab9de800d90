/*
 * Trigger zone that lights its "luz" child while the player is inside. When the player leaves, it
 * turns them into the configured shape, at most once per _time2Wait seconds.
 */
using UnityEngine;

public class transfomObject2 : MonoBehaviour
{
    [SerializeField] private float _time2Wait = 20f;
    [SerializeField] private string _transformInto;
    float _collisionTime;

    [SerializeField] private bool _flash;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && _flash)
        {
            GameObject luzGameObject = gameObject.transform.Find("luz").gameObject;
            if (luzGameObject != null)
            {
                luzGameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // _collisionTime starts at 0, so with the default of 20 s no transformation happens in
            // the first 20 s of play time.
            if (Time.time > _collisionTime + _time2Wait)
            {
                collision.GetComponent<PlayerController>().TransformInto(_transformInto);
                _collisionTime = Time.time;
            }
            if (_flash)
            {
                gameObject.transform.Find("luz").gameObject.SetActive(false);
            }
        }

    }



}
