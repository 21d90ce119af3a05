/*
 * Parses one JSON object in the constructor and copies four optional keys, as text, into string
 * properties.
 */
using Newtonsoft.Json.Linq;

namespace MiviVel
{
    /// <summary>
    /// 텔레그램 전송 결과와 버전확인 응답을 읽는다. JSON에 없는 키는 null로 남는다.
    /// </summary>
    public class SystemInfo
    {
        public SystemInfo(string jsonString)
        {
            // JObject.Parse throws on text that is not a JSON object, so a malformed reply fails
            // the constructor instead of leaving the fields null.
            JObject j = JObject.Parse(jsonString);
            if (j["ok"] != null) ok = j["ok"].ToString();
            if (j["resultCode"] != null) resultCode = j["resultCode"].ToString();
            if (j["versionCheck"] != null) versionCheck = j["versionCheck"].ToString();
            if (j["appVersion"] != null) appVersion = j["appVersion"].ToString();
        }

        public string ok { get; set; }
        public string resultCode { get; set; }
        public string versionCheck { get; set; }
        public string appVersion { get; set; }
    }
}
