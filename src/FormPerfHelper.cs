using System.Reflection;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// 화면 깜빡임을 줄이는 도우미. Win32 호출 없이 동작한다 (Mono에서도 사용).
    /// </summary>
    public static class FormPerfHelper
    {
        private static readonly PropertyInfo DOUBLE_BUFFERED =
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>컨트롤과 모든 하위 컨트롤에 더블버퍼링을 켠다.</summary>
        public static void EnableDoubleBufferingRecursive(Control control)
        {
            DOUBLE_BUFFERED?.SetValue(control, true, null);
            foreach (Control child in control.Controls)
                EnableDoubleBufferingRecursive(child);
        }

        public static void SuspendDrawing(Control control)
        {
            control.SuspendLayout();
        }

        public static void ResumeDrawing(Control control)
        {
            control.ResumeLayout(true);
            control.Invalidate(true);
        }
    }
}
