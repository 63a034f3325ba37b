using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Closing hides this panel and shows the main menu again.
/// </summary>
public class Instructions : BaseMenu
{
    public void CloseClicked()
    {
        GameManager.Instance.instructions.SetActive(false);
        GameManager.Instance.mainMenu.SetActive(true);
    }
}
