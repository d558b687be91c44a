/*
 * Declares three navigation modes, Third, Cockpit and None, from zero.
 */
using UnityEngine;

public enum NavMode
{
    Third,
    Cockpit,
    None
}
