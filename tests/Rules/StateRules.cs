/*
 * Checks the GameController state change and the user avatar choice, both reached through shared
 * instances. A state change first raises OnGameStateWillChange with the current state, the next
 * state and a ref flag that can veto it. Only if no handler sets the flag is the new state stored,
 * and then OnGameStateChangedEvent is raised with CurrentGameState already updated. Handlers are
 * removed before the asserts, so a failing assert cannot leave them attached.
 */
using System.Collections.Generic;
using Hero.Character;
using Xunit;

namespace Tests.Rules
{
    public class StateRules
    {
        public StateRules() { TestSupport.CleanWorld(); }

        [Fact]
        public void VetoedChangeKeepsStateAndRaisesNothing()
        {
            GameController gc = GameController.Instance;
            // Sets a known starting state first, since the controller instance is shared.
            gc.SetGameState(GameState.TAP_TO_PLAY);
            int changed = 0;
            // Setting prevent to true vetoes the change.
            GameController.GameStateWillChange veto = (GameState current, GameState next, ref bool prevent) => prevent = true;
            GameController.GameStateChangedEvent count = (state, args) => changed++;
            gc.OnGameStateWillChange += veto;
            gc.OnGameStateChangedEvent += count;
            gc.SetGameState(GameState.GAMEPLAY);
            gc.OnGameStateWillChange -= veto;
            gc.OnGameStateChangedEvent -= count;
            Assert.Equal(GameState.TAP_TO_PLAY, gc.CurrentGameState);
            Assert.Equal(0, changed);
        }

        [Fact]
        public void ChangeIsAskedThenStoredAndAnnounced()
        {
            GameController gc = GameController.Instance;
            gc.SetGameState(GameState.TAP_TO_PLAY);
            var seen = new List<string>();
            GameController.GameStateWillChange ask = (GameState current, GameState next, ref bool prevent) => seen.Add("will " + current + ">" + next);
            GameController.GameStateChangedEvent told = (state, args) => seen.Add("changed " + state + " " + gc.CurrentGameState);
            gc.OnGameStateWillChange += ask;
            gc.OnGameStateChangedEvent += told;
            gc.SetGameState(GameState.GAMEPLAY);
            gc.OnGameStateWillChange -= ask;
            gc.OnGameStateChangedEvent -= told;
            // The will-change event sees the old state, while the changed event already reads
            // GAMEPLAY from CurrentGameState.
            Assert.Equal(new[] { "will TAP_TO_PLAY>GAMEPLAY", "changed GAMEPLAY GAMEPLAY" }, seen);
        }

        [Fact]
        public void AvatarChoiceIsStoredAndAnnounced()
        {
            var seen = new List<CharacterAvatarType>();
            UserCharacterAvatar.AvatarChanged note = seen.Add;
            UserCharacterAvatar.instance.OnAvatarChanged += note;
            // Setting AvatarType raises OnAvatarChanged once with the new type, and the property
            // then reads it back.
            UserCharacterAvatar.instance.AvatarType = CharacterAvatarType.Robot;
            UserCharacterAvatar.instance.OnAvatarChanged -= note;
            Assert.Equal(new[] { CharacterAvatarType.Robot }, seen);
            Assert.Equal(CharacterAvatarType.Robot, UserCharacterAvatar.instance.AvatarType);
        }
    }
}
