/*
 * Parses a JSON object from a response string into a fixed set of string properties and keeps the
 * raw text in jsonString. Each known key is copied only when present, after passing through
 * getDecode. Unknown keys are ignored, and absent ones leave their property null. The
 * parameterless constructor builds an empty instance with every property null.
 */
using Newtonsoft.Json.Linq;

namespace MiviVel
{
    public class MemberModel
    {
        public MemberModel()
        {
        }

        /// <summary>
        /// JObject.Parse throws on invalid JSON or a non-object root, so the caller gets no partly
        /// filled instance. A key present with JSON null passes the null check and stores an empty
        /// string, and a nested object or array is stored as its JSON text.
        /// </summary>
        public MemberModel(string jsonString)
        {
            this.jsonString = jsonString;
            JObject j = JObject.Parse(jsonString);
            if (j["resultCode"] != null) resultCode = getDecode(j["resultCode"].ToString());
            if (j["resultMessage"] != null) resultMessage = getDecode(j["resultMessage"].ToString());
            if (j["startDate"] != null) startDate = getDecode(j["startDate"].ToString());
            if (j["endDate"] != null) endDate = getDecode(j["endDate"].ToString());
            if (j["approveYn"] != null) approveYn = getDecode(j["approveYn"].ToString());
            if (j["userTypeCd"] != null) userTypeCd = getDecode(j["userTypeCd"].ToString());
            if (j["userTypeName"] != null) userTypeName = getDecode(j["userTypeName"].ToString());
            if (j["approveKey"] != null) approveKey = getDecode(j["approveKey"].ToString());
            if (j["systemKey"] != null) systemKey = getDecode(j["systemKey"].ToString());
            if (j["programId"] != null) programId = getDecode(j["programId"].ToString());
            if (j["marketUserId"] != null) marketUserId = getDecode(j["marketUserId"].ToString());
            if (j["channelCode"] != null) channelCode = getDecode(j["channelCode"].ToString());
            if (j["remainDays"] != null) remainDays = getDecode(j["remainDays"].ToString());
            if (j["approveYnName"] != null) approveYnName = getDecode(j["approveYnName"].ToString());
            if (j["approveDesc"] != null) approveDesc = getDecode(j["approveDesc"].ToString());
            if (j["validYn"] != null) validYn = getDecode(j["validYn"].ToString());
        }

        /// <summary>
        /// Performs the same UTF-8 round trip as in ConfigModel: a well-formed input comes back
        /// equal.
        /// </summary>
        public string getDecode(string inputValue)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(inputValue);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// jsonString keeps the input unchanged, including keys this class does not read.
        /// </summary>
        public string jsonString { get; set; }
        public string resultCode { get; set; }
        public string resultMessage { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string approveYn { get; set; }
        public string userTypeCd { get; set; }
        public string userTypeName { get; set; }
        public string approveKey { get; set; }
        public string systemKey { get; set; }
        public string programId { get; set; }
        public string marketUserId { get; set; }
        public string channelCode { get; set; }
        public string remainDays { get; set; }
        public string approveYnName { get; set; }
        public string approveDesc { get; set; }
        public string validYn { get; set; }
    }
}
