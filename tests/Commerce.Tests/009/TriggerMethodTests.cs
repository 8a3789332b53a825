using System.Linq;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Xunit;

namespace Commerce.Tests.Part009
{
    public static class SampleTriggerMethods
    {
        [TriggerAction("Part009.Notify", "Sends a note")]
        public static void Notify(TriggerContext context)
        {
        }

        [TriggerCondition("Part009.IsBig")]
        public static bool IsBig(TriggerContext context)
        {
            return true;
        }
    }

    public class TriggerMethodTests
    {
        [Fact]
        public void LoadTriggerMethodsFindsActionsAndConditions()
        {
            TriggerManager.LoadTriggerMethods(typeof(SampleTriggerMethods).Assembly);

            TriggerMethodInfo action = TriggerManager.GetActionMethod("Part009.Notify");
            Assert.NotNull(action);
            Assert.Equal("Sends a note", action.Description);
            Assert.Contains(TriggerManager.ConditionMethods, m => m.Name == "Part009.IsBig");
            Assert.DoesNotContain(TriggerManager.ActionMethods, m => m.Name == "Part009.IsBig");
        }
    }
}
