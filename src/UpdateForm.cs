/*
 * Builds a small fixed-size dialog entirely in code, with a label holding a hard-coded version
 * text and one close button. The controls are set up and added between SuspendLayout and
 * ResumeLayout, so the form does not lay itself out again after each step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiviVel
{
    /// <summary>
    /// 업데이트 안내 창: 설치된 버전을 보여준다.
    /// </summary>
    public class UpdateForm : Form
    {
        private readonly Label versionLabel;
        private readonly Button closeButton;

        public UpdateForm()
        {
            versionLabel = new Label();
            closeButton = new Button();
            SuspendLayout();

            versionLabel.Name = "versionLabel";
            versionLabel.Location = new Point(20, 20);
            versionLabel.Size = new Size(300, 40);
            versionLabel.Text = "설치된 버전 : v_1.0.3\r\n새 버전은 관리자에게 문의 하시기 바랍니다.";

            closeButton.Name = "closeButton";
            closeButton.Location = new Point(120, 75);
            closeButton.Size = new Size(100, 28);
            closeButton.Text = "닫기";
            // In a modal ShowDialog, the OK DialogResult already closes the form. The Click
            // handler below also closes it when it is shown modeless with Show.
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Click += (s, e) => Close();

            // Pressing Enter clicks the close button.
            AcceptButton = closeButton;
            ClientSize = new Size(340, 120);
            Controls.Add(versionLabel);
            Controls.Add(closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateForm";
            Text = "업데이트";
            ResumeLayout(false);
        }
    }
}
