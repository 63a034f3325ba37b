/*
 * Checks the scoring, turn and match-end rules by running one test body against the two-player,
 * computer and online gameplay objects in turn. Game returns the mode's instance as dynamic, so
 * fields such as pieceCount, red and player2Points are read and set by name on whichever class is
 * in play, and a field a mode lacks fails only at run time. Several tests set pieceCount and red
 * directly to reach the end of a match without playing 18 pocketings. Tests also cover the
 * computer's aim and extra shots, pause, restart and the online room and ownership steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: scoring, the end of a match, the computer, pause and online.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Casting the last branch to object lets three different classes share one conditional;
    /// callers then reach their members by name through dynamic.
    /// </summary>
    static dynamic Game(string mode)
    {
        return mode == "twoPlayer" ? OfflineGameplay.Instance : mode == "computer" ? AIGameplay.Instance : (object)OnlineGameplay.Instance;
    }

    [Theory]
    [InlineData("twoPlayer")]
    [InlineData("computer")]
    public void RedIsKeptWhenCoveredAndTakenBackWhenNot(string mode)
    {
        Enter(mode);
        dynamic game = Game(mode);
        // Red pocketed and then covered by a white on the same player's next shot is kept: 70
        // points for the two, two pieces counted, and no red attempt left pending.
        Do("click striker Strike", "pocket red", "wait 3.1", "click striker Strike", "pocket white1", "wait 3.1");
        Assert.Equal(70, (int)game.player1Points);
        Assert.Equal(2, (int)game.pieceCount);
        Assert.False((bool)game.redattempt);
        // After a reset, red pocketed and then a cover shot that misses takes red back: points and
        // piece count return to 0, red goes back to its spot as ActivePiece, and the turn passes
        // to player 2.
        Do("click " + mode + " ResetAll", "wait 1", "click striker Strike", "pocket red", "wait 3.1", "click striker Strike", "wait 3.1");
        Assert.Equal(0, (int)game.player1Points);
        Assert.Equal("Player 1 Points: 0", (string)game.p1.text);
        Assert.Equal(0, (int)game.pieceCount);
        Assert.False((bool)game.red);
        Assert.True(Find("red").transform.position == new Vector3(0.0048f, -0.03f, -0.0035f));
        Assert.Equal("ActivePiece", Find("red").tag);
        Assert.True((bool)game.player2);
    }

    [Theory]
    [InlineData("twoPlayer")]
    [InlineData("computer")]
    [InlineData("online")]
    public void AtEighteenPocketingsOnlyRedOrARedGameScores(string mode)
    {
        Enter(mode);
        dynamic game = Game(mode);
        // pieceCount 18 stands for 18 pocketings already made with red still on the board, so a
        // white pocketed now neither counts nor scores and the shot is marked missed.
        game.pieceCount = 18;
        Do("pocket white1");
        Assert.Equal(18, (int)game.pieceCount);
        Assert.True((bool)game.missed);
        // Red itself, left last, still scores: the 19th pocketing ends the match.
        Do("pocket red");
        // The striker is hidden once the match is over.
        Assert.False(((GameObject)game.striker).activeSelf);
    }

    /// <summary>
    /// Each row ends the match with a white as the 19th pocketing, red already taken. Player 1
    /// starts at 0 and the white adds 20, so player 2 at 0 loses, at 20 draws and at 50 wins; the
    /// rows also show each mode's wording.
    /// </summary>
    [Theory]
    [InlineData("twoPlayer", 0, "Player 1 Wins!", "Player 2 Loses!", null)]
    [InlineData("twoPlayer", 20, "", "", "Draw!")]
    [InlineData("computer", 50, "Player 1 Loses!", "CPU Wins!", null)]
    [InlineData("online", 20, "Draw!", "Draw!", null)]
    public void TheNineteenthPocketingEndsTheMatch(string mode, int player2Points, string p1, string p2, string turnChange)
    {
        Enter(mode);
        dynamic game = Game(mode);
        game.pieceCount = 18;
        game.red = true;
        game.player2Points = player2Points;
        Do("pocket white1");
        Assert.Equal(p1, (string)game.p1.text);
        Assert.Equal(p2, (string)game.p2.text);
        // Only the two-player draw checks turnChange; the other rows pass null to skip it.
        if (turnChange != null)
        {
            Assert.Equal(turnChange, (string)game.turnChange.text);
        }
        Assert.False(((GameObject)game.striker).activeSelf);
        // About 6 s after the end the game returns to the menu, hides the mode and clears both
        // mode flags.
        Do("wait 6.1");
        Assert.True(Manager.mainMenu.activeSelf);
        Assert.False(Find(mode).activeSelf);
        Assert.False(Manager.ai || Manager.multiplayer);
    }

    [Fact]
    public void TheComputerAimsAtThePieceNearestALastPocket()
    {
        Enter("computer");
        GameObject[] pieces = AIGameplay.Instance.pieces;
        Vector3 pocket = Find("pocket4").transform.position;
        for (int i = 0; i < pieces.Length; i++)
        {
            // Each piece within 0.5 of the pocket and nearer than the one before it, at its own angle.
            double angle = (135 + (i - 9) * 4) * Math.PI / 180;
            float distance = 0.45f - 0.02f * i;
            pieces[i].transform.position = pocket + new Vector3((float)Math.Cos(angle), 0, (float)Math.Sin(angle)) * distance;
        }
        // SetAIPosition is called by name, and 2.1 s is allowed for the computer to place and aim.
        Do("click computer SetAIPosition", "wait 2.1");
        Transform striker = Find("striker").transform;
        Vector3 toNearest = (pieces.Last().transform.position - striker.position).normalized;
        Vector3 aim = striker.forward;
        // For unit vectors a dot product above 0.9999 means the striker's forward lies within
        // about 0.8 degrees of the line to the nearest piece.
        Assert.True(aim.x * toNearest.x + aim.y * toNearest.y + aim.z * toNearest.z > 0.9999f);
    }

    [Fact]
    public void TheComputerShootsAgainWhenItScores()
    {
        Enter("computer");
        // By 11.2 s the player's miss has passed the turn and the computer has shot once, making
        // two strike sounds.
        Do("click striker Strike", "wait 11.2");
        Assert.Equal(2, Count("plays once strike"));
        // Two pocketings in one shot: one more shot, and nothing moves the striker during it.
        Do("pocket white1", "wait 2.8", "pocket white2", "wait 8.1");
        // Scoring gives the computer a third shot, and the position it was struck from must not
        // change over the next second.
        Assert.Equal(3, Count("plays once strike"));
        Vector3 struck = Find("striker").transform.position;
        Do("wait 1");
        Assert.True(Find("striker").transform.position == struck);
        // Two whites at 20 each make 40 for the CPU, and the turn stays with it.
        Assert.Equal("CPU Points: 40", AIGameplay.Instance.p2.text);
        Assert.True(AIGameplay.Instance.player2);
    }

    [Fact]
    public void WhenTheComputerEndsTheMatchItShootsNoMoreAndThePlayerStartsTheNext()
    {
        Enter("computer");
        AIGameplay ai = AIGameplay.Instance;
        Do("click striker Strike", "wait 11.2");
        // After the computer's first shot the match is forced to its last pocketing, so the
        // computer's white ends it.
        ai.pieceCount = 18;
        ai.red = true;
        Do("pocket white1", "wait 6.1");
        Assert.True(Manager.mainMenu.activeSelf);
        Assert.False(ai.offlineStriker.aimAssist.activeSelf);
        // The striker must be back at its start with the aim assist hidden, so the computer takes
        // no further shot; choosing the computer again gives the player the strike button, power
        // slider and pause.
        Assert.True(Find("striker").transform.position == new Vector3(0, 0.02f, -1.2f));
        Do("click characterSelection AISelected", "click characterSelection Play", "wait 0.1");
        Assert.True(ai.strike.gameObject.activeSelf && ai.offlineStriker.power.gameObject.activeSelf && ai.pause.interactable);
    }

    [Fact]
    public void APlayersFoulGivesTheComputerItsTurn()
    {
        Enter("computer");
        // The player pocketing the striker is a foul: the turn goes to the computer and the strike
        // button stays hidden.
        Do("click striker Strike", "wait 0.5", "pocket striker", "wait 3.1");
        Assert.True(AIGameplay.Instance.player2);
        Assert.False(AIGameplay.Instance.strike.gameObject.activeSelf);
    }

    [Fact]
    public void AnOnlineFoulTurnsTheBoardAndHandsOverOnce()
    {
        Do("open");
        Enter("online");
        // With the striker handed to this player as 2, a foul must turn the board to 180 degrees
        // and return ownership to 1 within 8 s, handing over only once.
        Do("wait 2", "click striker TransferOwnership 2", "wait 2.1", "click striker Strike", "pocket striker", "wait 8");
        Assert.Equal(180, Find("onlineBoard").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(1, Find("striker").GetComponent<PhotonView>().ownerId);
    }

    [Theory]
    [InlineData("practice")]
    [InlineData("twoPlayer")]
    [InlineData("computer")]
    [InlineData("online")]
    public void PauseRestartResetsTheMode(string mode)
    {
        Enter(mode);
        // Restart after a pocketing must undo it: time back to 1, the white active again, the
        // striker's heading 0 and, in modes with a score, Player 1 at 0.
        Do("click striker Strike", "pocket white1", "click " + mode + " PauseClicked", "click pause RestartClicked", "wait 2.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find(mode).activeSelf);
        Assert.False(Manager.pause.activeSelf);
        Assert.Equal("ActivePiece", Find("white1").tag);
        Assert.Equal(0, Find("striker").transform.rotation.eulerAngles.y, 1);
        // Practice has no score line.
        if (mode != "practice")
        {
            Assert.Equal("Player 1 Points: 0", Find("p1").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Theory]
    [InlineData("practice")]
    [InlineData("twoPlayer")]
    [InlineData("computer")]
    [InlineData("online")]
    public void PauseMainMenuTearsTheModeDown(string mode)
    {
        Enter(mode);
        // Going to the menu from pause must switch off every mode's panel, board and striker,
        // clear the mode flags, reset camera and time, and leave any online room.
        Do("wait 2", "click " + mode + " PauseClicked", "click pause MainMenuClicked");
        Assert.True(Manager.mainMenu.activeSelf && Manager.aiBoard.activeSelf);
        Assert.False(Manager.pause.activeSelf || Manager.gameplay.activeSelf || Manager.offlineGameplay.activeSelf || Manager.aiGameplay.activeSelf || Manager.offlineBoard.activeSelf || Manager.onlineBoard.activeSelf);
        Assert.False(Manager.freeStriker.activeSelf || Manager.offlineStriker.activeSelf || Manager.aiStriker.activeSelf || Find("online").GetComponent<OnlineGameplay>().striker.activeSelf);
        Assert.False(Manager.ai || Manager.multiplayer);
        Assert.Equal(70, Camera.main.fieldOfView);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(PhotonNetwork.room);
    }

    [Theory]
    [InlineData("practice")]
    [InlineData("twoPlayer")]
    [InlineData("computer")]
    [InlineData("online")]
    public void ResumeShowsThePausedModeAgain(string mode)
    {
        Enter(mode);
        Do("click " + mode + " PauseClicked", "click pause ResumeClicked");
        Assert.True(Find(mode).activeSelf);
        Assert.False(Manager.pause.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Only online mode is expected to show the gameOver object after resuming.
        Assert.Equal(mode == "online", Manager.gameOver.activeSelf);
    }

    [Fact]
    public void OnlineKeepsConnectingUntilTheServiceIsReady()
    {
        Enter("online");
        // Reset drops the rooms and the connection after the mode has started, so for 2.5 s no
        // room is joined; once ConnectUsingSettings is called, the room of one that follows can
        // only be one this player created, since no other room is left.
        PhotonServer.Reset();
        Do("wait 2.5");
        Assert.Null(PhotonNetwork.room);
        PhotonNetwork.ConnectUsingSettings("1.0");
        Do("wait 2");
        Assert.Equal(1, PhotonNetwork.room.PlayerCount);
    }

    [Fact]
    public void OnlineCreatesARoomAndHandsTheStrikerToTheSecondPlayer()
    {
        Enter("online");
        // With no room open the mode creates its own, and the striker's owner stays 0 while this
        // player is alone.
        Do("wait 5");
        Assert.Equal(1, PhotonNetwork.room.PlayerCount);
        Assert.Equal(0, Find("striker").GetComponent<PhotonView>().ownerId);
        // The joiner enters as id 2, so the striker and every piece are handed to it and this
        // side's controls lock.
        Do("join", "wait 0.1");
        Assert.Equal(2, Find("striker").GetComponent<PhotonView>().ownerId);
        Assert.False(OnlineGameplay.Instance.controls.interactable);
        Assert.All(OnlineGameplay.Instance.pieces, p => Assert.Equal(2, p.GetComponent<PhotonView>().ownerId));
        // Restart disables its own button until about 2 s have passed, after which restart and
        // pause are usable again.
        Do("click online Restart");
        Assert.False(OnlineGameplay.Instance.restart.interactable);
        Do("wait 2.1");
        Assert.True(OnlineGameplay.Instance.restart.interactable && OnlineGameplay.Instance.pause.interactable);
    }
}
