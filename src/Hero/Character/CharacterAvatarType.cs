/*
 * Saved as its int value; Boy, 0, is the unsaved default.
 */
namespace Hero.Character
{
    public enum CharacterAvatarType
    {
        Boy,
        Girl,
        Robot
    }
}
