/*
 * A time trigger that drives the ambient and fog render-settings animations. InitElement collects
 * the animations whose UseAnimation is set and initializes them with the level. Triggering starts
 * each one at the current gameplay time, UpdateTime advances them while triggered, and
 * ResetElement resets them. Until InitElement runs the list is empty, so the other calls affect
 * nothing.
 */
using System.Collections.Generic;
using Levels.Elements;
using UnityEngine;
using Utils;
using Utils.RenderSettingsUtils;

namespace Triggers
{
    public class RenderSettingsTrigger : TimeTrigger
    {
        [SerializeField]
        private RenderSettingsAmbientAnimation ambientAnimation;

        [SerializeField]
        private RenderSettingsFogAnimation fogAnimation;

        private List<RenderSettingsAnimationBase> animations = new List<RenderSettingsAnimationBase>();

        protected override void TriggeredThisFrame()
        {
            base.TriggeredThisFrame();

            for (int i = 0; i < animations.Count; i++)
            {
                // The start time comes from TimeController's gameplay time, not from a time passed
                // in.
                animations[i].StartAnimation(TimeController.instance.GamePlayTime);
            }
        }

        public override void UpdateTime(float time)
        {
            base.UpdateTime(time);
            // Animations advance only after the trigger has fired; before that they stay as
            // InitElement or ResetElement left them.
            if (IsTriggered)
            {
                for (int i = 0; i < animations.Count; i++)
                {
                    animations[i].UpdateAnimation(time);
                }
			}
        }

        public override void ResetElement()
        {
            base.ResetElement();

            for (int i = 0; i < animations.Count; i++)
            {
                animations[i].ResetAnimation();
            }
        }

        public override void InitElement(Levels.LevelBase level)
        {
            base.InitElement(level);
            BuildAnimationsList();

            for (int i = 0; i < animations.Count; i++)
            {
                animations[i].InitAnimation(level);
            }
        }

        private void BuildAnimationsList()
        {
            // The list is rebuilt from scratch, so calling InitElement again does not add an
            // animation twice.
            animations = new List<RenderSettingsAnimationBase>();

            if (ambientAnimation.UseAnimation)
            {
                animations.Add(ambientAnimation);
            }

            if (fogAnimation.UseAnimation)
            {
                animations.Add(fogAnimation);
            }
        }

    }
}
