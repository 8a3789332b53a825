using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Common;
using Xunit;

namespace Commerce.Tests.Part008
{
    public class EnumAndJsonHelperTests
    {
        [Flags]
        private enum Channels
        {
            None = 0,
            Web = 1,
            Phone = 2,
            Store = 4
        }

        [Fact]
        public void FlagsEnumRoundTripsThroughMultiSelectValues()
        {
            int[] selected = EntityObjectHelper.ManagedEnumValueToMetaMultiSelectEnumValue(Channels.Web | Channels.Store);

            Assert.Equal(new[] { 1, 4 }, selected);
            Assert.Equal(Channels.Web | Channels.Store, EntityObjectHelper.MetaMultiSelectedEnumValueToManagedEnumValue<Channels>(selected));
            Assert.Equal(Channels.None, EntityObjectHelper.MetaMultiSelectedEnumValueToManagedEnumValue<Channels>(new int[0]));
            Assert.Throws<ArgumentNullException>(() => EntityObjectHelper.MetaMultiSelectedEnumValueToManagedEnumValue<Channels>(null));
        }

        [Fact]
        public void CommandParametersRoundTripThroughJson()
        {
            var parameters = new CommandParameters("Delete", new Dictionary<string, string> { { "GridId", "grid1" }, { "Title", "say \"hi\"" } });

            CommandParameters read = CommandParameters.GetCommandParameters(parameters.ToString());

            Assert.Equal("Delete", read.CommandName);
            Assert.Equal("grid1", read.CommandArguments["GridId"]);
            // Quotes in argument values are escaped once more before serializing.
            Assert.Equal("say \\\"hi\\\"", read.CommandArguments["Title"]);
            Assert.Equal("say \"hi\"", parameters.CommandArguments["Title"]);
        }
    }
}
