using UnityEngine;

/// <summary>
/// Adds nothing to BaseMenu.
/// </summary>
public class ModeSelection : BaseMenu
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
