namespace Levels.Elements
{
    /// <summary>
    /// A level part that LevelBase finds among its children at Awake and drives through the
    /// level's lifecycle.
    /// </summary>
    public interface IElement
    {
        void InitElement(LevelBase level);

        void ResetElement();

        void StartElement(float time);

        void StopElement();

        void UpdateTime(float time);

        void LevelPaused();

        void LevelResumed();

        void LevelExited();
    }
}
