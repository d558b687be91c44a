using UnityEngine;

/// <summary>
/// The player's state that the units read: whether a rifle is picked, whether the game is paused,
/// and the count of enemy kills.
/// </summary>
public class CustomContoller : MonoBehaviour
{
    public static bool isRiflePicked;
    public static bool isGamePaused;
    public static int enemyCounter;
}
