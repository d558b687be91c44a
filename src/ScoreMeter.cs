using UnityEngine;

/// <summary>
/// Sits on the object named GameManager and keeps the score: one point for each enemy that dies.
/// </summary>
public class ScoreMeter : MonoBehaviour
{
    public int score;

    public void addScore(string targetName)
    {
        score++;
    }
}
