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
        public static void LoadHomePage()
        {
            SceneManager.LoadScene(HomePageSceneName);
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
