/*
 * Runs a timed tutorial. Start launches every step at once as its own coroutine, each waiting its
 * delay counted from the start. Steps show text, switch spawner objects on and off, and finally
 * declare victory. Each step checks the shared GameManager.gm status before waiting, and most
 * check again afterwards so that a game over cancels them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class messagesManager : MonoBehaviour
{

    [SerializeField] private Text myMessage;
    [SerializeField] private GameObject spawnCubes;
    [SerializeField] private GameObject spawnCircles;
    [SerializeField] private GameObject spawnTriangles;
    [SerializeField] private GameObject spawnColumnCircles;
    [SerializeField] private GameObject blowUp;

    // Start is called before the first frame update
    void Start()
    {

        // Delays count from Start, not from the previous step, so the order of these calls does
        // not matter. The countdown shows 3, 2, 1 at 11 to 13 s and clears at 14 s.
        StartCoroutine(InitTutorial("you are a cube...", 1)); 
        StartCoroutine(InitTutorial("collect cubes", 6));

        StartCoroutine(InitTutorial("3", 11));
        StartCoroutine(InitTutorial("2", 12));
        StartCoroutine(InitTutorial("1", 13));
        StartCoroutine(InitTutorial("", 14));
        // Cubes spawn from 6 to 16 s and from 49 to 62 s; circles 18 to 32 and 47 to 65; triangles
        // 20 to 33 and 52 to 66; column circles 38 to 55.
        StartCoroutine(SpawnCubes(true, 6));
        StartCoroutine(SpawnCubes(false, 16));

        StartCoroutine(InitTutorial("avoid circles...", 22));
        StartCoroutine(InitTutorial("avoid triangles...", 27));
        StartCoroutine(InitTutorial("",30));
        StartCoroutine(SpawnCircles(true, 18));
        StartCoroutine(SpawnCircles(false,32)); 

        StartCoroutine(SpawnTriangles(true, 20));
        StartCoroutine(SpawnTriangles(false, 33));

        StartCoroutine(InitTutorial("transform in other figures", 40));
        StartCoroutine(InitTutorial("", 47));
        StartCoroutine(SpawnColumnCircles(true, 38));
        StartCoroutine(SpawnColumnCircles(false, 55));

        StartCoroutine(InitTutorial("Blow up others",50));
        StartCoroutine(InitTutorial("", 55));
        StartCoroutine(SpawnCubes(true,49));
        StartCoroutine(SpawnCircles(true,47));
        StartCoroutine(SpawnTriangles(true,52));
        StartCoroutine(BlowUp(true,50));

        StartCoroutine(SpawnCubes(false, 62));
        StartCoroutine(SpawnCircles(false,65));
        StartCoroutine(SpawnTriangles(false,66));
        // Switching blow-up off at 91 s also starts a 20 s EndTutorial, so victory is requested at
        // about 111 s as well as by the 110 s call below.
        StartCoroutine(BlowUp(false,91));

        StartCoroutine(EndTutorial(110));



    }
    /// <summary>
    /// A step whose wait ends after a game over does nothing; one that ends while paused still runs,
    /// and modifyText then clears instead of writing.
    /// </summary>
    IEnumerator InitTutorial(string pText, float pTime)
    {
        // The status is checked before the wait. If the game is not PLAYING when Start runs, no
        // tutorial step happens.
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            //Creamos una respuesta de audio
            if (pText != "")
            {
                // Only steps with text make a sound, so clearing steps stay silent.
                GetComponent<AudioSource>().Play();
            }
            modifyText(pText, pTime);
        }
    }



    /// <summary>
    /// Switching it off also schedules a victory 20 s after it fires.
    /// </summary>
    IEnumerator BlowUp(bool spawn, float pTime)
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {

            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            blowUp.SetActive(spawn);

            if (!spawn) { StartCoroutine(EndTutorial(20)); }
        }
    }

    IEnumerator EndTutorial(int pTime)
    {
        // Nothing is rechecked after the wait, so victory is called whatever the status is by
        // then.
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);

            GameManager.gm.victory();
        }
    }

    IEnumerator SpawnColumnCircles(bool spawn, float pTime)
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            spawnColumnCircles.SetActive(spawn);
        }
    }

    IEnumerator SpawnCubes(bool spawn, float pTime)
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            spawnCubes.SetActive(spawn);
        }
    }

    IEnumerator SpawnCircles(bool spawn, float pTime)
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            spawnCircles.SetActive(spawn);
        }
    }

    IEnumerator SpawnTriangles(bool spawn, float pTime)
    {
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            yield return new WaitForSeconds(pTime);
            if (GameManager.gm._gameStatus == GameManager.gm.GAMEOVER) { yield break; }
            spawnTriangles.SetActive(spawn);
        }
    }


    public void modifyText(string pText, float pTime)
    {
        // Text is written only while PLAYING; in any other status the message is cleared.
        if (GameManager.gm._gameStatus == GameManager.gm.PLAYING)
        {
            myMessage.text = pText;
        }
        else
        {
            deleteMessage();
        }
    }

    public void deleteMessage()
    {

        myMessage.text = "";

    }

}
