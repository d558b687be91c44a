/*
 * Declares three player positions, Position1 to Position3, valued zero to two.
 */
using UnityEngine;

public enum PlayerPosition
{
    Position1,
    Position2,
    Position3
}
