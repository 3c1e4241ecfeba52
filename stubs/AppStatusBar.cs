// Stand-in for the maker's AppStatusBar control (Alvovio.GIR.UIControl): a status strip that shows
// the running tasks, then the last warning or message.
namespace Alvovio.GIR.UIControl
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class AppStatusBar : StatusStrip
    {
        private readonly List<string> tasks = new List<string>();
        private readonly ToolStripStatusLabel taskLabel = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel noticeLabel = new ToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };

        public AppStatusBar()
        {
            this.Items.AddRange(new ToolStripItem[] { this.taskLabel, this.noticeLabel });
        }

        /// <summary>The text stays readable on the colour that the program gives the bar.</summary>
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.RenderMode = ToolStripRenderMode.System;
            this.ForeColor = this.BackColor.GetBrightness() < 0.5f ? System.Drawing.Color.White : System.Drawing.SystemColors.ControlText;
        }

        public void StartTask(string task)
        {
            this.tasks.Add(task);
            this.taskLabel.Text = string.Join(" | ", this.tasks);
        }

        public void TaskComplete(string task)
        {
            this.tasks.Remove(task);
            this.taskLabel.Text = string.Join(" | ", this.tasks);
        }

        public void DisplayWarning(string warning)
        {
            this.noticeLabel.Text = warning;
        }

        public void DisplayMessage(string message)
        {
            this.noticeLabel.Text = message;
        }

        public void Clear()
        {
            this.tasks.Clear();
            this.taskLabel.Text = this.noticeLabel.Text = string.Empty;
        }
    }
}
