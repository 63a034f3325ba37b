using UnityEngine;

/// <summary>
/// Holds the sound and music settings that SoundManager writes when they are toggled.
/// </summary>
public class GameStats : MonoBehaviour
{
    public bool IsSoundOn;
    public bool IsMusicOn;
}
