using System;
using SysaVo.WebForms.Internal.Ajax;
using SysaVo.WebForms.Internal.UI;
using Xunit;

namespace Base.Tests
{
    // The web controls of 012: the state they keep between requests.
    public class WebControlTests
    {
        [Fact]
        public void TimeSpanEdit_state_reads_back_a_span_with_a_fraction_of_a_millisecond()
        {
            var state = new ContextMenuControlState();
            TimeSpanEdit.SetValue(state, TimeSpan.FromTicks(15000));
            Assert.Equal(TimeSpan.FromMilliseconds(1), TimeSpanEdit.GetValue(state));
        }
    }
}
