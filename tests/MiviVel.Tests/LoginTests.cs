using System.Windows.Forms;
using Xunit;

namespace MiviVel.Tests
{
    [Collection("ui")]
    public class LoginTests
    {
        [Fact]
        public void Login_FillsAccountAndHoldings()
        {
            using (var app = new App())
            {
                app.Login();
                Assert.Equal("12345678-01", Ui.Run(() => app.Field<Label>("accountLabel").Text));
                Assert.True(Ui.WaitFor(() => app.Field<ToolStripStatusLabel>("connectionStatusLabel").Text == "한투 연결됨"), app.Log);
            }
        }
    }
}
