using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// using 블록 안에서 띄운 메시지박스를 owner 폼의 가운데로 옮긴다.
    /// 메시지박스가 폼으로 보이지 않는 환경에서는 아무 것도 하지 않는다 (예외를 내지 않음).
    /// </summary>
    public class CenterWinDialog : IDisposable
    {
        private readonly Form _owner;
        private bool _disposed;

        public CenterWinDialog(Form owner)
        {
            _owner = owner;
            try
            {
                if (owner != null && owner.IsHandleCreated)
                    owner.BeginInvoke(new Action(() => CenterDialog(5)));
            }
            catch (Exception) { }
        }

        // 메시지박스가 뜰 때까지 몇 번 다시 시도한다.
        private void CenterDialog(int tries)
        {
            try
            {
                if (_disposed || _owner.IsDisposed) return;
                foreach (Form form in Application.OpenForms)
                {
                    if (form == _owner || !form.Visible || !form.Modal) continue;
                    Rectangle r = _owner.Bounds;
                    form.Location = new Point(r.Left + (r.Width - form.Width) / 2, r.Top + (r.Height - form.Height) / 2);
                    return;
                }
                if (tries > 0) _owner.BeginInvoke(new Action(() => CenterDialog(tries - 1)));
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
