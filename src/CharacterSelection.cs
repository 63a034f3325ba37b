/*
 * Handles the opponent-choice panel. Picking computer or local multiplayer sets the matching
 * GameManager flag and shows that mode's character panel. It may also show an interstitial ad and
 * switches the camera to the game view. Play then reads those flags, computer first, to turn on
 * the board and gameplay panel and reset that mode's gameplay object. BackButton clears both
 * flags, so a later Play starts neither mode.
 */
using UnityEngine;
public class CharacterSelection : BaseMenu
{
    public GameObject ai,multiplayer;

    public Animation Anim;
    /// <summary>
    /// The games counter is shared with MultiplayerSelected and practice mode, so every third
    /// selection opens the rate prompt: going from 2 to 3 shows it and resets the count to 0.
    /// Multiplayer is not cleared here, so if both flags are set, Play's computer-first check
    /// decides.
    /// </summary>
    public void AISelected()
    {
        GameManager.Instance.games++;
        if (GameManager.Instance.games == 3)
        {
            GameManager.Instance.rateUs.SetActive(true);
            GameManager.Instance.games = 0;

        }
        GameManager.Instance.ai = true;
        GameManager.Instance.characterSelection.SetActive(true);
        multiplayer.SetActive(false);
        ai.SetActive(true);
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        FieldOfView.FindObjectOfType<FieldOfView>().SetGameView();
    }

    public void MultiplayerSelected()
    {
        GameManager.Instance.games++;
        if (GameManager.Instance.games == 3)
        {
            GameManager.Instance.rateUs.SetActive(true);
            GameManager.Instance.games = 0;

        }
        GameManager.Instance.multiplayer = true;
        GameManager.Instance.characterSelection.SetActive(true);
        ai.SetActive(false);
        multiplayer.SetActive(true);
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        FieldOfView.FindObjectOfType<FieldOfView>().SetGameView();
    }

    /// <summary>
    /// If neither flag is set, only the selection panel is hidden.
    /// </summary>
    public void Play()
    {
        GameManager.Instance.characterSelection.SetActive(false);
        if(GameManager.Instance.ai==true)
        {
            GameManager.Instance.offlineGameplay.SetActive(false);
            GameManager.Instance.mainMenu.SetActive(false);
            GameManager.Instance.aiGameplay.SetActive(true);
            GameManager.Instance.aiBoard.SetActive(true);
            if(AIGameplay.Instance!=null)
            {
                AIGameplay.Instance.striker.SetActive(true);
                AIGameplay.Instance.ResetAll();
            }
        }
        else if(GameManager.Instance.multiplayer==true)
        {
            GameManager.Instance.aiBoard.SetActive(false);
            GameManager.Instance.mainMenu.SetActive(false);
            GameManager.Instance.offlineGameplay.SetActive(true);
            GameManager.Instance.offlineBoard.SetActive(true);
            if (OfflineGameplay.Instance != null)
            {
                OfflineGameplay.Instance.striker.SetActive(true);
                OfflineGameplay.Instance.ResetAll();
            }
        }
    }

    public void BackButton()
    {
        GameManager.Instance.characterSelection.SetActive(false);
        GameManager.Instance.ai = false;
        GameManager.Instance.multiplayer = false;
        FieldOfView.FindObjectOfType<FieldOfView>().SetMenuView();
    }


}
