/*
 * Plays the game through Play's command helpers and checks what a player would see: which panels
 * are active, the striker's pose and speed, scores and turn text, and the lines the game and the
 * service stubs wrote to the captured log. Every test starts from the fresh host that Play's
 * constructor builds, so what one test changes is only checked within it. Timings in the wait
 * commands are chosen just past the game's delays, such as 3.1 s for the 3 s turn check. The
 * purchase test calls the store listener directly, since the Purchasing stub never completes a
 * payment.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One short test for each job a player can do, in the order of the jobs list.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartShowsTheMenuOverTheComputerBoard()
    {
        // Before any command the menu is expected over the computer's board with the menu music
        // playing; "OnInitialized: PASS" appears at once because the Purchasing stub answers
        // Initialize inside the call.
        Assert.True(Manager.mainMenu.activeSelf);
        Assert.True(Manager.aiBoard.activeSelf);
        Assert.Equal("mainMenuBGM", host.scene.sound.BGM.clip.name);
        Assert.True(host.scene.sound.BGM.isPlaying);
        Assert.Contains("analytics: Main Menu", Log);
        Assert.Contains("OnInitialized: PASS", Log);
    }

    [Fact]
    public void BackKeyOnTheMenuShowsAnAdAndQuits()
    {
        // Escape stands for the Android back button; on the menu it must both show the
        // interstitial for scene index 0 and ask the engine to quit.
        Do("key escape");
        Assert.Contains("ads: interstitial 0", Log);
        Assert.Contains("analytics: Exit Game", Log);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void InstructionsOpenAndClose()
    {
        // Each click command names an object and the method its button calls, so panels are
        // switched exactly as the buttons would switch them.
        Do("click mainMenu InstructionsClicked");
        Assert.False(Manager.mainMenu.activeSelf);
        Assert.True(Manager.instructions.activeSelf);
        Do("click instructions CloseClicked");
        Assert.False(Manager.instructions.activeSelf);
        Assert.True(Manager.mainMenu.activeSelf);
    }

    [Fact]
    public void SettingsToggleSoundAndMusic()
    {
        // GameStats is read from the manager's object so the saved flags can be checked alongside
        // the audio sources.
        GameStats stats = Manager.GetComponent<GameStats>();
        Do("click mainMenu SettingsClicked", "click SoundManager ToggleSound false", "click SoundManager ToggleMusic false");
        Assert.True(Manager.settings.activeSelf);
        // Sound off must silence the one-shot source and music off the background source; turning
        // sound back on is checked on the looping source, so all three sources are covered.
        Assert.Equal(0, host.scene.sound.oneshot.volume);
        Assert.Equal(0, host.scene.sound.BGM.volume);
        Assert.False(stats.IsSoundOn || stats.IsMusicOn);
        Do("click SoundManager ToggleSound true", "click SoundManager ToggleMusic true");
        Assert.Equal(1, host.scene.sound.loop.volume);
        Assert.Equal(1, host.scene.sound.BGM.volume);
        Assert.True(stats.IsSoundOn && stats.IsMusicOn);
    }

    [Fact]
    public void QuitPanelNoHidesYesQuits()
    {
        // The quit panel is shown with SetActive rather than through a button, so No and Yes are
        // tested on their own.
        Do("click quit SetActive true", "click quit NoClicked");
        Assert.False(Manager.quit.activeSelf);
        Assert.False(Engine.QuitRequested);
        Do("click quit YesClicked");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RateUsShowsOnEveryThirdGameStarted()
    {
        // Practice, then choosing two players, then choosing the computer make three starts, even
        // though the two-player choice is backed out before Play; the third shows the rate panel
        // and the counter goes back to 0.
        Enter("practice");
        Do("click practice PauseClicked", "click pause MainMenuClicked", "click characterSelection MultiplayerSelected", "click characterSelection BackButton");
        Assert.False(Manager.rateUs.activeSelf);
        Do("click characterSelection AISelected");
        Assert.True(Manager.rateUs.activeSelf);
        Assert.Equal(0, Manager.games);
        Do("click mainMenu RateUsBtnCallBack", "click GameManager RateUsBtnCallBack");
        Assert.Equal(2, Count("application: open https://"));
    }

    [Fact]
    public void RemoveAdsIsUnpaidUntilAPurchaseIsProcessed()
    {
        // With the Purchasing stub, buying fails at once and the game refuses a restore on this
        // platform, so ads stay on.
        Do("click mainMenu RemoveAdsBtnCallBack", "click GameManager RestorePurchases");
        Assert.Contains("OnPurchaseFailed: FAIL", Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Log);
        // AdsRemoved is compared as the text "False" or "True".
        Assert.Equal("False", Manager.AdsRemoved);
        InAppPurchases store = Manager.GetComponent<InAppPurchases>();
        // ProcessPurchase is called as a store would call it after payment; only the remove-ads id
        // may flip the flag, so another id first leaves it "False".
        store.ProcessPurchase(new PurchaseEventArgs(new Product("another.product", true)));
        Assert.Equal("False", Manager.AdsRemoved);
        store.ProcessPurchase(new PurchaseEventArgs(new Product(InAppPurchases.SKU_PURCHASE_REMOVEADS, true)));
        Assert.Equal("True", Manager.AdsRemoved);
        // With ads removed, neither ending a game to the menu nor the back key may show an
        // interstitial, so no such line appears anywhere in the log.
        Enter("practice");
        Do("click practice PauseClicked", "click pause MainMenuClicked", "click characterSelection AISelected", "key escape");
        Assert.DoesNotContain("ads: interstitial", Log);
    }

    [Fact]
    public void PracticeAimsStrikesOnceAndParksPocketedPieces()
    {
        Enter("practice");
        GameObject striker = Find("striker");
        Assert.True(striker.activeInHierarchy);
        // Practice narrows the camera to 60 degrees; the menu's 70 is checked elsewhere.
        Assert.Equal(60, Camera.main.fieldOfView);
        // The sliders map to the striker as the asserts show: power 0.4 to a thrust of 200,
        // position 0.3 to x = -0.3 with the sign flipped, and rotation 270 to a heading of 90
        // degrees.
        Do("slide power 0.4", "slide position 0.3", "slide rotation 270");
        Assert.Equal(200, striker.GetComponent<Striker>().thrust, 3);
        Assert.Equal(-0.3f, striker.transform.position.x, 3);
        Assert.Equal(90, striker.transform.rotation.eulerAngles.y, 1);
        // Strike is clicked twice but only one shot may happen: the striker drops to y = -0.04,
        // its speed is one fixed step of thrust, 200 × fixedDeltaTime, and one strike sound is
        // logged.
        Do("click striker Strike", "click striker Strike");
        Assert.Equal(-0.04f, striker.transform.position.y, 3);
        Assert.Equal(200 * Time.fixedDeltaTime, striker.GetComponent<Rigidbody>().velocity.magnitude, 3);
        // A pocketed piece is parked at the rails' position and retagged InactivePiece.
        Do("pocket white1");
        Assert.True(Find("white1").transform.position == Find("rails").transform.position);
        Assert.Equal("InactivePiece", Find("white1").tag);
        GameObject black1 = Find("black1");
        Vector3 home = black1.transform.position;
        // A piece knocked off the board to (3, 0, 3) must be back at its starting spot within 0.1
        // s with its collider enabled.
        black1.transform.position = new Vector3(3, 0, 3);
        Do("out black1", "wait 0.1");
        Assert.True(black1.transform.position == home);
        Assert.True(black1.GetComponent<MeshCollider>().enabled);
        // After ResetAll and 1 s the striker can be struck again, making the second strike sound
        // in total.
        Do("click practice ResetAll", "wait 1", "click striker Strike");
        Assert.Equal(2, Count("plays once strike"));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void TwoPlayersPassTheTurnOnAMissAndKeepItOnAPocket()
    {
        Enter("twoPlayer");
        OfflineGameplay game = OfflineGameplay.Instance;
        // A shot that pockets nothing passes the turn at the 3 s check: player 2, with the turn
        // box and its text showing.
        Do("click striker Strike", "wait 3.1");
        Assert.True(game.player2);
        Assert.True(game.turnBox.activeSelf);
        Assert.Equal("Player 2's Turn", game.turnChange.text);
        // Three seconds later the board has turned 180 degrees for player 2 and the box is gone.
        Do("wait 3");
        Assert.Equal(180, Find("board").transform.rotation.eulerAngles.y, 1);
        Assert.False(game.turnBox.activeSelf);
        // Pocketing a white on one's own shot keeps the turn and adds 20 points.
        Do("click striker Strike", "pocket white1", "wait 3.1");
        Assert.True(game.player2);
        Assert.Equal("Player 2 Points: 20", game.p2.text);
        // A foul during player 2's shot: the turn passes and stays past the shot's 3 s check.
        Do("wait 1", "click striker Strike", "pocket striker", "wait 3.1");
        Assert.Contains("plays once foul", Log);
        Assert.True(game.player1);
    }

    [Fact]
    public void TheComputerPlaysAfterThePlayersMiss()
    {
        Enter("computer");
        AIGameplay ai = AIGameplay.Instance;
        // After the player's miss the computer's turn hides the strike button and power slider and
        // disables pause.
        Do("click striker Strike", "wait 3.1");
        Assert.True(ai.player2);
        Assert.False(ai.strike.gameObject.activeSelf || ai.offlineStriker.power.gameObject.activeSelf);
        Assert.False(ai.pause.interactable);
        // Within 8 s the computer has taken its own shot, the second strike sound; 3.1 s later,
        // with nothing pocketed, the turn and controls are back with player 1.
        Do("wait 8");
        Assert.Equal(2, Count("plays once strike"));
        Do("wait 3.1");
        Assert.True(ai.player1);
        Assert.True(ai.strike.gameObject.activeSelf && ai.pause.interactable);
        // Restart clears the score after about 2 s.
        Do("click computer Restart", "wait 2.1");
        Assert.Equal("Player 1 Points: 0", ai.p1.text);
    }

    [Fact]
    public void OnlineJoinsARoomAndTakesTurnsWithTheOtherPlayer()
    {
        Do("open");
        Enter("online");
        Do("wait 2");
        OnlineGameplay game = OnlineGameplay.Instance;
        PhotonView view = Find("striker").GetComponent<PhotonView>();
        // Room ids count up from 1 as players enter: the other player who opened the room is 1 and
        // this player 2, so transferring ownership to 2 hands the striker here and unlocks the
        // controls.
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
        Assert.False(game.controls.interactable);
        Do("click striker TransferOwnership 2", "wait 2.1");
        Assert.True(game.controls.interactable);
        Assert.True(game.player2);
        // This player is player 2 in the match, so a pocketed white scores 20 for player 2 and
        // none for player 1.
        Do("slide power 0.4", "slide rotation 270", "click striker Strike", "pocket white1", "wait 3.1");
        Assert.Equal("Player 2 Points: 20", game.p2.text);
        Assert.Equal("Player 1 Points: 0", game.p1.text);
        // A miss hands the turn back: within 7 s the online board turns 180 degrees, the owner
        // returns to 1 and the controls lock.
        Do("click striker Strike", "wait 7");
        Assert.Equal(180, Find("onlineBoard").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(1, view.ownerId);
        Assert.False(game.controls.interactable);
        Do("click striker TransferOwnership 2", "wait 2.1");
        Assert.True(game.controls.interactable);
        // A second hand-over and pocketing brings player 2 to 40, two whites at 20 each.
        Do("click striker Strike", "pocket white2", "wait 3.1");
        Assert.Equal("Player 2 Points: 40", game.p2.text);
        Assert.Equal("Player 1 Points: 0", game.p1.text);
        // Quitting leaves the room, which in the stub sets PhotonNetwork.room to null, and brings
        // back the menu.
        Do("click online QuitClicked");
        Assert.Null(PhotonNetwork.room);
        Assert.True(Manager.mainMenu.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        Enter("twoPlayer");
        // Pausing just after a strike stops time, so during the 5 s wait the 3 s turn check never
        // runs and player 1 keeps the turn; the pause also shows interstitial 3. After resuming,
        // the check runs and the turn passes.
        Do("click striker Strike", "click twoPlayer PauseClicked", "wait 5");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Manager.pause.activeSelf);
        Assert.Contains("ads: interstitial 3", Log);
        Assert.True(OfflineGameplay.Instance.player1);
        Do("click pause ResumeClicked", "wait 3.1");
        Assert.True(OfflineGameplay.Instance.player2);
    }

    [Fact]
    public void CharacterSelectionBackClearsBothModes()
    {
        // Backing out of character selection clears both mode flags and puts the camera back to 70
        // degrees.
        Do("click characterSelection AISelected", "click characterSelection BackButton");
        Assert.False(Manager.characterSelection.activeSelf);
        Assert.False(Manager.ai || Manager.multiplayer);
        Assert.Equal(70, Camera.main.fieldOfView);
    }

    [Fact]
    public void TouchDragsThePlayerTokenKeepingTheGrabOffset()
    {
        // The token moves by the drag rather than to the finger: grabbed at (950, 950) and dragged
        // 100 pixels down and left, it must end at the asserted point, keeping the offset from
        // where it was grabbed.
        Do("touch began 950 950", "touch moved 850 850", "touch ended 850 850");
        Assert.True(Find("token").transform.position == new Vector3(1.7f, 0.5f, 1.7f));
    }

    [Fact]
    public void TouchOnTheBoardAimsTheStrikerButNotOverControls()
    {
        // A touch at (100, 50) lies over the controls and must neither show the aim assist nor
        // turn the striker; one at (500, 800) shows it while held, turns the striker to 180
        // degrees when moved, and hides it on release.
        Enter("practice");
        GameObject striker = Find("striker");
        Do("touch began 100 50", "touch moved 100 50");
        Assert.False(Find("aimAssist").activeSelf);
        Assert.Equal(0, striker.transform.rotation.eulerAngles.y, 1);
        Do("touch began 500 800");
        Assert.True(Find("aimAssist").activeSelf);
        Do("touch moved 500 800");
        Assert.Equal(180, striker.transform.rotation.eulerAngles.y, 1);
        Do("touch ended 500 800");
        Assert.False(Find("aimAssist").activeSelf);
    }

    [Fact]
    public void PointerTurnsTheObjectByTheChangeOfAngle()
    {
        // The pointer moves from (160, 940) to (60, 1040) between the down and held calls; the
        // object must turn by the change in angle, 90 degrees about z.
        Do("mouse 160 940", "click rotator InputIsDown", "mouse 60 1040", "click rotator InputIsHeld");
        Assert.Equal(90, Find("rotator").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void InterstitialAdIsDestroyedOnFinalisationOnlyWithAnId()
    {
        // The ad reads zone_id and expired from the Hashtable; the text "true" must give Expired
        // as true.
        AdColony.InterstitialAd ad = new AdColony.InterstitialAd(new Hashtable { { "zone_id", "zone" }, { "expired", "true" }, { "id", "ad7" } });
        Assert.Equal("zone", ad.ZoneId);
        Assert.True(ad.Expired);
        // Drop makes two ads nothing keeps, one with an id and one from null; after collection
        // only the one with an id may be destroyed, so exactly one "destroyed" line appears.
        // Finalisers run on the runtime's own thread, and the 0.1 s wait gives the engine's loop a
        // frame before the log is read.
        Drop(new Hashtable { { "id", "ad8" } });
        Drop(null);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Do("wait 0.1");
        Assert.Equal(1, Count("destroyed"));
        Assert.Contains("ads: ad ad8 destroyed", Log);
        // KeepAlive holds the first ad until here, so only the two dropped ads can be finalised by
        // the collection above.
        GC.KeepAlive(ad);
    }

    /// <summary>
    /// NoInlining keeps each new ad inside its own call frame, so no reference to it remains in the
    /// test's frame when GC.Collect runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Drop(Hashtable values)
    {
        new AdColony.InterstitialAd(values);
    }
}
