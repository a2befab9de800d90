/*
 * Spawns random item patterns at its own position while the game is PLAYING, on a countdown that
 * shortens after each spawn but does not drop below _minSpawnTime. An optional _maxNumItems caps
 * the total. With _poolObjects above zero, Awake prebuilds that many inactive random patterns, and
 * lanza reactivates them in turn instead of instantiating new ones.
 */
using System.Collections;
using System;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    public GameObject[] floatingItemPatterns;
    float _timeWaitNew=1;
    int _rnd;
    int _lengthFP;
    float _itemsSpawned;

    [SerializeField] private float _timeBetweenItems=10f;
    [SerializeField] private float _increaseSpawn;
    [SerializeField] private float _maxNumItems;
    [SerializeField] private float _minSpawnTime=0.65f;
    [SerializeField] private int _poolObjects;

    ArrayList _gameObjects2Spawn;

    int _lastObjectSpawned;


    private void Awake()
    {
        _timeWaitNew = _timeBetweenItems;
        _lengthFP = floatingItemPatterns.Length;
        if (_poolObjects > 0)
        {
            _gameObjects2Spawn = new ArrayList();
            GameObject obj;
            for (int i = 0; i < _poolObjects; i++)
            {

                _rnd = UnityEngine.Random.Range(0, _lengthFP);
                obj= Instantiate(floatingItemPatterns[_rnd], this.transform.position, Quaternion.identity);
                obj.SetActive(false);
                _gameObjects2Spawn.Add(obj);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            // A cap of 0 means no limit.
            if (_timeWaitNew <= 0 && (_maxNumItems==0 || _maxNumItems > _itemsSpawned))
            {
                lanza();
                // Example: 10 s with _increaseSpawn 0.5 gives waits of 9.5, 9.0 and so on. The
                // clamp below keeps the wait from going under _minSpawnTime.
                if (_increaseSpawn >= 0 && _timeBetweenItems > _minSpawnTime)
                {
                    _timeBetweenItems -= _increaseSpawn;
                }
                _timeWaitNew = _timeBetweenItems;

                if (_timeWaitNew < _minSpawnTime) _timeWaitNew = _minSpawnTime;
                _itemsSpawned++;
            }
            else
            {
                _timeWaitNew -= Time.deltaTime;
            }
        }
    }


    private void lanza()
    {
        if (_poolObjects == 0)
        {
            _rnd = UnityEngine.Random.Range(0, _lengthFP);
            Instantiate(floatingItemPatterns[_rnd], this.transform.position, Quaternion.identity);
        }
        else
        {
            
            // Pooled objects are reused round robin. The random choice was made once in Awake, so
            // the sequence repeats every _poolObjects spawns.
            if (_lastObjectSpawned >= _gameObjects2Spawn.Count)
            {
                _lastObjectSpawned = 0;
            }
            
            ((GameObject)_gameObjects2Spawn[_lastObjectSpawned]).SetActive(true);
            _lastObjectSpawned++;
        }
    }
}
