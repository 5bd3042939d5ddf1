/*
 * Shows a borderless modal splash form while a caller's SplashStart callback runs on a worker
 * thread, with a status line and an elapsed-time clock. Work shows the form, and OnLoad starts the
 * worker, which hands the form to the callback. The callback reports progress through SetStatus or
 * ShowError, which marshal onto the UI thread with Invoke. When the callback ends, the worker sets
 * DialogResult, which closes the dialog. Work returns true only if the callback did not throw.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Jalmevik.Forest.WinPuma
{
    class SetStatusEventArgs : EventArgs
    {
        public string Text { get; set; }
    }

    class ShowErrorEventArgs : SetStatusEventArgs
    {

    }

    class SplashBox : Form, ISplashBox
    {
        /// <summary>
        /// A static flag, so visual-style setup runs only on the first Work call of the process.
        /// </summary>
        private static Boolean styleinit = false;

        private Label label=new Label();
        private Label time=new Label();

        /// <summary>
        /// Registered in the constructor; these handlers run on the UI thread because SetStatus and
        /// ShowError raise them through Invoke.
        /// </summary>
        private event EventHandler<SetStatusEventArgs> SetStatusEvent;

        private event EventHandler<ShowErrorEventArgs> ShowErrorEvent;

        private SplashStart start = null;

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so its handler can set the clock label
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private DateTime timestart = DateTime.Now;

        private SplashBox(SplashStart start)
        {
            //initialize
            label.Width = 360;
            label.Height = 40;
            label.Location = new Point(20, 60);
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.White;
            label.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(label);

            time.Width = 100;
            time.Height = 20;
            time.BackColor = Color.Transparent;
            time.ForeColor = Color.White;
            time.TextAlign = ContentAlignment.BottomRight;
            this.Controls.Add(time);

            // The form size leaves the label's offset as a margin on both sides: 360 + 2×20 = 400
            // wide, 40 + 2×60 = 160 high.
            this.Width = label.Width + label.Left * 2;
            this.Height = label.Height + label.Top * 2;
            this.Font = new Font("Tahoma", 10.0f, FontStyle.Bold);
            this.BackColor = Color.LightCoral;

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;

            // Puts the clock 5 px from the bottom-right corner, at (400−100−5, 160−20−5) = (295,
            // 135).
            time.Location = new Point
                (
                    Width - time.Width - 5,
                    Height - time.Height - 5
                );

            this.start = start;

            SetStatusEvent += (object sender, SetStatusEventArgs e) =>
            {
                label.Text = e.Text;
                label.Update();
            };

            ShowErrorEvent += (object sender, ShowErrorEventArgs e) =>
            {
                // Invoke is synchronous, so the worker stays blocked until the user dismisses the
                // message box.
                Hide();
                System.MsgBox.ShowError(e.Text);
            };

            timer.Interval = 400;
            timer.Tick += (object sender, EventArgs e) =>
            {
                // Shows the minutes component, so 75 s reads "1:15" and 61 minutes reads "1:00".
                time.Text = (DateTime.Now - timestart).ToString(@"m\:ss");
                time.Update();
            };
            timer.Enabled = true;
        }

        public static Boolean Work(SplashStart start)
        {

            if (!styleinit)
            {
                try
                {
                    // SetCompatibleTextRenderingDefault throws once any window exists, and the
                    // empty catch absorbs that.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch (Exception) { }

                styleinit = true;
            }

            // ShowDialog blocks until the worker sets DialogResult.
            return (new SplashBox(start).ShowDialog() == DialogResult.OK);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starting the worker from OnLoad means the form's handle exists before the callback
            // can Invoke on it.
            new Thread(threadhelper).Start(this);
        }

        protected override void OnClosed(EventArgs e)
        {
            timer.Enabled = false;
            base.OnClosed(e);
        }

        static void threadhelper(object obj)
        {
            SplashBox instance = obj as SplashBox;

            bool bret = true;
            try
            {
                instance.start(instance);
            }
            catch (Exception ex)
            {
                // show dialog to user : Show SplashBox Information and an Error Description.
                bret = false;
                // The error is shown before DialogResult is set, so the dialog closes with Cancel
                // only after the user has seen the message.
                instance.ShowError(ex.Message);
            }
            instance.DialogResult = bret ? DialogResult.OK : DialogResult.Cancel;
        }

        #region ISplashBox Members

        public void SetStatus(string text)
        {
            // The sender is passed as null, and the call waits until the label has been updated
            // and repainted.
            Invoke(SetStatusEvent, new object[] { null, new SetStatusEventArgs { Text = text } });
        }

        public void ShowError(string text)
        {
            Invoke(ShowErrorEvent, new object[] { null, new ShowErrorEventArgs { Text = text } });
        }

        #endregion


    }
}
