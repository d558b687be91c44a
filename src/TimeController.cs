using UnityEngine;

/// <summary>
/// Keeps the kills of the round that the game's screens count: animals (AnimalController) and
/// police units (Shooter).
/// </summary>
public class TimeController : MonoBehaviour
{
    public static int animalCounter;
    public static int policeCounter;
}
