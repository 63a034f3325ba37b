using UnityEngine;

public class Pause : BaseMenu
{
    // Use this for initialization
    void Start()
    {

    }

    public void ResumeClicked()
    {
        // timeScale is restored first so physics and waiting coroutines run again.
        Time.timeScale = 1;
        GameManager.Instance.pause.SetActive(false);
        
        // Only the first match in this order is re-shown. Practice and online are found by their
        // shown striker, since their pause hides their panel; online also re-shows gameOver, as it
        // does on entry.
        if (GameManager.Instance.offlineGameplay.activeSelf == true)
        {
            GameManager.Instance.offlineGameplay.SetActive(true);
        }
        else if (Gameplay.Instance != null && Gameplay.Instance.striker.activeSelf == true)
        {
            GameManager.Instance.gameplay.SetActive(true);
        }
        else if (OnlineGameplay.Instance != null && OnlineGameplay.Instance.striker.activeSelf == true)
        {
            GameManager.Instance.onlineGameplay.SetActive(true);
            GameManager.Instance.gameOver.SetActive(true);
        }
        else if (GameManager.Instance.aiGameplay.activeSelf == true)
        {
            GameManager.Instance.aiGameplay.SetActive(true);
        }
    }

    /// <summary>
    /// Tears down every mode; each flag is cleared only when that mode's Instance exists.
    /// </summary>
    public void MainMenuClicked()
    {
        Time.timeScale = 1;
        GameManager.Instance.pause.SetActive(false);
        GameManager.Instance.gameplay.SetActive(false);
        GameManager.Instance.offlineGameplay.SetActive(false);
        GameManager.Instance.aiGameplay.SetActive(false);

        if (Gameplay.Instance != null)
        {
            Gameplay.Instance.striker.SetActive(false);
        }
        if (OfflineGameplay.Instance != null)
        {
            OfflineGameplay.Instance.striker.SetActive(false);
            GameManager.Instance.multiplayer = false;
        }
        if (OnlineGameplay.Instance != null)
        {
            GameManager.Instance.multiplayer = false;
            OnlineGameplay.Instance.striker.SetActive(false);
            // Leaves the Photon room so the online match ends for this player.
            PhotonNetwork.LeaveRoom();
        }

        if (AIGameplay.Instance != null)
        {
            AIGameplay.Instance.striker.SetActive(false);
            GameManager.Instance.ai = false;
        }
        GameManager.Instance.offlineStriker.SetActive(false);
        GameManager.Instance.aiStriker.SetActive(false);
        GameManager.Instance.freeStriker.SetActive(false);
        GameManager.Instance.mainMenu.SetActive(true);
        GameManager.Instance.offlineBoard.SetActive(false);
        GameManager.Instance.onlineBoard.SetActive(false);
        // Brings back the menu backdrop, as MainMenu.Start does.
        GameManager.Instance.aiBoard.SetActive(true);
        FieldOfView.FindObjectOfType<FieldOfView>().SetMenuView();
    }

    public void RestartClicked()
    {
        Time.timeScale = 1;
        // Same order as CharacterSelection.Play: computer first, then multiplayer, otherwise
        // practice. Online, found by its shown striker as in ResumeClicked, comes before
        // multiplayer, which it also sets; its panel is shown first, as its own Restart runs on it.
        if (GameManager.Instance.ai == true)
        {
            AIGameplay.Instance.ResetAll();
            GameManager.Instance.aiGameplay.SetActive(true);
        }
        else if (OnlineGameplay.Instance != null && OnlineGameplay.Instance.striker.activeSelf == true)
        {
            GameManager.Instance.onlineGameplay.SetActive(true);
            GameManager.Instance.gameOver.SetActive(true);
            OnlineGameplay.Instance.Restart();
        }
        else if(GameManager.Instance.multiplayer==true)
        {
            OfflineGameplay.Instance.ResetAll();
            GameManager.Instance.offlineGameplay.SetActive(true);
        }
        else
        {
            GameManager.Instance.gameplay.SetActive(true);
            Gameplay.Instance.ResetAll();
        }
        GameManager.Instance.pause.SetActive(false);
    }

    public void SettingsClicked()
    {
        GameManager.Instance.settings.SetActive(true);
    }
}
