/*
 * Checks how a status-bar message splits into parts: the text before "=", a percentage before "%"
 * and a scheme number after the comma. The later parts are optional, so a bare text leaves both
 * numbers null.
 */
using Xunit;

namespace Enterprise.Tests.P004
{
    public class ProgressDataTests
    {
        [Theory]
        [InlineData("Zapisywanie=40%,2", "Zapisywanie", 40, 2)]
        [InlineData("Liczenie=7%", "Liczenie", 7, null)]
        [InlineData("Gotowe", "Gotowe", null, null)]
        public void ProgressData_SplitsTextProgressAndScheme(string message, string text, int? progress, int? scheme)
        {
            var data = new StatusBarProc.ProgressData(message);

            Assert.Equal(text, data.Text);
            Assert.Equal(progress, data.Progress);
            Assert.Equal(scheme, data.Scheme);
        }
    }
}
