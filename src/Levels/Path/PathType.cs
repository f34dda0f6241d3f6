/*
 * Part kinds; HintsConfig picks sprites by it, and HeroBase completes on Ending.
 */
namespace Levels.Path
{
    public enum PathType
    {
        Normal,
        Left,
        Right,
        Jump,
        Ready,
        Stop,
        Stoped,
        Go,
        Ending
    }
}
