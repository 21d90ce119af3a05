/*
 * Drives the main window through start-up and button scenarios. Each test builds an App, which
 * resets the stub server, deletes the settings files and shows a fresh MainForm on Ui's single UI
 * thread. Controls are read through Ui.Run because they belong to that thread. Ui.WaitFor polls
 * because the form updates on its own schedule. Dialogs the program opens are closed by Ui's timer
 * and their text lands in Ui.Dialogs, so dialog checks search that list. Tests that change the
 * profile index or the stub's reported version restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>
    /// The shared "ui" collection keeps these tests from running in parallel with the trading
    /// tests, since all of them share Ui's thread, its Dialogs list and the static Common state.
    /// </summary>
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
                // The same licence prompt goes to the log and to a modal dialog; the dialog is
                // only recorded once the 200 ms closer timer has fired, hence the wait.
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("먼저 인증키 등록을 하시기 바랍니다.")), string.Join("|", Ui.Dialogs));
                Assert.Equal("인증키등록", Ui.Run(() => app.Field<TabControl>("tabControl3").SelectedTab.Name));
            }
        }

        [Fact]
        public void Start_Profile2_TitleTagAndOwnSettingsFile()
        {
            // These are the profile 1 paths, captured before the switch; the asserts below expect
            // both paths to change with ProfileIndex.
            string config1 = Constants.CONFIG_FILE_PATH, order1 = Constants.ORDER_FILE_PATH;
            // Removing profile 1's file first lets the last assert show that saving under profile
            // 2 did not write it.
            File.Delete(config1);
            Constants.ProfileIndex = 2;
            try
            {
                Assert.NotEqual(config1, Constants.CONFIG_FILE_PATH);
                Assert.NotEqual(order1, Constants.ORDER_FILE_PATH);
                // App deletes whatever the path properties return at construction, which are now
                // profile 2's files.
                using (var app = new App())
                {
                    Assert.Equal("MiviVel [계정 2]   v_1.0.3", Ui.Run(() => app.Form.Text));
                    app.Click("saveButton");
                    Assert.True(File.Exists(Constants.CONFIG_FILE_PATH));
                    Assert.False(File.Exists(config1));
                }
            }
            finally
            {
                // Restoring index 1 matters because every later App deletes and uses the paths of
                // the current profile.
                File.Delete(Constants.CONFIG_FILE_PATH);
                Constants.ProfileIndex = 1;
            }
        }

        [Fact]
        public void Update_NewerVersion_ShowsNoticeAndOpensDialog()
        {
            // The stub must report the newer version before the App starts, since the start-up
            // version check runs then; finally puts it back for later tests.
            Ui.Post("/stub/version", "{\"version\":\"1.0.4\"}");
            try
            {
                using (var app = new App())
                {
                    Assert.True(Ui.WaitFor(() => app.Form.Text.Contains("★ 새버전 v_1.0.4 업데이트 가능")), Ui.Run(() => app.Form.Text));
                    Assert.Equal("★ 업데이트", Ui.Run(() => app.Field<Button>("updateButton").Text));
                    app.Click("updateButton");
                    Assert.True(Ui.WaitFor(() => Ui.DialogSaid("설치된 버전 : v_1.0.3")), string.Join("|", Ui.Dialogs));
                }
            }
            finally { Ui.Post("/stub/version", "{\"version\":\"1.0.3\"}"); }
        }

        [Fact]
        public void BuyReset_ClearsBuyListAndGrids()
        {
            using (var app = new App())
            {
                // Seeding happens in one Ui.Run so the list and both grids are changed on the
                // thread that owns them.
                Ui.Run(() =>
                {
                    app.Field<List<ItemInfo>>("buyItemList").Add(new ItemInfo("AAPL", "Apple"));
                    // Call reaches the private method by reflection, so these arguments must match
                    // its parameter list in order and type.
                    app.Call("insertAutoDataGridView", "매수체결", "AAPL", "Apple", 1m, 1);
                    app.Grid("tradingViewGridView").Rows.Add();
                });
                app.Click("buyResetButton");
                // No wait is used here because Click returns only after PerformClick has run the
                // reset handler on the UI thread.
                Assert.Empty(app.Field<List<ItemInfo>>("buyItemList"));
                Assert.Equal(0, Ui.Run(() => app.Grid("autoDataGridView").RowCount));
                Assert.Equal(0, Ui.Run(() => app.Grid("tradingViewGridView").RowCount));
                Assert.True(app.LogSays("자동매수/매도 한 종목이 리셋 되었습니다."), app.Log);
            }
        }

        // 종료 answered No keeps the window; 매뉴얼 hands the page to the system's browser
        // (xdg-open, here a script on PATH that writes down its argument); 망고스케줄 with no
        // MangoSchedule.exe says so.
        [Fact]
        public void Exit_No_KeepsWindow_Manual_OpensBrowser_MissingScheduler_ShowsError()
        {
            string bin = Path.Combine(Path.GetTempPath(), "mivivel-browser");
            string opened = Path.Combine(bin, "opened.txt");
            Directory.CreateDirectory(bin);
            // Deleting an old output file makes the later wait see only what this run's click
            // produced.
            File.Delete(opened);
            // This shell script writes its first argument to opened.txt, so the test can read back
            // the address the program tried to open.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            using (var app = new App())
            {
                // The start-up licence dialog must be closed first; otherwise the No answer set
                // below would go to it instead of to the exit prompt.
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("인증키"))); // start-up licence answer shown
                Ui.Answer = DialogResult.No;
                app.Click("exitButton");
                // No wait is needed: the exit prompt is modal, so PerformClick blocks until the
                // closer timer records and closes it.
                Assert.True(Ui.DialogSaid("자동매매 프로그램을 종료하시겠습니까?"), string.Join("|", Ui.Dialogs));
                Assert.True(Ui.Run(() => app.Form.Visible && !app.Form.IsDisposed));
                app.Click("manualButton");
                Assert.True(Ui.WaitFor(() => File.Exists(opened)));
                Assert.Equal("https://wikidocs.net/book/19649", File.ReadAllText(opened).Trim());
                Ui.Answer = DialogResult.OK;
                // A menu item is not a Button, so App.Click cannot press it; it is clicked
                // directly on the UI thread.
                Ui.Run(() => app.Field<ToolStripMenuItem>("mangoScheduleMenuItem").PerformClick());
                Assert.True(Ui.WaitFor(() => Ui.DialogSaid("망고스케줄 프로그램을 시작 하실 수 없습니다.")), string.Join("|", Ui.Dialogs));
            }
        }

        [Fact]
        public void StatusLights_BlinkWhileConnected()
        {
            using (var app = new App())
            {
                app.Login();
                foreach (var (label, bright, dim) in new[] { ("connectionStatusLabel", "_imgGreen", "_imgGreenDim"), ("mangoStatusLabel", "_imgBlue", "_imgBlueDim") })
                {
                    var want = new[] { app.Field<Bitmap>(bright), app.Field<Bitmap>(dim) };
                    // Images are compared by reference, so seeing both stored bitmaps within 5
                    // seconds shows that the label swaps between them.
                    var seen = new HashSet<Image>();
                    Assert.True(Ui.WaitFor(() => { seen.Add(app.Field<ToolStripStatusLabel>(label).Image); return want.All(seen.Contains); }, 5), label);
                }
            }
        }
    }
}
