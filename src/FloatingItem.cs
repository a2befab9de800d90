using UnityEngine;

/// <summary>
/// Item that floats left toward the player, and heals or hurts it and scores by its own tag on
/// contact.
/// </summary>
public class FloatingItem : MonoBehaviour
{
    [SerializeField] private float _speed = 4f;
    [SerializeField] private float _health = 10;
    [SerializeField] private float _points = 10;
    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.position;
    }

    // A pooled item starts over from where it was placed each time it is enabled again.
    private void OnEnable()
    {
        transform.position = _startPosition;
    }

    void Update()
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            transform.position += Vector3.left * _speed * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerController player = collision.GetComponent<PlayerController>();
            player.UpdateHealth(_health, gameObject.tag);
            player.UpdatePoints(_points, gameObject.tag);
            gameObject.SetActive(false);
        }
    }
}
