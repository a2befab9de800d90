/*
 * Drives the on-screen messages and voice lines of a score-target level. Text is shown by the
 * modifyText coroutine after an optional delay and is cleared later by deleteText. On game over or
 * victory, a random clip path is picked for the score band, loaded from Resources and played on
 * the object's AudioSource.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class MessagesImpossible : MonoBehaviour
{

    [SerializeField] private Text myMessage;
    private string[] soundBad= new string[3];
    private string[] soundMid= new string[3];
    private string[] soundClose = new string[3];
    private string[] soundVictory = new string[2];




    private void Awake()
    {
        soundBad[0] = "sounds/serious";
        soundBad[1] = "sounds/neeee";
        soundBad[2] = "sounds/joke";

        soundMid[0] = "sounds/notbad";
        soundMid[1] = "sounds/betters";
        soundMid[2] = "sounds/improvement";


        soundClose[0] = "sounds/serious";
        soundClose[1] = "sounds/fine";
        soundClose[2] = "sounds/souclose";

        soundVictory[0] = "sounds/amazing";
        soundVictory[1] = "sounds/ohhhyeeess";
    

    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(modifyText("This is the Impossible level", 1f));

        // Shown at 3 s, it replaces the intro text, which has no clear time, and is itself cleared
        // 3 s later.
        StartCoroutine(modifyText("800 POINTS TO BEAT ME", 3f,3));
    }

    public void showMessage(string pMessage="", float pTimeWait = 0, float pTimeDelete = 0)
    {
        StartCoroutine(modifyText(pMessage, pTimeWait, pTimeDelete));
    }


    /// <summary>
    /// Only the exact values 700, 300 and 50 produce a message; any other score is ignored.
    /// </summary>
    public void showMessage(int pPoints)
    {
        if (pPoints == 700)
        {
            showMessage("JUST 100 MORE!! GO!", 0, 5);
        }
        else if (pPoints == 300)
        {
            showMessage("300 POINTS it's serious!!", 0, 5);
        }
        else if (pPoints == 50)
        {
            showMessage("50 POINTS!", 0, 5);
        }
    }



    public void gameOver(int pPoints)
    {

        string clipPath = "";

        // Bands are under 250, 250 to 499, and 500 to 799. No band covers 800 or more, so clipPath
        // keeps its initial value.
        if (pPoints < 250)
        {
            clipPath = soundBad[Random.Range(0, soundBad.Length)];
        }else if (pPoints >= 250 && pPoints< 500)
        {
            clipPath = soundMid[Random.Range(0, soundMid.Length)];

        }else if (pPoints>= 500 && pPoints < 800)
        {
            clipPath = soundClose[Random.Range(0, soundClose.Length)];

        }

        AudioSource audio = GetComponent<AudioSource>();
        audio.clip=(AudioClip)Resources.Load(clipPath);

        audio.Play();

    }

    public void gameVictory(int pPoints)
    {
        string clipPath = soundVictory[Random.Range(0, soundVictory.Length)];

        AudioSource audio = GetComponent<AudioSource>();
        audio.clip=(AudioClip)Resources.Load(clipPath);

        audio.Play();

    }


    IEnumerator modifyText(string pText,float pTimeWait=0, float pTimeDelete=0)
    {

        if (pTimeWait > 0)
        {
            yield return new WaitForSeconds(pTimeWait);
        }

        if (pText != "")
        {
            // Plays whatever clip the AudioSource holds, which gameOver and gameVictory replace.
            // Empty text stays silent.
            GetComponent<AudioSource>().Play();
        }

        myMessage.text = pText;


        // Clearing runs as its own coroutine, and clears only the text it was started for.
        if (pTimeDelete>0) { StartCoroutine(deleteText(pTimeDelete)); }

    }


    IEnumerator deleteText(float pTimeWait)
    {
        string text = myMessage.text;
        yield return new WaitForSeconds(pTimeWait);

        // Example: text A is shown with a 5 s clear, then B is shown 2 s later. When A's timer
        // ends the text is B, so B stays.
        if (myMessage.text == text)
        {
            myMessage.text = "";
        }

    }

}
