using System.Collections.Generic;
using System.Windows.Forms;

namespace MiviVel
{
    public partial class MainForm : Form
    {
        /// <summary>처리한 트레이딩뷰 신호 ID (오래된 것이 앞).</summary>
        private readonly List<string> processedSignalIds = new List<string>();

        /// <summary>
        /// 어댑터 메시지(주문결과, 웹소켓 상태, 종목마스터 로드)를 메시지창에 기록한다.
        /// </summary>
        private void OnReceiveMsg(object sender, KisReceiveMsgArgs e)
        {
            CommonFunction.WriteMessage(messagTextBox, "-------------------------------------------");
            CommonFunction.WriteMessage(messagTextBox, string.Format("[{0}]{1} {2}", e.sRQName, string.IsNullOrEmpty(e.sTrCode) ? "" : "[" + e.sTrCode + "]", e.sMsg));
        }

        /// <summary>
        /// 잔고의 모든 종목을 실시간 시세에 등록한다.
        /// </summary>
        private void searchRealStock()
        {
            var codes = new List<string>();
            for (int i = 0; i < stockDataGridView.RowCount; i++)
            {
                string code = stockDataGridView["잔고_종목코드", i].Value?.ToString();
                if (!string.IsNullOrEmpty(code) && !codes.Contains(code)) codes.Add(code);
            }
            openApi.SetRealReg(DISPLAY_NUM, string.Join(";", codes), "", "1");
        }
    }
}
