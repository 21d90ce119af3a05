using System;
using System.Windows.Forms;

namespace MiviVel
{
    static class Program
    {
        /// <summary>
        /// 첫 번째 인자가 1보다 큰 숫자이면 그 번호의 계정(프로필)으로 실행한다.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0 && int.TryParse(args[0], out int profile) && profile > 1)
                Constants.ProfileIndex = profile;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
