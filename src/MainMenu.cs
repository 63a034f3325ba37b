/*
 * Runs the main menu panel: on start it shows its panel and the computer board and logs an
 * analytics event. Its buttons open instructions or settings, and start online or practice play by
 * swapping GameManager panels and flags. Others open the store rating page or begin the remove-ads
 * purchase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : BaseMenu
{    
    public GameObject panel;
    private void Start()
    {
        panel.SetActive(true);
        GameManager.Instance.aiBoard.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Main Menu");

    }
    private void Update()
    {
        // While this component is active, Escape quits at any time, showing an interstitial first
        // unless ads were removed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameManager.Instance.AdsRemoved=="False")
            {
                ConsoliAds.Instance.ShowInterstitial(0);
            }
            Application.Quit();   
        }
    }
    public void InstructionsClicked()
    {
        GameManager.Instance.mainMenu.SetActive(false);
        GameManager.Instance.instructions.SetActive(true);
    }

    public void SettingsClicked()
    {
        GameManager.Instance.settings.SetActive(true);
    }

    public void OnlineModeClicked()
    {
        GameManager.Instance.mainMenu.SetActive(false);
        GameManager.Instance.onlineGameplay.SetActive(true);
        GameManager.Instance.multiplayer = true;
        GameManager.Instance.onlineBoard.SetActive(true);
        GameManager.Instance.gameOver.SetActive(true);
        // When no online instance is registered yet, the striker and reset steps are skipped.
        if (OnlineGameplay.Instance != null)
        {
            OnlineGameplay.Instance.striker.SetActive(true);
            OnlineGameplay.Instance.ResetAll();
        }
    }

    public void PracticeModeClicked()
    {
        // Shares the every-third-selection rate prompt counter with the character selection
        // buttons. Multiplayer is cleared so that other scripts treat this as single-player
        // practice.
        GameManager.Instance.games++;
        if (GameManager.Instance.games == 3)
        {
            GameManager.Instance.rateUs.SetActive(true);
            GameManager.Instance.games = 0;

        }
        GameManager.Instance.aiBoard.SetActive(false);
        GameManager.Instance.mainMenu.SetActive(false);
        GameManager.Instance.gameplay.SetActive(true);
        GameManager.Instance.multiplayer = false;
        GameManager.Instance.offlineBoard.SetActive(true);
        if(Gameplay.Instance!=null)
        {
            Gameplay.Instance.striker.SetActive(true);
            Gameplay.Instance.ResetAll();
        }
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        FieldOfView.FindObjectOfType<FieldOfView>().SetGameView();
    }

    public void RateUsBtnCallBack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dratanor.laser.caram.star");

    }

    public void RemoveAdsBtnCallBack()
    {
        InAppPurchases.Instance.purchaseRemoveAds();

    }
}
