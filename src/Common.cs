using System.Collections.Generic;

namespace MiviVel
{
    /// <summary>
    /// 폼 전체가 함께 쓰는 상태: 하나뿐인 KIS 어댑터, 로그인 여부, 보유종목 주문상태, 종목 목록.
    /// </summary>
    public static class Common
    {
        public static KisApiAdapter openApi = new KisApiAdapter();
        public static bool isLogin = false;
        public static List<OrderModel> orderList = new List<OrderModel>();
        public static List<ItemInfo> itemInfoList = new List<ItemInfo>();
    }
}
