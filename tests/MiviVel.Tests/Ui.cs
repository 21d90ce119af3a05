using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviVel.Tests
{
    /// <summary>
    /// Runs the program's forms on one STA thread with a message loop, closes modal dialogs the
    /// program opens (remembering their text), and talks to the stand-ins in stubs/.
    /// </summary>
    public static class Ui
    {
        public static readonly string STUB = Environment.GetEnvironmentVariable("MIVIVEL_KIS_REST_URL") ?? "http://127.0.0.1:18080";
        static Thread thread;
        static Control invoker;
        static readonly HttpClient http = new HttpClient();
        /// <summary>Text of every dialog closed so far; Answer decides the button.</summary>
        public static readonly List<string> Dialogs = new List<string>();
        public static DialogResult Answer = DialogResult.OK;

        static Ui()
        {
            Set("MIVIVEL_KIS_REST_URL", STUB);
            Set("MIVIVEL_KIS_WS_URL", STUB.Replace("http:", "ws:") + "/kisws");
            Set("MIVIVEL_MASTER_URL", STUB + "/common/master/{0}mst.cod.zip");
            Set("MIVIVEL_TRADING_SERVICE_URL", STUB);
            Set("MIVIVEL_STOCK_SERVICE_URL", STUB);
            Set("MIVIVEL_RELAY_WS_URL", STUB.Replace("http:", "ws:") + "/relay");
            Set("MIVIVEL_TELEGRAM_URL", STUB);
        }

        static void Set(string name, string value)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name))) Environment.SetEnvironmentVariable(name, value);
        }

        static void EnsureThread()
        {
            if (thread != null && thread.IsAlive && invoker.IsHandleCreated) return;
            var ready = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => CloseDialogs();
                closer.Start();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
        }

        // Closes every modal form that is not a MainForm, keeping its message text.
        static void CloseDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f is MainForm || !f.Visible) continue;
                string text = f.Text + " " + string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f) as string));
                text += " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
                lock (Dialogs) Dialogs.Add(text);
                f.DialogResult = Answer;
                f.Close();
            }
        }

        public static T Run<T>(Func<T> func)
        {
            EnsureThread();
            return (T)invoker.Invoke(func);
        }

        public static void Run(Action action) => Run(() => { action(); return 0; });

        /// <summary>Waits (pumping nothing itself) until the condition, read on the UI thread, holds.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Run(condition)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public static bool DialogSaid(string text) { lock (Dialogs) return Dialogs.Any(d => d.Contains(text)); }

        /// <summary>Sets a stock's price at the broker stand-in (it ticks and fills the orders it crosses).</summary>
        public static void SetPrice(string code, decimal price) =>
            Post("/stub/price", "{\"code\":\"" + code + "\",\"price\":" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");

        public static string Get(string path) => http.GetStringAsync(STUB + path).Result;

        public static string Post(string path, string json)
        {
            var res = http.PostAsync(STUB + path, new StringContent(json ?? "", Encoding.UTF8, "application/json")).Result;
            return res.Content.ReadAsStringAsync().Result;
        }
    }

    /// <summary>
    /// One main window for a test, started as Program starts it, with the stand-ins reset.
    /// </summary>
    public sealed class App : IDisposable
    {
        public static readonly JObject Market = JObject.Parse(System.IO.File.ReadAllText(FindMarketFile()));
        public MainForm Form { get; private set; }

        public App(Action<App> beforeShow = null, bool keepFiles = false)
        {
            Ui.Post("/stub/reset", "{}");
            lock (Ui.Dialogs) Ui.Dialogs.Clear();
            Ui.Answer = DialogResult.OK;
            if (!keepFiles)
            {
                System.IO.File.Delete(Constants.CONFIG_FILE_PATH);
                System.IO.File.Delete(Constants.ORDER_FILE_PATH);
            }
            // Built and shown in one UI call, as Application.Run(new MainForm()) does: an idle
            // moment in between would run Application_Idle before the window has a handle.
            Ui.Run(() =>
            {
                Common.openApi = new KisApiAdapter();
                Common.isLogin = false;
                Common.orderList.Clear();
                Form = new MainForm();
                beforeShow?.Invoke(this);
                Form.Show();
            });
        }

        static string FindMarketFile()
        {
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "stubs", "market.json"))) dir = dir.Parent;
            return System.IO.Path.Combine(dir.FullName, "stubs", "market.json");
        }

        public T Field<T>(string name) => Ui.Run(() => (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form));

        public void SetField(string name, object value) => Ui.Run(() => typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value));

        public object Call(string method, params object[] args) => Ui.Run(() => typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args));

        /// <summary>Presses the button once no dialog is open (a dialog disables the window until its loop ends).</summary>
        public void Click(string button) => Assert.True(Ui.WaitFor(() =>
        {
            if (!Form.Enabled || Application.OpenForms.Cast<Form>().Any(f => !(f is MainForm) && f.Visible)) return false;
            Field<Button>(button).PerformClick();
            return true;
        }), "a dialog stayed open: " + button);

        public string Log => Ui.Run(() => Field<RichTextBox>("messagTextBox").Text);

        public bool LogSays(string text, int seconds = 15) => Ui.WaitFor(() => Field<RichTextBox>("messagTextBox").Text.Contains(text), seconds);

        public DataGridView Grid(string name) => Field<DataGridView>(name);

        /// <summary>
        /// Where an accepting licence reply would leave the program: USER_MEMBER with the key, and
        /// the broker keys and account from the stand-in's data file typed into their boxes.
        /// </summary>
        public string PassLicence()
        {
            // After the start-up check has answered (it would lock the buttons again if it saw this key).
            Assert.True(Ui.WaitFor(() => Ui.DialogSaid("인증키")), "no start-up licence answer");
            string key = "TEST-" + Guid.NewGuid().ToString("N");
            Ui.Run(() =>
            {
                SetField("USER_MEMBER", new MemberModel { resultCode = "0000", approveKey = key, validYn = "Y" });
                SetField("_approveKeyValue", key);
                Field<TextBox>("approveKeyTextBox").Text = key;
                Field<TextBox>("apiKeyTextBox").Text = (string)Market["appKey"];
                Field<TextBox>("secretKeyTextBox").Text = (string)Market["appSecret"];
                Field<TextBox>("accountTextBox").Text = (string)Market["account"];
                Field<TextBox>("htsIdTextBox").Text = (string)Market["htsId"];
                foreach (var b in new[] { "loginButton", "requestButton", "startButton", "allSellStockButton" }) Field<Button>(b).Enabled = true;
            });
            return key;
        }

        /// <summary>Logs in as 한투로그인 does and waits for the account to be read.</summary>
        public string Login()
        {
            string key = PassLicence();
            Click("loginButton");
            Assert.True(LogSays("한투 계좌에 로그인되었습니다."), Log);
            Assert.True(Ui.WaitFor(() => Grid("stockDataGridView").RowCount > 0), Log);
            return key;
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                // A window closed before its first idle moment must not run the start-up check later.
                Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form,
                    typeof(MainForm).GetMethod("Application_Idle", BindingFlags.Instance | BindingFlags.NonPublic));
                Field<System.Windows.Forms.Timer>("timer1").Stop(); Form.Close(); Form.Dispose();
            });
            // the process outlives the window: its broker socket must not reconnect into later tests
            Common.openApi.AutoReconnectEnabled = false;
            Common.openApi.Ws.Disconnect();
            Ui.Post("/stub/reset", "{}");
        }
    }
}
