using System.Threading;
using Lenovo.Modern.ImController.PluginUtilities;
using Package_ThinkHotkeyPackage;
using Xunit;

namespace SmartKey.Tests
{
    public class PluginEntryTests
    {
        [Fact]
        public void PluginEntryGivesTheWrappersReplyForRequestsAndEvents()
        {
            IPlugin plugin = new PluginEntry();
            bool interim = false;
            using (ManualResetEvent cancelEvent = new ManualResetEvent(false))
            {
                // The plug-in maps no command, so a well-formed request, an unreadable one and an
                // event all come back without a reply.
                Assert.Null(plugin.HandleAppRequest("<GetStatus/>", response => interim = true, cancelEvent));
                Assert.Null(plugin.HandleAppRequest("<unclosed", response => interim = true, cancelEvent));
            }
            Assert.Null(plugin.HandleEvent("<KeyPressed/>"));
            Assert.False(interim);
        }
    }
}
