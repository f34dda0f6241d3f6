using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Keeps the player's data in PlayerPrefs; every Save is written to disk at once.
    /// </summary>
    public class UserDataManager
    {
        private static UserDataManager _instance;
        public static UserDataManager Instance {
            get {
                if (_instance == null) {
                    _instance = new UserDataManager();
                }
                return _instance;
            }
        }

        public float LoadFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public int LoadInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// A flag is a float above zero.
        /// </summary>
        public bool LoadBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue ? 1f : 0f) > 0f;
        }

        public void Save(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
