/*
 * A user control that edits one argument of a ConfigOption. Show_Configuration builds a single
 * editor control chosen by the argument's format type and value type. Each editor's change handler
 * writes the new value back to Argument.Value, sets Option.ArgumentsChanged and raises
 * ValueChanged. The Default button pushes Info.Default_Value into the editor, so that editor's own
 * handler usually does the write-back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zenmelor.Utils.Configuration;

namespace Zenmelor.QuanoRen.Data
{
    internal partial class Config_Edit_Argument_UI : UserControl
    {
        /// <summary>
        /// Listeners receive the option, the edited argument and its position in option.Arguments,
        /// so one handler can serve many of these controls.
        /// </summary>
        public delegate void ValueChangedHandler(ConfigOption option, ConfigArgument arg, int Index);
        public event ValueChangedHandler ValueChanged;

        /// <summary>
        /// The editor currently shown. but_Default_Click casts it back to the type
        /// Show_Configuration created, so both switches must pick the same control type for each
        /// format and value type.
        /// </summary>
        Control valueCtrl;

        public ConfigOption Option { get;  private set; }
        public ConfigArgument Argument { get; private set; }
        public int Index { get; private set; }

        /// <summary>
        /// index must be a valid position in option.Arguments. The argument is looked up once here,
        /// and all later methods use the stored Argument.
        /// </summary>
        public Config_Edit_Argument_UI(ConfigOption option, int index)
        {
            InitializeComponent();

            Option = option;
            Argument = option.Arguments[index];
            Index = index;

            Show_Configuration();
        }

        /// <summary>
        /// Can be called again to rebuild the editor. The previous editor is removed and disposed
        /// before a new one is created.
        /// </summary>
        public void Show_Configuration()
        {
            l_Arg_Name.Text = Argument.Info.Display_Name ?? "";
            tb_Information.Text = Argument.Info.Information;

            if (valueCtrl != null)
            {
                // Every editor is created with the Name "ValueCtrl", so removing by that key finds
                // the current one.
                Controls.RemoveByKey(valueCtrl.Name);
                valueCtrl.Dispose();
            }

            switch (Argument.Info.Format.Type)
            {
                case ArgumentFormatType.String:

                    // A String-format argument gets a True/False combo box when its value type is
                    // System.Boolean and a free text box for any other value type.
                    switch (Argument.ValueType)
                    {
                        default:
                            var tb = new TextBox
                            {
                                Name = "ValueCtrl",
                                Text = ConfigOption.Convert_Object_ToString(Argument, true)
                            };
                            // The handler is attached only after Text has been set in the
                            // initializer, so filling in the current value does not count as an
                            // edit.
                            tb.TextChanged += Tb_TextChanged;
                            valueCtrl = tb;

                            break;

                        case "System.Boolean":
                            var cb = new ComboBox { Name = "ValueCtrl" };
                            cb.Items.Add(new KeyValuePair<string, bool>("True", true));
                            cb.Items.Add(new KeyValuePair<string, bool>("False", false));

                            // Index 0 is True and index 1 is False, matching the order the items
                            // were added. but_Default_Click relies on the same order. The handler
                            // is attached later, so this initial selection raises nothing.
                            if (Convert.ToBoolean(Argument.Value))
                                cb.SelectedIndex = 0;
                            else
                                cb.SelectedIndex = 1;

                            cb.DisplayMember = nameof(KeyValuePair<string, bool>.Key);
                            cb.ValueMember = nameof(KeyValuePair<string, bool>.Value);
                            cb.SelectedIndexChanged += CbBool_SelectedIndexChanged;

                            valueCtrl = cb;
                            break;
                    }

                    break;

                case ArgumentFormatType.Precise_Hex:
                case ArgumentFormatType.Number:
                case ArgumentFormatType.Hex:
                case ArgumentFormatType.Precise_Number:
                    // All number and hex formats share one NumericUpDown, and Format.Precision
                    // sets the shown decimal places.
                    var nud = new NumericUpDown { Name = "ValueCtrl" };
                    nud.DecimalPlaces = Argument.Info.Format.Precision;

                    switch (Argument.ValueType)
                    {
                        // Minimum and Maximum are set before Value because NumericUpDown throws if
                        // Value lies outside its range. For value types other than Decimal and
                        // Int32, the control keeps its own default range and value.
                        case "System.Decimal":
                            // Range and value are parsed with the current culture.
                            // Nud_ValueChanged formats its text with the invariant culture.
                            nud.Minimum = Convert.ToDecimal(Argument.Info.Range.Min, NumberFormatInfo.CurrentInfo);
                            nud.Maximum = Convert.ToDecimal(Argument.Info.Range.Max, NumberFormatInfo.CurrentInfo);
                            nud.Increment = Convert.ToDecimal(Argument.Info.Range.Step, NumberFormatInfo.CurrentInfo);
                            nud.Value = Convert.ToDecimal(Argument.Value, NumberFormatInfo.CurrentInfo);
                            break;

                        case "System.Int32":
                            nud.Minimum = Convert.ToInt32(Argument.Info.Range.Min, NumberFormatInfo.CurrentInfo);
                            nud.Maximum = Convert.ToInt32(Argument.Info.Range.Max, NumberFormatInfo.CurrentInfo);
                            nud.Increment = Convert.ToInt32(Argument.Info.Range.Step, NumberFormatInfo.CurrentInfo);
                            nud.Value = Convert.ToInt32(Argument.Value, NumberFormatInfo.CurrentInfo);
                            break;
                    }

                    // Hexadecimal changes only how the number is displayed, not the stored Value.
                    if (Argument.Info.Format.Type == ArgumentFormatType.Hex ||
                        Argument.Info.Format.Type == ArgumentFormatType.Precise_Hex)
                        nud.Hexadecimal = true;

                    nud.ValueChanged += Nud_ValueChanged;

                    valueCtrl = nud;
                    break;

                case ArgumentFormatType.Color:
                    var btn = new Button { Name = "ValueCtrl" };
                    // The value is unboxed, so it must be a boxed int holding ARGB. Color_Click
                    // stores exactly that through ToArgb.
                    btn.BackColor = Color.FromArgb((int)Argument.Value);
                    btn.Click += Color_Click;

                    valueCtrl = btn;
                    break;

                case ArgumentFormatType.List:
                    var cb2 = new ComboBox { Name = "ValueCtrl" };

                    tb_Information.Text += "\r\n";

                    // Each entry pairs the item's display name with the whole item, so the
                    // selection handler can read the item's Value and Information.
                    foreach (var item in Argument.Info.Range.Items)
                        cb2.Items.Add(new KeyValuePair<string, ArgumentRangeListItem>(item.Display_Name, item));

                    if (cb2.Items.Count > 0)
                    {
                        // nameof yields only the member names "Key" and "Value", which match the
                        // actual KeyValuePair<string, ArgumentRangeListItem> items.
                        cb2.DisplayMember = nameof(KeyValuePair<string, string>.Key);
                        cb2.ValueMember = nameof(KeyValuePair<string, string>.Value);
                        cb2.SelectedIndexChanged += Cb_SelectedIndexChanged;

                        // Here the handler is attached before the selection is set, so the handler
                        // runs, rewrites Argument.Value and the description, and raises
                        // ValueChanged. Saving and restoring the flag keeps that display step from
                        // marking the option as edited.
                        bool argumentsChanged = Option.ArgumentsChanged;
                        cb2.SelectedIndex = Argument.Find_RangeItemIndex();
                        Option.ArgumentsChanged = argumentsChanged;   // showing the value is no edit
                    }
                    valueCtrl = cb2;
                    break;
            }

            // The editor sits 50 pixels below the name label, at (13, 63) with the designer's
            // label position.
            valueCtrl.Location = new Point(l_Arg_Name.Location.X, l_Arg_Name.Location.Y + 50);
            Controls.Add(valueCtrl);

        }

        private void Nud_ValueChanged(object sender, EventArgs e)
        {
            var nud = (NumericUpDown)sender;

            // Formatting with the invariant culture always hands over "." as the decimal
            // separator. For example, 1.5 becomes "1.5" whatever the UI culture is.
            Argument.Value = ConfigOption.Convert_StringValue_ToObject(Argument.ValueType, nud.Value.ToString(CultureInfo.InvariantCulture));
            Option.ArgumentsChanged = true;

            if (ValueChanged != null)
                ValueChanged.Invoke(Option, Argument, Index);
        }

        private void Tb_TextChanged(object sender, EventArgs e)
        {
            var tb = (TextBox)sender;

            // The raw text is stored as a string whatever ValueType is, and every keystroke raises
            // ValueChanged.
            Argument.Value = tb.Text;
            Option.ArgumentsChanged = true;

            if (ValueChanged != null)
                ValueChanged.Invoke(Option, Argument, Index);
        }

        private void Cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cb = (ComboBox)sender;

            Argument.Value = ((KeyValuePair<string, ArgumentRangeListItem>)cb.SelectedItem).Value.Value;

            // With no argument-level information, only the chosen item's information is shown.
            // Otherwise the argument text, a blank line and the item text are shown; a null item
            // text becomes empty.
            if (Argument.Info.Information == "")
                tb_Information.Text = (((KeyValuePair<string, ArgumentRangeListItem>)cb.SelectedItem).Value.Information ?? "");
            else
                tb_Information.Text = Argument.Info.Information + "\r\n\r\n" + (((KeyValuePair<string, ArgumentRangeListItem>)cb.SelectedItem).Value.Information ?? "");

            Option.ArgumentsChanged = true;

            if (ValueChanged != null)
                ValueChanged.Invoke(Option, Argument, Index);
        }

        private void CbBool_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cb = (ComboBox)sender;

            // The bool half of the selected pair is stored, not its display string.
            Argument.Value = ((KeyValuePair<string, bool>)cb.SelectedItem).Value;

            Option.ArgumentsChanged = true;

            if (ValueChanged != null)
                ValueChanged.Invoke(Option, Argument, Index);
        }

        private void Color_Click(object sender, EventArgs e)
        {
            var cd = new ColorDialog();
            cd.Color = ((Button)sender).BackColor;

            var dr = cd.ShowDialog();

            // Only OK or Yes commits the colour. Cancelling leaves the button, the value and the
            // flag untouched.
            if (dr == DialogResult.Yes || dr == DialogResult.OK)
            {
                ((Button)sender).BackColor = cd.Color;
                Argument.Value = cd.Color.ToArgb();

                Option.ArgumentsChanged = true;

                if (ValueChanged != null)
                    ValueChanged.Invoke(Option, Argument, Index);
            }
        }

        /// <summary>
        /// For text, bool, number and list editors, the value is put into the control, and that
        /// control's change handler stores it and raises ValueChanged. A Color button has no change
        /// event, so that branch writes the argument itself.
        /// </summary>
        private void but_Default_Click(object sender, EventArgs e)
        {
            switch (Argument.Info.Format.Type)
            {
                case ArgumentFormatType.String:
                    switch (Argument.ValueType)
                    {
                        default:
                            ((TextBox)valueCtrl).Text = ConfigOption.Convert_Object_ToString(Argument, Argument.Info.Default_Value, true);
                            break;

                        case "System.Boolean":
                            if (Convert.ToBoolean(Argument.Info.Default_Value))
                                ((ComboBox)valueCtrl).SelectedIndex = 0;
                            else
                                ((ComboBox)valueCtrl).SelectedIndex = 1;
                            break;
                    }
                    break;

                case ArgumentFormatType.Precise_Hex:
                case ArgumentFormatType.Number:
                case ArgumentFormatType.Hex:
                case ArgumentFormatType.Precise_Number:
                    switch (Argument.ValueType)
                    {
                        case "System.Decimal":
                            ((NumericUpDown)valueCtrl).Value = Convert.ToDecimal(Argument.Info.Default_Value, NumberFormatInfo.CurrentInfo);
                            break;

                        case "System.Int32":
                            ((NumericUpDown)valueCtrl).Value = Convert.ToInt32(Argument.Info.Default_Value, NumberFormatInfo.CurrentInfo);
                            break;
                    }

                    break;

                case ArgumentFormatType.Color:
                    ((Button)valueCtrl).BackColor = Color.FromArgb((int)Argument.Info.Default_Value);
                    Argument.Value = Argument.Info.Default_Value;
                    Option.ArgumentsChanged = true;
                    if (ValueChanged != null)
                        ValueChanged.Invoke(Option, Argument, Index);
                    break;

                case ArgumentFormatType.List:
                    // The default is stored first so Find_RangeItemIndex can locate it. If that
                    // index is already selected, no SelectedIndexChanged fires, so the flag is not
                    // set and ValueChanged is not raised.
                    Argument.Value = Argument.Info.Default_Value;
                    ((ComboBox)valueCtrl).SelectedIndex = Argument.Find_RangeItemIndex();
                    break;
            }
        }
    }
}
