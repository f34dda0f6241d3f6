/*
 * Moves on from a finished level: it calls NextLevel on the level base, then loads the scene in
 * levelsSettings at the active build index plus one. For example, build index 3 loads entry 4 if
 * it exists, and the home page otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Levels;
using Utils.SceneMagement;

public class LoadNextLevelButton : MonoBehaviour
{

    public LevelSettings[] levelsSettings;
    public LevelBase _levelBase;
    private int currSceneIndex;

    void Start()
    {
        currSceneIndex = SceneManager.GetActiveScene().buildIndex;
    }
    public void LoadLevel()
    {
        _levelBase.NextLevel();
        if (levelsSettings != null && currSceneIndex + 1 < levelsSettings.Length)
        {
            GameSceneManagement.LoadScene(levelsSettings[currSceneIndex + 1].SceneName);
        }
        else
        {
            GameSceneManagement.LoadHomePage();
        }
    }
}
