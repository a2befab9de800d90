/*
 * Moves a player sprite between fixed lane positions on touch input and tracks its health and
 * points, reporting both to GameManager.gm. Awake sets up the lanes and the tap threshold, Start
 * begins an optional timed health change, and Update handles death, eases toward the target lane
 * and reads taps. Pickups call UpdateHealth and UpdatePoints with a shape tag, and TransformInto
 * hands over to another shape through the GameManager and destroys this object. The lane index is
 * static, so every PlayerController instance shares it.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    private Vector2 _targetPos;
    private int _maxHeight;
    /// <summary>
    /// Awake uses this as the starting lane, so _positionsAvailable needs more entries than its
    /// value: at least three for the default 2.
    /// </summary>
    private static int _positionActual = 2;
    [SerializeField] private float _speed = 1f;
    [SerializeField] private float _iHealth = 100;
    [SerializeField] private float _iHealth2Update;
    [SerializeField] private float _startHealth = 1;
    [SerializeField] private float _secondsHealth = 1;
    [SerializeField] private string _actualCharacter = "cube";
    [SerializeField] private float _iPoints;
    [SerializeField] private Vector2[] _positionsAvailable;
    [SerializeField] private bool _shake;

    private Animator _camShake;
    private Light _painLight;
    [SerializeField] private AudioClip _playMoreHealth;
    [SerializeField] private AudioClip _playLessHealth;
    private AudioSource _aSource; //Controlador del audio del objeto


    float _screenMiddleY;
    [SerializeField] private GameObject particleMove;
    private Color _playerColor;
    private bool _isAlive;
    private SpriteRenderer _spriteRenderer;
    public int _PositionActual { get => _positionActual; set => _positionActual = value; }


    private void Awake()
    {
        // The top lane index; with five positions it is 4, and moves up stop there.
        _maxHeight = _positionsAvailable.Length - 1;
        _targetPos = _positionsAvailable[_positionActual];
        _aSource = GetComponent<AudioSource>(); //Guardamos el componente de audio del objeto
        _spriteRenderer = GetComponent<SpriteRenderer>();

        _camShake = Camera.main.GetComponent<Animator>();
        _painLight = Camera.main.GetComponentInChildren<Light>();
        // Screen.height / 2 is integer division before it is stored as a float, so a 1921-pixel
        // screen gives 960.
        _screenMiddleY = Screen.height / 2;


    }

    // Start is called before the first frame update
    void Start()
    {

        // The timed change runs only when a nonzero amount is set. The first call comes after
        // _startHealth seconds, then one every _secondsHealth seconds.
        if (_iHealth2Update != 0)
        {
            InvokeRepeating("UpdateHealthRep", _startHealth, _secondsHealth);

        }
        _isAlive = true;
        GameManager.gm.UpdateHealthText(_iHealth);
        _playerColor = gameObject.GetComponent<SpriteRenderer>().color;
    }





    //Contadores para la transformacion
    public void inheritCounters()
    {

        // Replaces this instance's serialized starting values with the running totals that
        // GameManager holds.
        _iHealth = GameManager.gm.getHealth();
        _iPoints = GameManager.gm.getPoints();


    }

    //cuadro smple con los moves

    //arriba
    bool moveUp()
    {

        // Only a single touch in its first frame counts, so held fingers and multi-touch never
        // move the player.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                return Input.GetTouch(0).position.y >= _screenMiddleY;

            }
        }

        return false;
    }

    //abajo

    bool moveDown()
    {

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                return Input.GetTouch(0).position.y <= _screenMiddleY;

            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            if (_iHealth <= 0)
            {
                // Runs on the first frame health is at or below zero: coroutines stop, the game
                // ends and the object is destroyed.
                StopAllCoroutines();
                GameManager.gm.GameOver();
                _isAlive = false;
                Destroy(this.gameObject);
            }
            else
            {
                // Moves at most _speed * deltaTime per frame, so the player slides to the lane
                // instead of jumping.
                transform.position = Vector2.MoveTowards(transform.position, _targetPos, _speed * Time.deltaTime);

                // A tap exactly on the middle line passes both tests, but moveUp is checked first,
                // so it goes up. Lane changes are clamped to 0.._maxHeight.
                if (moveUp() && _positionActual < _maxHeight)
                {
                    if (particleMove != null)
                    {
                        Instantiate(particleMove, transform.position, Quaternion.identity);
                    }
                    _positionActual++;
                    _targetPos = _positionsAvailable[_positionActual];

                }
                else if (moveDown() && _positionActual > 0)
                {
                    if (particleMove != null)
                    {
                        Instantiate(particleMove, transform.position, Quaternion.identity);
                    }
                    _positionActual--;
                    _targetPos = _positionsAvailable[_positionActual];

                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape pauses only on frames with no lane change. When the status is not
                    // PLAYING, the same key ends the pause.
                    GameManager.gm.pauseGame();
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.gm.endPause();
        }
    }

    public void UpdateHealth(float pHealth2Update, string ptag = "")
    {

        if (_isAlive)
        {
            // A matching shape tag, or no tag, adds the amount. Any other tag is a hit that
            // subtracts three times the amount, so 5 costs 15.
            if ((ptag == "circle" && gameObject.name == "PlayerCircle")
            || (ptag == "cube" && gameObject.name == "PlayerCube")
            || (ptag == "triangle" && gameObject.name == "PlayerTriangle")
            || ptag == "")
            {
                _iHealth += pHealth2Update;

                if (_playMoreHealth != null)
                {
                    _aSource.PlayOneShot(_playMoreHealth);
                }

            }
            else
            {
                if (_camShake != null)
                {
                    _camShake.SetTrigger("shake");
                }

                if(_painLight != null)
                {
                    _painLight.enabled = true;
                    StartCoroutine(DisableLight(0.1f));
                }


                if (_playLessHealth != null)
                {
                    _aSource.PlayOneShot(_playLessHealth);
                }
                _iHealth -= pHealth2Update*3;

                gameObject.GetComponent<Animator>().SetTrigger("ouch");

            }
            GameManager.gm.UpdateHealthText(_iHealth);

            // The local value is then overwritten by what GameManager reports, so GameManager's
            // count is the one that holds.
            _iHealth = GameManager.gm.getHealth();
            // Opacity follows health: 50 gives alpha 0.5.
            _playerColor.a = _iHealth / 100;
            gameObject.GetComponent<SpriteRenderer>().color = _playerColor;

        }
    }

    IEnumerator DisableLight(float pTime)
    {

        // The status is read once, at the start. If it is not PLAYING, the coroutine ends without
        // waiting and the light stays on.
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            _painLight.enabled = false;

        }

    }

    //Disminuir la vida con el tiempo

    void UpdateHealthRep()
    {
        // No tag is passed, so the amount is always added. A negative _iHealth2Update therefore
        // drains health over time.
        UpdateHealth(_iHealth2Update);
    }

    public void UpdatePoints(float pPoints2Update, string ptag = "")
    {

        if (_isAlive)
        {
            // Same tag rule as UpdateHealth, but a mismatched tag leaves points unchanged.
            if ((ptag == "circle" && gameObject.name == "PlayerCircle")
           || (ptag == "cube" && gameObject.name == "PlayerCube")
           || (ptag == "triangle" && gameObject.name == "PlayerTriangle")
           || ptag == "")
            {
                _iPoints += pPoints2Update;
                GameManager.gm.UpdatePointsText(_iPoints);
            }
        }
    }
    public void TransformInto(string newCharacter)
    {
        // Does nothing for the current shape or an unknown name. Otherwise GameManager activates
        // the new form at this transform before this object is destroyed.
        if (_actualCharacter != newCharacter)
        {
            if (newCharacter == "triangle")
            {
                GameManager.gm.activeTriangle(this.gameObject.transform);
                Destroy(this.gameObject);

            }
            else if (newCharacter == "circle")
            {

                GameManager.gm.activeCircle(this.gameObject.transform);
                Destroy(this.gameObject);

            }
            else if (newCharacter == "cube")
            {
                GameManager.gm.activeCube(this.gameObject.transform);
                Destroy(this.gameObject);

            }

        }
    }
}
