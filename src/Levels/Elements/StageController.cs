/*
 * One stage in a sequence of visual stages. When its trigger time is reached it applies its
 * material settings, then blends fog from the previous stage's values to its own over Duration
 * seconds of level time. Once the blend ends it applies its own values. StagesController links in
 * the previous stage.
 */
using Levels.Elements.ElementsTriggers;
using UnityEngine;
using Utils;
using Utils.MaterialUtils;

namespace Levels.Elements
{
    public class StageController : ElementTrigger
    {
        [SerializeField] float Duration;
        [SerializeField] MaterialSetting[] MaterialSettings;

        [SerializeField] RenderSettingsValues fogSettings;

        bool finished;

        StageController previousStageController;

        protected override void Triggered()
        {
            for (int i = 0; i < MaterialSettings.Length; i++)
            {
                MaterialSettings[i].Apply();
            }

            if (previousStageController != null)
            {
                RenderSettingsValues.PrepareSettingsForLerp(previousStageController.fogSettings, fogSettings);
            }
        }

        public void InitStageController(StagesController stagesController, StageController prev, StageController next)
        {
            previousStageController = prev;
        }

        public override void ResetElement()
        {
            finished = false;
            base.ResetElement();
        }

        public override void UpdateTime(float time)
        {
            base.UpdateTime(time);
            if (!finished && triggered)
            {
                // Example: TriggerTime 10, Duration 4 and time 11 give a blend factor of 0.25.
                // From time 14 on, or when there is no previous stage, the final settings are
                // applied once and finished stops any further updates.
                if (previousStageController != null && time < TriggerTime + Duration)
                {
                    RenderSettingsValues.Lerp(previousStageController.fogSettings, fogSettings, (time - TriggerTime) / Duration);
                }
                else
                {
                    fogSettings.Apply();
                    finished = true;
                }
            }
        }
    }
}
