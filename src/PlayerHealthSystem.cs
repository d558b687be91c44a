using UnityEngine;

/// <summary>
/// Sits on the object named GameManager. Life is the life of the player's base, drained by the
/// enemies that attack it; bloodLife rises with each animal kill.
/// </summary>
public class PlayerHealthSystem : MonoBehaviour
{
    public float Life;
    public static float bloodLife;
}
