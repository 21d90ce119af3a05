using System;
using System.IO;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// 프로그램 이름, 계정(프로필) 번호, 설정/주문 파일 경로, 접속 서버 주소.
    /// 서버 주소는 환경변수로 바꿀 수 있고, 없으면 원래 주소를 쓴다.
    /// </summary>
    public static class Constants
    {
        public const string PROGRAM_ALIAS = "MiviVel";
        public const string PROGRAM_ID = "MiviVel";
        public const string MANGO_SCHEDULE_PROGRAM_NAME = "MangoSchedule.exe";

        /// <summary>
        /// 실행 인자로 받은 계정 번호(1부터). 1보다 크면 설정/주문 파일 이름에 번호가 붙는다.
        /// </summary>
        public static int ProfileIndex { get; set; } = 1;

        private static string ProfileSuffix => ProfileIndex > 1 ? "_" + ProfileIndex : "";
        public static string CONFIG_FILE_PATH => Path.Combine(Application.StartupPath, "config" + ProfileSuffix + ".json");
        public static string ORDER_FILE_PATH => Path.Combine(Application.StartupPath, "order" + ProfileSuffix + ".json");

        // ---- 접속 서버 주소 (환경변수 → 기본값) ----
        public static string KIS_REST_URL => Setting("MIVIVEL_KIS_REST_URL", "https://openapi.koreainvestment.com:9443");
        public static string KIS_WS_URL => Setting("MIVIVEL_KIS_WS_URL", "ws://ops.koreainvestment.com:21000");
        /// <summary>{0}에 nas/nys/ams가 들어간다.</summary>
        public static string MASTER_URL => Setting("MIVIVEL_MASTER_URL", "https://new.real.download.dws.co.kr/common/master/{0}mst.cod.zip");
        public static string TRADING_SERVICE_URL => Setting("MIVIVEL_TRADING_SERVICE_URL", "https://api.trading-service.example");
        public static string STOCK_SERVICE_URL => Setting("MIVIVEL_STOCK_SERVICE_URL", "https://api.stockservice.example");
        public static string RELAY_WS_URL => Setting("MIVIVEL_RELAY_WS_URL", "wss://api.trading-service.example/ws");
        public static string TELEGRAM_URL => Setting("MIVIVEL_TELEGRAM_URL", "https://api.telegram.org");

        private static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value.TrimEnd('/');
        }
    }
}
