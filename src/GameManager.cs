/*
 * Keeps the round's state as one of four strings, along with the health and points shown in two
 * Text fields; a points update that meets a nonzero goal becomes a victory. Awake publishes the
 * instance in gm and starts the round as PLAYING. When _messagesImpossible is set, points, game
 * over and victory are also passed to it as whole numbers. Pausing sets the global Time.timeScale
 * to 0 and endPause puts it back to 1. Changing shape copies a player prefab to a position and
 * lets the copy take over the counters.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the level's status, health and points, shows them, and puts a new player shape in place of
/// the old one.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the last GameManager to wake and is null before any has.
    /// </summary>
    public static GameManager gm;

    public readonly string PLAYING = "PLAYING";
    public readonly string PAUSED = "PAUSED";
    public readonly string GAMEOVER = "GAMEOVER";
    public readonly string VICTORY = "VICTORY";
    /// <summary>
    /// Compared with == against the readonly strings, which in C# compares contents.
    /// </summary>
    public string _gameStatus;

    [SerializeField] private Text _healthText;
    [SerializeField] private Text _pointsText;
    [SerializeField] private GameObject _playerCube;
    [SerializeField] private GameObject _playerCircle;
    [SerializeField] private GameObject _playerTriangle;
    [SerializeField] private MessagesImpossible _messagesImpossible;
    // 0 means the level has no points goal.
    [SerializeField] private float _pointsGoal;

    float _health;
    float _points;

    private void Awake()
    {
        gm = this;
        _gameStatus = PLAYING;
    }

    public float getHealth()
    {
        return _health;
    }

    public float getPoints()
    {
        return _points;
    }

    public void UpdateHealthText(float pHealth)
    {
        // Clamped to 0..100 before it is stored and shown. For example, 130 shows as 100 and -5 as
        // 0.
        _health = Mathf.Clamp(pHealth, 0, 100);
        _healthText.text = _health.ToString();
    }

    public void UpdatePointsText(float pPoints)
    {
        _points = pPoints;
        _pointsText.text = _points.ToString();
        // Only the Impossible level sets this field. In the tutorial it stays null.
        if (_messagesImpossible != null)
        {
            // The cast drops the fraction, so 12.7 points is passed as 12.
            _messagesImpossible.showMessage((int)_points);
        }
        // Once the goal is met, every later update calls victory again. victory ignores these
        // repeats because it only acts while PLAYING.
        if (_pointsGoal > 0 && _points >= _pointsGoal)
        {
            victory();
        }
    }

    public void GameOver()
    {
        // Sets GAMEOVER from any state, even after a victory.
        _gameStatus = GAMEOVER;
        if (_messagesImpossible != null)
        {
            _messagesImpossible.gameOver((int)_points);
        }
    }

    public void victory()
    {
        if (_gameStatus == PLAYING)
        {
            _gameStatus = VICTORY;
            if (_messagesImpossible != null)
            {
                _messagesImpossible.gameVictory((int)_points);
            }
        }
    }

    public void pauseGame()
    {
        _gameStatus = PAUSED;
        // Time.timeScale is global, so this stops scaled time for every script.
        Time.timeScale = 0;
    }

    public void endPause()
    {
        // Leaves pause only from PAUSED, so it does not restart a game that is over or won.
        if (_gameStatus == PAUSED)
        {
            _gameStatus = PLAYING;
            Time.timeScale = 1;
        }
    }

    public void activeCube(Transform pTransform)
    {
        activePlayer(_playerCube, pTransform);
    }

    public void activeCircle(Transform pTransform)
    {
        activePlayer(_playerCircle, pTransform);
    }

    public void activeTriangle(Transform pTransform)
    {
        activePlayer(_playerTriangle, pTransform);
    }

    /// <summary>
    /// The copy takes the prefab's name, which PlayerController matches items by, and carries over
    /// health and points.
    /// </summary>
    void activePlayer(GameObject pPrefab, Transform pTransform)
    {
        // Only the position of pTransform is used; the copy gets no rotation.
        GameObject player = Instantiate(pPrefab, pTransform.position, Quaternion.identity);
        player.name = pPrefab.name;
        player.GetComponent<PlayerController>().inheritCounters();
    }
}
