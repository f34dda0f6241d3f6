/*
 * Selection button for one avatar type. Apply sets the user's avatar to typeToChange, and while
 * enabled it listens for avatar changes and shows the selected image only when the new type equals
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Hero.Character;

namespace UI.City.Menu
{
    public class CharacterAvatarChanger : MonoBehaviour
    {
        public CharacterAvatarType typeToChange;
        public Image selected;
        public ScrollRect scrollRect;

        public void Apply()
        {
            UserCharacterAvatar.instance.AvatarType = typeToChange;
        }

        void OnEnable()
        {
            UserCharacterAvatar.instance.OnAvatarChanged += AvatarChanged;
        }

        void OnDisable()
        {
            UserCharacterAvatar.instance.OnAvatarChanged -= AvatarChanged;
        }

        void AvatarChanged(CharacterAvatarType type)
        {
            selected.enabled = (type == typeToChange);
        }
    }
}
