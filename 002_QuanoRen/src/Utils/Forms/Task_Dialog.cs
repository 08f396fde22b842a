/*
 * Modal wait dialog. When it is shown, a background STA thread runs the action and then, on the UI
 * thread, closes the dialog with OK unless a result is already set. Exceptions of the action are
 * swallowed, so OK only means that the action ended. With a cancel action a Cancel button appears.
 * It calls cancel and closes with Cancel at once, while the worker thread may still be running.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Task_Dialog shows a text while an action runs off the UI thread and closes when it ends.
    /// An exception of the action closes it too; the caller checks its own flags.
    /// </summary>
    internal class Task_Dialog : Form
    {
        private readonly Action action;
        private readonly Action cancel;

        public Task_Dialog(string text, Action action) : this(text, action, FormWindowState.Normal) { }

        public Task_Dialog(string text, Action action, FormWindowState windowState) : this(text, action, windowState, null) { }

        public Task_Dialog(string text, Action action, FormWindowState windowState, Action cancel)
        {
            this.action = action;
            this.cancel = cancel;
            Text = text;
            WindowState = windowState;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            // The 60 pixels fit the 50-pixel label, and 30 more make room for the Cancel button.
            ClientSize = new Size(300, cancel != null ? 90 : 60);
            Controls.Add(new Label { Text = text, Dock = DockStyle.Top, Height = 50, TextAlign = ContentAlignment.MiddleCenter });
            if (cancel != null)
            {
                Button but_Cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
                but_Cancel.Click += but_Cancel_Click;
                Controls.Add(but_Cancel);
            }
            Shown += Task_Dialog_Shown;
        }

        /// <summary>
        /// The work starts on Shown rather than in the constructor, so the handle exists for
        /// BeginInvoke when the action ends.
        /// </summary>
        private void Task_Dialog_Shown(object sender, EventArgs e)
        {
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch { }
                // BeginInvoke moves the closing to the UI thread, and the check keeps a Cancel
                // result that is already set. The catch covers the case where the form's handle is
                // gone, where BeginInvoke throws.
                try { BeginInvoke((MethodInvoker)delegate { if (DialogResult == DialogResult.None) DialogResult = DialogResult.OK; }); }
                catch { }
            });
            // The apartment must be set before Start. STA lets the action use COM or UI components
            // that need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive when the program exits
            // during a hanging action.
            thread.IsBackground = true;
            thread.Start();
        }

        private void but_Cancel_Click(object sender, EventArgs e)
        {
            // The dialog closes right after cancel returns, without waiting for the action to end.
            cancel();
            DialogResult = DialogResult.Cancel;
        }
    }
}
