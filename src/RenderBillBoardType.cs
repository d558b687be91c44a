/*
 * Declares three billboard render types, Normal, Horizontal and Vertical, from zero.
 */
using UnityEngine;

public enum RenderBillBoardType
{
    Normal,
    Horizontal,
    Vertical,
}
