using Utils;

namespace Hero.Character
{
    /// <summary>
    /// Plain singleton holding the avatar the player chose, stored with the user data.
    /// </summary>
    public class UserCharacterAvatar
    {
        public delegate void AvatarChanged(CharacterAvatarType type);

        private const string AvatarTypeDataName = "_CharacterAvatarType";

        private static UserCharacterAvatar _instance;
        public static UserCharacterAvatar instance {
            get {
                if (_instance == null) {
                    _instance = new UserCharacterAvatar();
                }
                return _instance;
            }
        }

        public event AvatarChanged OnAvatarChanged;

        /// <summary>
        /// Setting saves the type and raises OnAvatarChanged, even when it is the same type.
        /// </summary>
        public CharacterAvatarType AvatarType {
            get {
                return (CharacterAvatarType)UserDataManager.Instance.LoadInt(AvatarTypeDataName, 0);
            }
            set {
                UserDataManager.Instance.Save(AvatarTypeDataName, (int)value);
                if (OnAvatarChanged != null) {
                    OnAvatarChanged(value);
                }
            }
        }
    }
}
