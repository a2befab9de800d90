/*
 * Makes a sprite's color pulse by moving each configured channel back and forth between its min
 * and max in steps of 0.1. Start reads the current color and starts a repeating timer for each
 * channel. The timers update the stored values, and Update writes them to the SpriteRenderer every
 * _cadency seconds while the game is PLAYING.
 */
using UnityEngine;

public class VarIntensity : MonoBehaviour
{
    float _timeWait;
    [SerializeField] private float _cadency = 0.1f;

    [SerializeField] private float _redMin;
    [SerializeField] private float _redMax;
    [SerializeField] private float _greenMin;
    [SerializeField] private float _greenMax;
    [SerializeField] private float _blueMin;
    [SerializeField] private float _blueMax;
    [SerializeField] private float _alphaMin;
    [SerializeField] private float _alphaMax;


    float _redActual;
    float _greenActual;
    float _blueActual;
    float _alphaActual;

    int _redDirection = 1;
    int _greenDirection = 1;
    int _blueDirection = 1;
    int _alphaDirection = 1;

    SpriteRenderer _rend;
    bool _bChangeColor;

    private void Start()
    {
        _rend = GetComponent<SpriteRenderer>();
        _redActual = _rend.color.r;
        _greenActual = _rend.color.g;
        _blueActual = _rend.color.b;
        _alphaActual = _rend.color.a;
        _timeWait = _cadency;
        // A channel is animated only when its min or max is nonzero; leaving both at 0 keeps the
        // sprite's own value. The same rule applies to the three channels below.
        if (_redMin != 0 || _redMax != 0)
        {

            InvokeRepeating("ChangeRed", _cadency, _cadency);
            _bChangeColor = true;
        }

        if (_greenMin != 0 || _greenMax != 0)
        {

            InvokeRepeating("ChangeGreen", _cadency, _cadency);
            _bChangeColor = true;
        }

        if (_blueMin != 0 || _blueMax != 0)
        {

            InvokeRepeating("ChangeBlue", _cadency, _cadency);
            _bChangeColor = true;
        }

        if (_alphaMin != 0 || _alphaMax != 0)
        {

            InvokeRepeating("ChangeAlpha", _cadency, _cadency);
            _bChangeColor = true;
        }


    }

    void ChangeRed()
    {
        // Direction flips only at or past a bound, and the check runs before the step, so a value
        // can pass a bound by up to 0.1. Example: red at 0.75 with max 0.8 goes to 0.85, then back
        // down.
        if (_redActual >= _redMax)
        {
            _redDirection = -1;
        }
        else if (_redActual <= _redMin)
        {
            _redDirection = 1;

        }
        _redActual += (0.1f * _redDirection);


    }

    void ChangeGreen()
    {
        if (_greenActual >= _greenMax)
        {
            _greenDirection = -1;
        }
        else if (_greenActual <= _greenMin)
        {
            _greenDirection = 1;

        }
        _greenActual += (0.1f * _greenDirection);


    }



    void ChangeBlue()
    {
        if (_blueActual >= _blueMax)
        {
            _blueDirection = -1;
        }
        else if (_blueActual <= _blueMin)
        {
            _blueDirection = 1;

        }
        _blueActual += (0.1f * _blueDirection);


    }

    void ChangeAlpha()
    {
        if (_alphaActual >= _alphaMax)
        {
            _alphaDirection = -1;
        }
        else if (_alphaActual <= _alphaMin)
        {
            _alphaDirection = 1;

        }
        _alphaActual += (0.1f * _alphaDirection);


    }



    private void Update()
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            // The channel timers advance the values on their own. This only sets how often the
            // combined color is applied, and the countdown pauses whenever the status is not
            // PLAYING.
            if (_bChangeColor && _timeWait <= 0)
            {
                _rend.color = new Color(_redActual, _greenActual, _blueActual, _alphaActual);
                _timeWait = _cadency;
            }
            else
            {
                _timeWait -= Time.deltaTime;
            }
        }
    }


}
