/*
 * Declares seven alignments: None, four corners, middle top and bottom.
 */
namespace HWRcomponent {
    public enum Alignment 
    {
        None,
        LeftTop,
        RightTop,
        LeftBot,
        RightBot,
        MiddleTop,
        MiddleBot
    }
}
