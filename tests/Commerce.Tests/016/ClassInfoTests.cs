using System;
using System.Text;
using Mediachase.Search;
using Xunit;

#pragma warning disable CS0618 // ClassInfo is obsolete but still used by the back office

namespace Commerce.Tests.Part016
{
    public class ClassInfoTests
    {
        private class HiddenConstructor
        {
            private HiddenConstructor() { }
        }

        [Fact]
        public void CreatesAnInstanceFromATypeName()
        {
            var info = new ClassInfo(typeof(StringBuilder).AssemblyQualifiedName);

            Assert.IsType<StringBuilder>(info.CreateInstance());
        }

        [Fact]
        public void CreatesAnInstanceThroughANonPublicConstructor()
        {
            var info = new ClassInfo(typeof(HiddenConstructor).AssemblyQualifiedName);

            Assert.IsType<HiddenConstructor>(info.CreateInstance());
        }

        [Fact]
        public void RefusesATypeNameThatResolvesToNothing()
        {
            Assert.Throws<ArgumentNullException>(() => new ClassInfo("No.Such.Type, No.Such.Assembly"));
        }
    }
}
