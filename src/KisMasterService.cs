/*
 * Downloads and parses the US stock master files for three exchanges and fills the rest service's
 * caches with code-to-name and code-to-exchange entries. LoadUsMastersAsync runs the exchanges one
 * after another through LoadOneAsync. A failure on one exchange is logged, and the others still
 * load. LoadedCount adds up the rows parsed across all of them, and OnLog reports per-file
 * progress and the final total.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MiviVel
{
    /// <summary>
    /// 해외주식(미국) 종목마스터 다운로드 및 코드→거래소 매핑.
    ///
    /// 동작:
    ///  - nas/nys/ams mst.cod.zip 다운로드 (캐시: 오늘 받은 파일이면 재사용)
    ///  - 탭 구분 행에서 코드 + 종목명 추출
    ///  - KisRestService에 코드→종목명(우선 한글명, 없으면 영문명, 둘 다 없으면 코드) 및 코드→거래소(EXCD) 캐시
    /// </summary>
    public class KisMasterService
    {
        private static string MASTER_URL => Constants.MASTER_URL;
        private readonly KisRestService _rest;

        public event Action<string> OnLog;

        public KisMasterService(KisRestService rest) => _rest = rest;

        private static string MasterDir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "master");

        /// <summary>nas/nys/ams 전체 다운로드 + 코드→종목명·거래소 매핑</summary>
        public async Task LoadUsMastersAsync()
        {
            // Reset here so each run reports only its own total.
            LoadedCount = 0;
            // Each pair is the lowercase prefix, used for the URL and the file name, and the
            // exchange code stored against every code in that file.
            string[][] files = { new[] { "nas", "NAS" }, new[] { "nys", "NYS" }, new[] { "ams", "AMS" } };
            foreach (var f in files)
            {
                try
                {
                    await LoadOneAsync(f[0], f[1]);
                }
                catch (Exception ex)
                {
                    OnLog?.Invoke("[마스터] " + f[0] + " 로드 실패: " + ex.Message);
                }
            }
            OnLog?.Invoke("[마스터] 해외주식 종목 " + LoadedCount + "개 로드 완료");
        }

        public int LoadedCount { get; private set; }

        private async Task LoadOneAsync(string prefix, string excd)
        {
            Directory.CreateDirectory(MasterDir);
            string codPath = Path.Combine(MasterDir, prefix + "mst.cod");

            // The cached file is reused only if its last write falls on today's local date; a file
            // written at 23:50 yesterday is downloaded again.
            if (!File.Exists(codPath) || File.GetLastWriteTime(codPath).Date != DateTime.Now.Date)
            {
                // MASTER_URL is a format string whose {0} takes the prefix.
                string url = string.Format(MASTER_URL, prefix);
                byte[] zipBytes = await _http.GetByteArrayAsync(url);
                using (var ms = new MemoryStream(zipBytes))
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Read))
                {
                    if (archive.Entries.Count == 0) throw new Exception("zip 비어있음");
                    // Only the first zip entry is extracted, and File.Create overwrites any older
                    // copy.
                    using (var s = archive.Entries[0].Open())
                    using (var fs = File.Create(codPath))
                        s.CopyTo(fs);
                }
                OnLog?.Invoke("[마스터] " + prefix + " 다운로드 완료");
            }

            // cp949, 탭 구분: [4]=코드, [6]=한글명, [7]=영문명
            int count = 0;
            using (var reader = new StreamReader(codPath, Encoding.GetEncoding(949)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var cols = line.Split('\t');
                    // Index 7 is read below, so shorter rows are skipped.
                    if (cols.Length < 8) continue;
                    string code = cols[4].Trim();
                    if (string.IsNullOrEmpty(code)) continue;

                    string kor = cols[6].Trim();          // 한글명
                    string eng = cols[7].Trim();
                    // If the Korean name is empty, the English name is used; if both are empty,
                    // the code itself is used.
                    string name = !string.IsNullOrEmpty(kor) ? kor : (!string.IsNullOrEmpty(eng) ? eng : code);

                    _rest.SetCodeNameCache(code, name);
                    _rest.SetCodeExchange(code, excd);
                    count++;
                }
            }
            // If reading throws partway, rows already cached stay cached but are not added to
            // LoadedCount.
            LoadedCount += count;
            OnLog?.Invoke("[마스터] " + excd + " " + count + "개");
        }

        private static readonly HttpClient _http = new HttpClient();
    }
}
