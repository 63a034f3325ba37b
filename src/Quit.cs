/*
 * Quit confirmation panel: Yes exits the application, No hides the panel.
 */
using UnityEngine;

public class Quit : BaseMenu
{
	public void YesClicked()
    {
        Application.Quit();
    }

    public void NoClicked()
    {
        GameManager.Instance.quit.SetActive(false);
    }
}
