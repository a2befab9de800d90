/*
 * Exercises the game's scenes through the Level helper, which builds the tutorial or impossible
 * level and drives it. Each test advances the timeline with Frame and Wait and sends input with
 * Tap and Escape, or forces private fields through Engine.Set and the Field helper. It then checks
 * on-screen texts, GameManager's status string and the Engine.Events log of triggered animations
 * and sounds. The engine state is shared and static, so the tests run one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using Google.Developers;
using UnityEngine;
using Xunit;

// The engine stand-in and GameManager.gm are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Looks up the field only on the runtime type, so a private field declared on a base class is
    /// not found. A wrong name makes GetValue throw NullReferenceException, and a wrong T makes the
    /// cast throw InvalidCastException.
    /// </summary>
    static T Field<T>(object pTarget, string pName) => (T)pTarget.GetType().GetField(pName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pTarget);

    [Fact]
    public void TapsMoveOneLaneAndNeverPastTheEdges()
    {
        Level level = Level.Tutorial();
        level.Frame();
        PlayerController player = level.Player.GetComponent<PlayerController>();
        // One tap must move exactly one lane, landing on lane 3.
        level.Tap(true);
        Assert.Equal(3, player._PositionActual);
        // Three more taps would reach lane 6 without a bound, so the expected 4 shows that lane 4
        // is the top edge.
        for (int i = 0; i < 3; i++)
        {
            level.Tap(true);
        }
        // The wait lets the move settle, so the y position matches Lanes[4] exactly rather than a
        // point in between.
        level.Wait(1);
        Assert.Equal(4, player._PositionActual);
        Assert.Equal(Level.Lanes[4].y, level.Player.transform.position.y);
        // Six taps down from lane 4 go past the range, so the position must stop at 0.
        for (int i = 0; i < 6; i++)
        {
            level.Tap(false);
        }
        Assert.Equal(0, player._PositionActual);
    }

    [Fact]
    public void EscapePausesTheTimelineAndResumesIt()
    {
        Level level = Level.Tutorial();
        // The pause starts at 0.5 s, before the first text, which the tutorial test expects by 1.1
        // s.
        level.Wait(0.5f);
        level.Escape();
        Assert.Equal("PAUSED", level.Manager._gameStatus);
        float time = Time.time;
        // Time.time staying equal across two seconds of waiting shows that pausing freezes the
        // clock the timeline reads.
        level.Wait(2);
        Assert.Equal(time, Time.time);
        Assert.Equal("", level.Message.text);
        level.Escape();
        Assert.Equal("PLAYING", level.Manager._gameStatus);
        level.Wait(1);
        Assert.Equal("you are a cube...", level.Message.text);
    }

    [Fact]
    public void HealthDrainEndsInGameOverAndEscapeThenChangesNothing()
    {
        Level level = Level.Impossible();
        // A negative _iHealth2Update drains health each update, and 2.1 s is enough to reach 0.
        // After that the player is gone and Escape no longer toggles the status.
        Engine.Set(level.Player.GetComponent<PlayerController>(), "_iHealth2Update", -50f);
        level.Wait(2.1f);
        Assert.Equal("0", level.Health.text);
        Assert.Equal("GAMEOVER", level.Manager._gameStatus);
        Assert.Null(GameObject.FindWithTag("Player"));
        level.Escape();
        Assert.Equal("GAMEOVER", level.Manager._gameStatus);
    }

    [Fact]
    public void LeavingTheTransformerAfterItsWaitTurnsTheCubeIntoACircle()
    {
        Level level = Level.Tutorial();
        level.Wait(10);
        // Single throws unless exactly one transformer instance exists after these 10 s.
        GameObject luz = Engine.Scene.Single(o => o.name == "Transformer(Clone)").transform.Find("luz").gameObject;
        // Stepping onto the transformer lights luz. Stepping off before its wait has passed turns
        // it off and leaves the cube unchanged.
        level.Tap(true);
        level.Wait(0.3f);
        Assert.True(luz.activeSelf);
        level.Tap(false);
        level.Wait(0.3f);
        Assert.False(luz.activeSelf);
        Assert.Equal("PlayerCube", GameObject.FindWithTag("Player").name);

        // After ten more seconds the transformer's wait has passed, so leaving it now swaps the
        // cube for the circle.
        level.Wait(10);
        PlayerController cube = level.Player.GetComponent<PlayerController>();
        // Health and points are changed just before the swap, so the check below shows that the
        // circle inherits them rather than starting fresh.
        cube.UpdateHealth(-20);
        cube.UpdatePoints(30);
        float health = level.Manager.getHealth();
        float points = level.Manager.getPoints();
        level.Tap(true);
        level.Wait(0.3f);
        level.Tap(false);
        level.Wait(0.3f);
        Assert.False(luz.activeSelf);
        PlayerController circle = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
        Assert.Equal("PlayerCircle", circle.gameObject.name);
        // The cube went up to lane 3 and back down to 2, and the circle appears in that same lane.
        Assert.Equal(2, circle._PositionActual);
        // Writes the circle's own counters back to GameManager.
        circle.UpdateHealth(0);
        circle.UpdatePoints(0);
        Assert.Equal(health, level.Manager.getHealth());
        Assert.Equal(points, level.Manager.getPoints());
    }

    [Fact]
    public void ItemsOfTheOwnShapeHealAndScoreAndOthersHurt()
    {
        Level level = Level.Tutorial();
        level.Frame();
        // The item is placed on the player, so the collision happens on the next frame. Health
        // stays at 100 while points rise by 10.
        GameObject.Instantiate(level.CubeItem, level.Player.transform.position, Quaternion.identity);
        level.Frame();
        Assert.Equal("100", level.Health.text);
        Assert.Equal("10", level.Points.text);
        // An item of the other shape costs 30 health, adds no points and triggers the shake and
        // ouch animations.
        GameObject.Instantiate(level.CircleItem, level.Player.transform.position, Quaternion.identity);
        level.Frame();
        Assert.Equal("70", level.Health.text);
        Assert.Equal("10", level.Points.text);
        Assert.Contains("Main Camera animation shake", Engine.Events);
        Assert.Contains("PlayerCube animation ouch", Engine.Events);
        Light painLight = level.Camera.GetComponentInChildren<Light>();
        // The pain light is on at 0.06 s and off by 0.12 s, so it only flashes.
        level.Wait(0.06f);
        Assert.True(painLight.enabled);
        level.Wait(0.06f);
        Assert.False(painLight.enabled);
    }

    [Fact]
    public void ImpossibleLevelCheersAtFiftyPointsAndIsWonAtEightHundred()
    {
        Level level = Level.Impossible();
        // At 6.1 s the opening texts have cleared, so the message checked below can only be the
        // cheer.
        level.Wait(6.1f);
        // Each cube item adds 10 points. The fifth gives 50 and the cheer text, and the eightieth
        // reaches 800, which wins the level.
        for (int i = 1; i <= 80; i++)
        {
            GameObject.Instantiate(level.CubeItem, level.Player.transform.position, Quaternion.identity);
            level.Frame();
            if (i == 5)
            {
                Assert.Equal("50 POINTS!", level.Message.text);
            }
        }
        Assert.Equal("800", level.Points.text);
        Assert.Equal("VICTORY", level.Manager._gameStatus);
    }

    [Fact]
    public void GameOverAndVictoryPlayTheClipsOfTheScoresGroup()
    {
        Level level = Level.Impossible();
        level.Frame();
        level.Manager.victory();
        // Victory picks one of two clips, so the test accepts either.
        Assert.Contains(Engine.Events.Last(), new[] { "Messages sound amazing", "Messages sound ohhhyeeess" });
        int[] scores = { 100, 300, 600 };
        // Scores of 100, 300 and 600 each select their own group of clips, and any clip in that
        // group may play.
        string[][] groups = { new[] { "serious", "neeee", "joke" }, new[] { "notbad", "betters", "improvement" }, new[] { "serious", "fine", "souclose" } };
        for (int i = 0; i < scores.Length; i++)
        {
            level.Manager.UpdatePointsText(scores[i]);
            level.Manager.GameOver();
            Assert.Contains(Engine.Events.Last().Replace("Messages sound ", ""), groups[i]);
        }
    }

    [Fact]
    public void BackgroundSwingsRedAndAlphaWithinTheirBoundsAndHoldsWhilePaused()
    {
        Level level = Level.Tutorial();
        SpriteRenderer background = level.Background.GetComponent<SpriteRenderer>();
        List<Color> colours = new List<Color>();
        // One hundred samples 0.1 s apart cover 10 s, long enough to reach both ends of each
        // swing.
        for (int i = 0; i < 100; i++)
        {
            level.Wait(0.1f);
            colours.Add(background.color);
        }
        // Bounds are red 0.2 to 0.6 and alpha 0.5 to 1, each passed by up to 0.1 before turning.
        Assert.InRange(colours.Min(c => c.r), 0.09f, 0.21f);
        Assert.InRange(colours.Max(c => c.r), 0.59f, 0.71f);
        Assert.InRange(colours.Min(c => c.a), 0.39f, 0.51f);
        Assert.InRange(colours.Max(c => c.a), 0.99f, 1.11f);
        // After Escape the colour must not change while time passes.
        level.Escape();
        Color paused = background.color;
        level.Wait(1);
        Assert.Equal(paused, background.color);
    }

    [Fact]
    public void SpawnerShrinksToItsFloorStopsAtItsMaximumAndCyclesItsPool()
    {
        Level level = Level.Impossible();
        Spawner spawner = level.Switched[0].transform.Find("Items0").GetComponent<Spawner>();
        // These values are set before the first Frame so the spawner starts with them: a
        // one-second gap, a pool of two and a maximum of four items.
        Engine.Set(spawner, "_timeBetweenItems", 1f);
        Engine.Set(spawner, "_increaseSpawn", 0.5f);
        Engine.Set(spawner, "_poolObjects", 2);
        Engine.Set(spawner, "_maxNumItems", 4f);
        level.Frame();
        // The pool is read only after Frame, once the spawner has filled it.
        ArrayList pool = Field<ArrayList>(spawner, "_gameObjects2Spawn");
        GameObject first = (GameObject)pool[0];
        GameObject second = (GameObject)pool[1];
        // The first item is out by 1.2 s, but the second appears only between 1.6 and 1.8 s, after
        // the increase has shortened the gap.
        level.Wait(1.2f);
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);
        level.Wait(0.4f);
        Assert.False(second.activeSelf);
        level.Wait(0.2f);
        Assert.True(second.activeSelf);
        // Deactivating an item returns it to the pool, and it is reused within 0.7 s.
        first.SetActive(false);
        level.Wait(0.7f);
        Assert.True(first.activeSelf);
        level.Wait(0.7f);
        // By now four items have been spawned, so after the maximum both pooled objects stay
        // inactive for the next 3 s.
        first.SetActive(false);
        second.SetActive(false);
        level.Wait(3);
        Assert.False(first.activeSelf || second.activeSelf);
    }

    [Fact]
    public void SpawnPositionPlacesItsItemAtItsPosition()
    {
        Level level = Level.Tutorial();
        level.Frame();
        GameObject item = Engine.Scene.Single(o => o.name == "Transformer(Clone)");
        Assert.Equal(level.SpawnPosition.transform.position, item.transform.position);
    }

    [Fact]
    public void TutorialShowsItsTextsSwitchesItsSpawnersAndEndsInVictory()
    {
        Level level = Level.Tutorial();
        // The timeline must keep running through its texts and switches with the player inactive.
        level.Player.SetActive(false);
        level.Wait(1.1f);
        Assert.Equal("you are a cube...", level.Message.text);
        Assert.False(level.Switched[0].activeSelf);
        level.Wait(5);
        Assert.Equal("collect cubes", level.Message.text);
        Assert.True(level.Switched[0].activeSelf);
        level.Wait(10);
        Assert.Equal("", level.Message.text);
        Assert.False(level.Switched[0].activeSelf);
        // The total is now 69.8 s. The status is still PLAYING at 109.8 s and becomes VICTORY by
        // 110.3 s.
        level.Wait(53.7f);
        Assert.True(level.Switched[4].activeSelf);
        level.Wait(40);
        Assert.Equal("PLAYING", level.Manager._gameStatus);
        level.Wait(0.5f);
        Assert.Equal("VICTORY", level.Manager._gameStatus);
    }

    [Fact]
    public void TutorialStopsItsTimelineWhenThePlayerLoses()
    {
        Level level = Level.Tutorial();
        level.Wait(17);
        // Forcing health to zero at 17 s ends the game. The timeline then stops, so Switched[1]
        // stays off and only five dings are ever played.
        Engine.Set(level.Player.GetComponent<PlayerController>(), "_iHealth", 0f);
        level.Wait(100);
        Assert.Equal("GAMEOVER", level.Manager._gameStatus);
        Assert.False(level.Switched[1].activeSelf);
        Assert.Equal(5, Engine.Events.Count(e => e == "Messages sound ding"));
    }

    [Fact]
    public void ImpossibleLevelShowsItsTwoOpeningTextsAndClearsTheSecond()
    {
        Level level = Level.Impossible();
        // The first text is shown at 1.1 s, the second at 3.1 s, and the message is empty again by
        // 6.1 s.
        level.Wait(1.1f);
        Assert.Equal("This is the Impossible level", level.Message.text);
        level.Wait(2);
        Assert.Equal("800 POINTS TO BEAT ME", level.Message.text);
        level.Wait(3);
        Assert.Equal("", level.Message.text);
    }

    [Fact]
    public void CamShakeSetsTheShakeTrigger()
    {
        Level level = Level.Tutorial();
        level.Frame();
        level.Shake();
        Assert.Equal("Main Camera animation shake", Engine.Events.Last());
    }

    [Fact]
    public void GamesApiMethodImplIsMadeInTheVmBoundToTheClient()
    {
        GoogleApiClient client = new GoogleApiClient(JavaVM.NewObject("com/google/android/gms/common/api/GoogleApiClient"));
        Games_BaseGamesApiMethodImpl<Result> method = new Games_BaseGamesApiMethodImpl<Result>(client);
        (string className, object[] args) = JavaVM.Objects[(int)method.RawObject - 1];
        Assert.Equal("com/google/android/gms/games/Games$BaseGamesApiMethodImpl", className);
        Assert.Equal(new object[] { client.RawObject }, args);
    }
}
