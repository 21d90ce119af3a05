using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// 메시지창 기록, 파일 읽기/쓰기, 비밀 설정값 암호화/복호화, 마스킹.
    /// </summary>
    public static class CommonFunction
    {
        // 설정파일의 비밀값은 현재 사용자 범위로 암호화한다 (다른 사용자/PC에서는 복호화 불가).
        private static readonly byte[] ENTROPY = Encoding.UTF8.GetBytes(Constants.PROGRAM_ID);

        /// <summary>
        /// 메시지창에 한 줄을 추가하고 마지막 줄이 보이도록 스크롤한다. 어느 스레드에서 불러도 된다.
        /// </summary>
        public static void WriteMessage(RichTextBox textBox, string message)
        {
            if (textBox == null || textBox.IsDisposed) return;
            if (textBox.InvokeRequired)
            {
                textBox.BeginInvoke(new Action(() => WriteMessage(textBox, message)));
                return;
            }
            textBox.AppendText(message + Environment.NewLine);
            textBox.SelectionStart = textBox.TextLength;
            textBox.ScrollToCaret();
        }

        /// <summary>파일 내용을 읽는다. 파일이 없으면 "".</summary>
        public static string ReadFile(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : "";
        }

        public static void WriteFile(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

        public static string EncryptField(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return "";
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), ENTROPY, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// 복호화할 수 없는 값(다른 PC의 파일, 손상된 값)은 ""를 돌려준다.
        /// </summary>
        public static string DecryptField(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText)) return "";
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), ENTROPY, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 앞 showStart 글자와 뒤 showEnd 글자만 남기고 나머지는 '*'로 가린다.
        /// </summary>
        public static string GetMaskedValue(string value, int showStart, int showEnd)
        {
            if (string.IsNullOrEmpty(value)) return "";
            if (showStart + showEnd >= value.Length) return new string('*', value.Length);
            return value.Substring(0, showStart)
                + new string('*', value.Length - showStart - showEnd)
                + value.Substring(value.Length - showEnd);
        }
    }
}
