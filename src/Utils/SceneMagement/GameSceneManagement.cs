using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utils.SceneMagement
{
    public class GameSceneManagement
    {
        /// <summary>
        /// Must match the menu scene's name in the build settings.
        /// </summary>
        const string HomePageSceneName = "Menu";
        /// <summary>
        /// The menu is entered as a state change once its scene has loaded, so its objects hear it.
        /// </summary>
        public static void LoadHomePage()
        {
            SceneManager.sceneLoaded -= OnHomePageLoaded;
            SceneManager.sceneLoaded += OnHomePageLoaded;
            SceneManager.LoadScene(HomePageSceneName);
        }

        static void OnHomePageLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnHomePageLoaded;
            GameController.Instance.SetGameState(GameState.MENU);
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
