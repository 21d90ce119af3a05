/*
 * Event argument types plus a code/name item, all plain settable properties with no logic of their
 * own.
 */
using System;
using System.Collections.Generic;

namespace MiviVel
{
    /// <summary>로그인 결과. ReturnCode 0이면 성공.</summary>
    public class KisEventConnectArgs : EventArgs
    {
        public int ReturnCode { get; set; }
        public string ReturnMsg { get; set; }
    }

    /// <summary>주문결과, 웹소켓 상태, 종목마스터 로그 메시지.</summary>
    public class KisReceiveMsgArgs : EventArgs
    {
        public string sScrNo { get; set; }
        public string sRQName { get; set; }
        public string sTrCode { get; set; }
        public string sMsg { get; set; }
    }

    /// <summary>종목 리스트 로드 완료.</summary>
    public class KisCodeListLoadedArgs : EventArgs
    {
        public string Market { get; set; }
        /// <summary>
        /// Starts null; nothing in these types creates the list, so readers depend on the sender to
        /// set it.
        /// </summary>
        public List<KisCodeItem> Items { get; set; }
    }

    public class KisCodeItem
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
