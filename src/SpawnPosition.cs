using UnityEngine;

/// <summary>
/// Creates one copy of its item at this position at start.
/// </summary>
public class SpawnPosition : MonoBehaviour
{
    public GameObject _floatingItem;
    // Start is called before the first frame update
    void Start()
    {
        Instantiate(_floatingItem, this.transform.position, Quaternion.identity);
    }

}
