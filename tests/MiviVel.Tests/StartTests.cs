using System.Linq;
using System.Windows.Forms;
using MiviVel;
using Xunit;

namespace MiviVel.Tests
{
    [Collection("ui")]
    public class StartTests
    {
        [Fact]
        public void Start_ShowsMainWindowWithStartupLines()
        {
            using (var app = new App())
            {
                Assert.Equal("MiviVel   v_1.0.3", Ui.Run(() => app.Form.Text));
                Assert.Contains("1. 한투로그인을 클릭합니다.", app.Log);
                Assert.Equal("한투 미연결", Ui.Run(() => app.Field<ToolStripStatusLabel>("connectionStatusLabel").Text));
                Assert.Equal("망고 미연결", Ui.Run(() => app.Field<ToolStripStatusLabel>("mangoStatusLabel").Text));
                // no saved key: the licence check asks for one
                Assert.True(app.LogSays("먼저 인증키 등록을 하시기 바랍니다."), app.Log);
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("먼저 인증키 등록을 하시기 바랍니다.")), string.Join("|", Ui.Dialogs));
                Assert.Equal("인증키등록", Ui.Run(() => app.Field<TabControl>("tabControl3").SelectedTab.Name));
            }
        }
    }
}
