/*
 * Edits connection settings in a dialog that works on the object returned by Copy on the settings
 * passed in. The constructor loads the controls from the passed object. Each control's change
 * handler writes its value straight into the held object, which the Settings property exposes. The
 * OK and Abort buttons only set DialogResult and close, so a caller must check DialogResult before
 * using Settings.
 */
using System;
using System.Windows.Forms;

using Zenmelor;
using Zenmelor.Communication;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Settings_Connection is a form for editing connection settings.
    /// </summary>
    internal partial class Settings_Connection : Form
    {
        private Connection_Settings settings;
        public Connection_Settings Settings { get { return settings; } }

        public Settings_Connection(Connection_Settings settings)
        {
            InitializeComponent();
            // Inside the constructor the parameter shadows the field, so the lines below read from
            // the passed object, while the change handlers they trigger write into this field.
            this.settings = settings.Copy();

            // The handler is detached while the list is filled and attached again before
            // SelectedItem is set, so setting it fires the handler and writes the chosen value
            // into the held object.
            cb_Receive_EOT.SelectedIndexChanged -= cb_Receive_EOT_SelectedIndexChanged;
            foreach (EOT_Chars c in Enum.GetValues(typeof(EOT_Chars)))
            {
                cb_Receive_EOT.Items.Add(c);
            }
            cb_Receive_EOT.SelectedIndexChanged += cb_Receive_EOT_SelectedIndexChanged;
            cb_Receive_EOT.SelectedItem = settings.Receive_EOT;

            cb_Send_EOT.SelectedIndexChanged -= cb_Send_EOT_SelectedIndexChanged;
            foreach (EOT_Chars c in Enum.GetValues(typeof(EOT_Chars)))
            {
                cb_Send_EOT.Items.Add(c);
            }
            cb_Send_EOT.SelectedIndexChanged += cb_Send_EOT_SelectedIndexChanged;
            cb_Send_EOT.SelectedItem = settings.Send_EOT;

            cb_AutoReconnect.Checked = settings.Autoreconnect;
            chk_ByteMode.Checked = settings.ByteMode;
            chk_NoDelay.Checked = settings.NoDelay;

            // Setting Value fires the ValueChanged handler; a stored value outside a control's
            // designer Minimum and Maximum makes this setter throw.
            nud_ReplyTimeout.Value = settings.ReplyTimeout;
            nud_TxTimeout.Value = settings.SendTimeout;
            nud_RxTimeout.Value = settings.ReceiveTimeout;
            nud_TxBuffer.Value = settings.SendBufferSize;
            nud_RxBuffer.Value = settings.ReceiveBufferSize;
        }
        
        private void but_Ok_Click(object sender, EventArgs e)
        {
            // Only DialogResult tells OK from Abort; the handlers have already changed the held
            // object either way.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void but_Abort_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void cb_Receive_EOT_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem stays null when nothing is selected, such as when the stored value is
            // not among the items; the held value is then left unchanged.
            if (((ComboBox)sender).SelectedItem != null)
            {
                settings.Receive_EOT = (EOT_Chars)((ComboBox)sender).SelectedItem;
            }
        }

        private void cb_Send_EOT_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((ComboBox)sender).SelectedItem != null)
            {
                settings.Send_EOT = (EOT_Chars)((ComboBox)sender).SelectedItem;
            }
        }

        private void cb_AutoReconnect_CheckedChanged(object sender, EventArgs e)
        { 
            settings.Autoreconnect = ((CheckBox)sender).Checked;
        }

        private void nud_ReplyTimeout_ValueChanged(object sender, EventArgs e)
        {
            // The cast truncates the decimal to int; per the labels this value is in seconds,
            // while the send and receive timeouts are in milliseconds.
            settings.ReplyTimeout = (int)((NumericUpDown)sender).Value;
        }

        private void nud_TxTimeout_ValueChanged(object sender, EventArgs e)
        {
            settings.SendTimeout = (int)((NumericUpDown)sender).Value;
        }

        private void nud_RxTimeout_ValueChanged(object sender, EventArgs e)
        {
            settings.ReceiveTimeout = (int)((NumericUpDown)sender).Value;
        }

        private void nud_TxBuffer_ValueChanged(object sender, EventArgs e)
        {
            settings.SendBufferSize = (int)((NumericUpDown)sender).Value;
        }

        private void nud_RxBuffer_ValueChanged(object sender, EventArgs e)
        {
            settings.ReceiveBufferSize = (int)((NumericUpDown)sender).Value;
        }

        private void chk_ByteMode_CheckedChanged(object sender, EventArgs e)
        {
            settings.ByteMode = chk_ByteMode.Checked;
        }

        private void chk_NoDelay_CheckedChanged(object sender, EventArgs e)
        {
            settings.NoDelay = chk_NoDelay.Checked;
        }
    }
}
