/*
 * On Awake, collects every StageController in its hierarchy, in GetComponentsInChildren order, and
 * links each one to its neighbours. The first stage gets no previous stage and the last gets no
 * next stage.
 */
using UnityEngine;

namespace Levels.Elements
{
    public class StagesController : MonoBehaviour
    {
        StageController[] stageControllers;

        private void Awake()
        {
            stageControllers = GetComponentsInChildren<StageController>();

            for (int i = 0; i < stageControllers.Length; i++)
            {
                StageController prevStageController = i > 0 ? stageControllers[i - 1] : null;
                StageController nextStageController = i + 1 < stageControllers.Length ? stageControllers[i + 1] : null;

                stageControllers[i].InitStageController(this, prevStageController, nextStageController);
            }
        }
    }
}
