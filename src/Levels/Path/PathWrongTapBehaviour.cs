namespace Levels.Path
{
    /// <summary>
    /// What an early tap on a part does: jump to its wrong path, only close the indicators, or
    /// jump to its omitted path.
    /// </summary>
    public enum PathWrongTapBehaviour
    {
        JumpToWrongPath,
        CloseIndicatorsOnly,
        JumpToOmmitedPath
    }
}
