/*
 * Turns a background task's stage position and in-stage progress into one overall fraction from 0
 * to 1. If the stage data is invalid, the whole task counts as a single stage.
 */
using Mediachase.Commerce.BackgroundTasks;

namespace Mediachase.Commerce.Extensions
{
	public static class BackgroundTaskExtensions
	{
		public static double GetOverallProgress(this IBackgroundTaskMessage message)
		{
			double doneStagesRatio;
			double currentStageRatio;

			// stages
			if (message.StageIndex < 0 || message.StageCount <= 0)
			{
				doneStagesRatio = 0;
				currentStageRatio = 1;
			}
			else
			{
				// An index past the end is clamped to the last stage. For example, index 1 of 4
				// stages with 30 of 60 done gives 0.25 + 0.25 × 0.5 = 0.375.
				var doneStages = message.StageIndex < message.StageCount ? message.StageIndex : message.StageCount - 1;
				doneStagesRatio = ((double)doneStages) / message.StageCount;
				currentStageRatio = ((double)1) / message.StageCount;
			}

			// current stage progress
			double stageProgressRatio;
			if (message.StageProgress < 0 || message.StageTotalProgress <= 0)
			{
				stageProgressRatio = 0;
			}
			else
			{
				if (message.StageProgress >= message.StageTotalProgress)
				{
					stageProgressRatio = 1;
				}
				else
				{
					stageProgressRatio = ((double)message.StageProgress) / message.StageTotalProgress;
				}
			}

			// overall progress
			return doneStagesRatio + currentStageRatio * stageProgressRatio;
		}
	}
}
