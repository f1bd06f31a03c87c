/*
 * Sends the page's extended integer and float settings to the connected device over the serial
 * port. Both download methods start a task with Task.Run, and that task at once hands the whole
 * body back to the UI thread through Invoke. The serial exchange therefore runs on the UI thread
 * while the pool thread waits. Each method runs in the same order: disable page switching, lock
 * its upload and download buttons, stop timer1, wait, set MultiReadFlag and log, send, then log,
 * clear the flag, restart the timer and unlock. When com_port_flag is 1, values go out as HART
 * commands (CMD146 for bytes, CMD148 for floats), and only where they differ from the cached
 * hart.data_pulse arrays; otherwise every field goes to a fixed register block. The KeyUp handlers
 * at the end run a text check on the first seven integer boxes while the user types.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using static TorvoLor.Form1;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Downloads the extended integer settings. With the port open and com_port_flag 1, it
        /// validates the fields, then writes each byte through CMD146 only when it differs from
        /// hart.data_pulse.extend_var_int. With any other com_port_flag, it hands all 40 text boxes
        /// to registers 4096 to 4135. With the port closed, it only disables and re-enables page
        /// switching and calls buttonColorChangeFunction(9).
        /// </summary>
        private void button_groupbox9_1_download_Function()
        {
            // Task.Run returns at once and the task is never awaited, so the click returns before
            // any of the download happens. An exception thrown inside surfaces only on that task,
            // not in the caller.
            Task task = Task.Run(() =>
            {
                // Invoke runs the delegate on the thread that owns the form and blocks the pool
                // thread until it returns. Every control access, delay and serial exchange below
                // therefore happens on the UI thread, strictly one after another.
                this.Invoke((EventHandler)(delegate
                {
                    // HART 下载逐项 Convert.ToByte：先查每个整数框是 0–255 的整数、每个下拉框有选择，
                    // 否则提示输入有误，不锁页面也不发送
                    byte value;
                    // The input check runs only when the port is open and com_port_flag is 1; with
                    // a closed port or another interface, every field passes here. Radar type 1
                    // checks nine text boxes and seven combo boxes, which together are exactly the
                    // 16 sources read below; any other radar type checks all 40 text boxes. The
                    // byte parsed into value is discarded, since only pass or fail matters.
                    // TrueForAll stops at the first failing control.
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && (radar_type_flag == 1
                        ? !Array.TrueForAll(new TextBox[] { textBox_int_02_value, textBox_int_03_value, textBox_int_04_value, textBox_int_05_value, textBox_int_06_value,
                                                            textBox_int_07_value, textBox_int_08_value, textBox_int_10_value, textBox_int_14_value }, t => byte.TryParse(t.Text, out value))
                          || !Array.TrueForAll(new ComboBox[] { comboBox_int_01_value, comboBox_int_09_value, comboBox_int_11_value, comboBox_int_12_value,
                                                                comboBox_int_13_value, comboBox_int_15_value, comboBox_int_16_value }, c => c.SelectedIndex >= 0)
                        : !Array.TrueForAll(new TextBox[] { textBox_int_01, textBox_int_02, textBox_int_03, textBox_int_04, textBox_int_05, textBox_int_06, textBox_int_07, textBox_int_08,
                                                            textBox_int_09, textBox_int_10, textBox_int_11, textBox_int_12, textBox_int_13, textBox_int_14, textBox_int_15, textBox_int_16,
                                                            textBox_int_17, textBox_int_18, textBox_int_19, textBox_int_20, textBox_int_21, textBox_int_22, textBox_int_23, textBox_int_24,
                                                            textBox_int_25, textBox_int_26, textBox_int_27, textBox_int_28, textBox_int_29, textBox_int_30, textBox_int_31, textBox_int_32,
                                                            textBox_int_33, textBox_int_34, textBox_int_35, textBox_int_36, textBox_int_37, textBox_int_38, textBox_int_39, textBox_int_40 }, t => byte.TryParse(t.Text, out value))))
                    {
                        // The Chinese message is shown when the saved language setting equals
                        // "中文", and the English one in every other case, including an empty
                        // setting.
                        MessageBox.Show(Properties.Settings.Default.Language == "中文" ? "输入数据格式有误，请重新输入！" : "The number format is error, please input again!");
                        // Leaving here also skips buttonColorChangeFunction(9), because nothing
                        // below this point runs for rejected input.
                        return;
                    }
                    // Page switching is disabled before the port test, so the re-enable at the end
                    // pairs with it on both the open-port and the closed-port path.
                    buttonPageChooseEnableFunction(false);

                    // The port is tested again because the earlier test only gated validation. If
                    // the port is closed, nothing is locked, logged or sent, and control falls
                    // through to restoring page switching.
                    if (serialConnect.COM.IsOpen)
                    {
                        // thread lock
                        button_groupbox9_1_upload.Enabled = false;
                        // Both buttons stay disabled for the whole exchange, so neither this
                        // download nor the matching upload can start a second batch until they are
                        // re-enabled after timer1 restarts.
                        button_groupbox9_1_download.Enabled = false;
                        // timer1 is stopped so that its tick work does not share the port with
                        // these requests. It is started again only on the open-port path, after
                        // the last field.
                        timer1.Stop();
                        // Waits DELAY_500 after stopping the timer. This lets any exchange the timer
                        // already started finish before the first request.
                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag stays true for the whole batch and is cleared just before
                        // timer1 restarts, so any code reading it sees the batch as one operation.
                        MultiReadFlag = true;
                        // The dashed lines written before and after the sends bracket this batch
                        // in the log, with the caption line naming the kind of data.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set extern variable int data!");

                        // com_port_flag 1 selects the HART path, which sends only changed values
                        // and only after validation. Any other value selects the register path,
                        // which sends every field.
                        if (com_port_flag == 1)
                        {
                            // i is the field total for the progress bar, not a loop counter: 16
                            // for radar type 1 and 40 otherwise, matching the number of fields
                            // each branch handles. data holds each field's converted byte before
                            // the comparison.
                            byte i, data;
                            if (radar_type_flag == 1) i = 16; else i = 40;

                            // Radar type 1 sends 16 fields from the _value controls. Combo boxes
                            // supply indices 0, 8, 10, 11, 12, 14 and 15, and text boxes supply
                            // the other nine.
                            if (radar_type_flag == 1)
                            {
                                // progressBarDisplay receives the total and the index of the field
                                // about to be handled, so the steps here run 0 to 15. The final
                                // call, with i passed for both, hides the bar.
                                progressBarDisplay(i, 0, DisplayStatus.Display);
                                // For combo boxes, the selected position itself is the value
                                // written. A combo with no selection (SelectedIndex -1) is
                                // refused by the check at the top, before anything is sent.
                                data = Convert.ToByte(comboBox_int_01_value.SelectedIndex);
                                // Field 0 is compared with the cached device value in
                                // extend_var_int[0], and only a difference is sent. Example: with
                                // a cached 2, selection 2 sends nothing, while selection 3 calls
                                // CMD146 with index 0 and data 3.
                                if (data != hart.data_pulse.extend_var_int[0])
                                {
                                    // The first argument is the zero-based field index and the
                                    // second the new byte, so controls numbered 01 to 16 map to
                                    // indices 0 to 15.
                                    Hart_WriteFunction_CMD146(0, data);
                                }
                                else
                                {
                                    // An unchanged field is not sent, and its background is set
                                    // back to the default window color.
                                    comboBox_int_01_value.BackColor = SystemColors.Window;
                                }
                                // Progress moves to step 1 before the second field is converted,
                                // so the bar shows how many fields have already been handled.
                                progressBarDisplay(i, 1, DisplayStatus.Display);
                                // Convert.ToByte on text accepts only whole numbers from 0 to 255.
                                // Empty text, non-digits or values above 255 are refused by the
                                // check at the top, so the conversion here does not throw.
                                data = Convert.ToByte(textBox_int_02_value.Text);
                                // Every remaining field follows the same steps: convert, compare
                                // with the cached entry at the same index, write on a difference,
                                // otherwise reset the background. Here textBox_int_02_value is
                                // index 1, one below the number in its name.
                                if (data != hart.data_pulse.extend_var_int[1])
                                {
                                    Hart_WriteFunction_CMD146(1, data);
                                }
                                else
                                {
                                    textBox_int_02_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 2, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_03_value.Text);
                                // Index 2 comes from textBox_int_03_value; the offset between name
                                // and index holds for the whole radar type 1 list.
                                if (data != hart.data_pulse.extend_var_int[2])
                                {
                                    Hart_WriteFunction_CMD146(2, data);
                                }
                                else
                                {
                                    textBox_int_03_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 3, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_04_value.Text);
                                // Index 3 is compared with its own cached entry, so fields are
                                // judged one by one. Changing one box never causes its neighbours
                                // to be rewritten.
                                if (data != hart.data_pulse.extend_var_int[3])
                                {
                                    Hart_WriteFunction_CMD146(3, data);
                                }
                                else
                                {
                                    textBox_int_04_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 4, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_05_value.Text);
                                if (data != hart.data_pulse.extend_var_int[4])
                                {
                                    Hart_WriteFunction_CMD146(4, data);
                                }
                                else
                                {
                                    textBox_int_05_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 5, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_06_value.Text);
                                // Each CMD146 call finishes before the next field is read, so a
                                // batch with several changed fields sends them in ascending index
                                // order.
                                if (data != hart.data_pulse.extend_var_int[5])
                                {
                                    Hart_WriteFunction_CMD146(5, data);
                                }
                                else
                                {
                                    textBox_int_06_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 6, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_07_value.Text);
                                if (data != hart.data_pulse.extend_var_int[6])
                                {
                                    Hart_WriteFunction_CMD146(6, data);
                                }
                                else
                                {
                                    textBox_int_07_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 7, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_08_value.Text);
                                if (data != hart.data_pulse.extend_var_int[7])
                                {
                                    Hart_WriteFunction_CMD146(7, data);
                                }
                                else
                                {
                                    textBox_int_08_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 8, DisplayStatus.Display);
                                // This is a combo-based field, so the same rule applies: the
                                // selected position is the value written.
                                data = Convert.ToByte(comboBox_int_09_value.SelectedIndex);
                                // Index 8 comes from comboBox_int_09_value. A selection at
                                // position 4 therefore writes 4 whenever the cached value is not
                                // 4.
                                if (data != hart.data_pulse.extend_var_int[8])
                                {
                                    Hart_WriteFunction_CMD146(8, data);
                                }
                                else
                                {
                                    comboBox_int_09_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 9, DisplayStatus.Display);
                                // Index 9 returns to a text box. The order of combo and text
                                // sources here must match the control arrays in the input check,
                                // or an unchecked control could reach Convert.ToByte.
                                data = Convert.ToByte(textBox_int_10_value.Text);
                                if (data != hart.data_pulse.extend_var_int[9])
                                {
                                    Hart_WriteFunction_CMD146(9, data);
                                }
                                else
                                {
                                    textBox_int_10_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 10, DisplayStatus.Display);
                                // Indices 10, 11 and 12 come from three combo boxes in a row, each
                                // sending its selected position.
                                data = Convert.ToByte(comboBox_int_11_value.SelectedIndex);
                                if (data != hart.data_pulse.extend_var_int[10])
                                {
                                    Hart_WriteFunction_CMD146(10, data);
                                }
                                else
                                {
                                    comboBox_int_11_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 11, DisplayStatus.Display);
                                data = Convert.ToByte(comboBox_int_12_value.SelectedIndex);
                                if (data != hart.data_pulse.extend_var_int[11])
                                {
                                    Hart_WriteFunction_CMD146(11, data);
                                }
                                else
                                {
                                    comboBox_int_12_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 12, DisplayStatus.Display);
                                data = Convert.ToByte(comboBox_int_13_value.SelectedIndex);
                                if (data != hart.data_pulse.extend_var_int[12])
                                {
                                    Hart_WriteFunction_CMD146(12, data);
                                }
                                else
                                {
                                    comboBox_int_13_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 13, DisplayStatus.Display);
                                // Index 13 is the last text-box field in this layout; indices 14
                                // and 15 below are combo based.
                                data = Convert.ToByte(textBox_int_14_value.Text);
                                if (data != hart.data_pulse.extend_var_int[13])
                                {
                                    Hart_WriteFunction_CMD146(13, data);
                                }
                                else
                                {
                                    textBox_int_14_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 14, DisplayStatus.Display);
                                data = Convert.ToByte(comboBox_int_15_value.SelectedIndex);
                                if (data != hart.data_pulse.extend_var_int[14])
                                {
                                    Hart_WriteFunction_CMD146(14, data);
                                }
                                else
                                {
                                    comboBox_int_15_value.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 15, DisplayStatus.Display);
                                data = Convert.ToByte(comboBox_int_16_value.SelectedIndex);
                                // Index 15 is the last field of the radar type 1 layout. After it
                                // the progress bar is hidden with i equal to 16.
                                if (data != hart.data_pulse.extend_var_int[15])
                                {
                                    Hart_WriteFunction_CMD146(15, data);
                                }
                                else
                                {
                                    comboBox_int_16_value.BackColor = SystemColors.Window;
                                }
                            }
                            else
                            {
                                // For the 40-field layout, every value comes from a text box. Each
                                // one must parse as a byte from 0 to 255 before download (checked
                                // at the top), even when that setting is not meant to change.
                                progressBarDisplay(i, 0, DisplayStatus.Display);
                                // In the 40-field layout, textBox_int_01 is index 0 and
                                // textBox_int_40 is index 39, each index one below the number in
                                // the name.
                                data = Convert.ToByte(textBox_int_01.Text);
                                // The cache entry at the same index decides whether to send. A box
                                // holding 10 against a cached 10 sends nothing; 11 sends CMD146
                                // with index 0 and data 11.
                                if (data != hart.data_pulse.extend_var_int[0])
                                {
                                    Hart_WriteFunction_CMD146(0, data);
                                }
                                else
                                {
                                    textBox_int_01.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 1, DisplayStatus.Display);
                                // These are the same 40 text boxes that the register path below
                                // hands over, so both interfaces share one set of fields in this
                                // layout.
                                data = Convert.ToByte(textBox_int_02.Text);
                                if (data != hart.data_pulse.extend_var_int[1])
                                {
                                    Hart_WriteFunction_CMD146(1, data);
                                }
                                else
                                {
                                    textBox_int_02.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 2, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_03.Text);
                                if (data != hart.data_pulse.extend_var_int[2])
                                {
                                    Hart_WriteFunction_CMD146(2, data);
                                }
                                else
                                {
                                    textBox_int_03.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 3, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_04.Text);
                                if (data != hart.data_pulse.extend_var_int[3])
                                {
                                    Hart_WriteFunction_CMD146(3, data);
                                }
                                else
                                {
                                    textBox_int_04.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 4, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_05.Text);
                                if (data != hart.data_pulse.extend_var_int[4])
                                {
                                    Hart_WriteFunction_CMD146(4, data);
                                }
                                else
                                {
                                    textBox_int_05.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 5, DisplayStatus.Display);
                                // Index 5 sits at progress step 5 of 40; the bar's position and
                                // the field index stay equal throughout this branch.
                                data = Convert.ToByte(textBox_int_06.Text);
                                if (data != hart.data_pulse.extend_var_int[5])
                                {
                                    Hart_WriteFunction_CMD146(5, data);
                                }
                                else
                                {
                                    textBox_int_06.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 6, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_07.Text);
                                if (data != hart.data_pulse.extend_var_int[6])
                                {
                                    Hart_WriteFunction_CMD146(6, data);
                                }
                                else
                                {
                                    textBox_int_07.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 7, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_08.Text);
                                if (data != hart.data_pulse.extend_var_int[7])
                                {
                                    Hart_WriteFunction_CMD146(7, data);
                                }
                                else
                                {
                                    textBox_int_08.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 8, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_09.Text);
                                if (data != hart.data_pulse.extend_var_int[8])
                                {
                                    Hart_WriteFunction_CMD146(8, data);
                                }
                                else
                                {
                                    textBox_int_09.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 9, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_10.Text);
                                if (data != hart.data_pulse.extend_var_int[9])
                                {
                                    Hart_WriteFunction_CMD146(9, data);
                                }
                                else
                                {
                                    textBox_int_10.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 10, DisplayStatus.Display);
                                // From here the indices pass 10, still within the 40-entry range
                                // this branch reads from extend_var_int.
                                data = Convert.ToByte(textBox_int_11.Text);
                                if (data != hart.data_pulse.extend_var_int[10])
                                {
                                    Hart_WriteFunction_CMD146(10, data);
                                }
                                else
                                {
                                    textBox_int_11.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 11, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_12.Text);
                                if (data != hart.data_pulse.extend_var_int[11])
                                {
                                    Hart_WriteFunction_CMD146(11, data);
                                }
                                else
                                {
                                    textBox_int_12.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 12, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_13.Text);
                                if (data != hart.data_pulse.extend_var_int[12])
                                {
                                    Hart_WriteFunction_CMD146(12, data);
                                }
                                else
                                {
                                    textBox_int_13.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 13, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_14.Text);
                                if (data != hart.data_pulse.extend_var_int[13])
                                {
                                    Hart_WriteFunction_CMD146(13, data);
                                }
                                else
                                {
                                    textBox_int_14.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 14, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_15.Text);
                                if (data != hart.data_pulse.extend_var_int[14])
                                {
                                    Hart_WriteFunction_CMD146(14, data);
                                }
                                else
                                {
                                    textBox_int_15.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 15, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_16.Text);
                                if (data != hart.data_pulse.extend_var_int[15])
                                {
                                    Hart_WriteFunction_CMD146(15, data);
                                }
                                else
                                {
                                    textBox_int_16.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 16, DisplayStatus.Display);
                                // From index 16 on, the fields exist only in the 40-field layout,
                                // since the radar type 1 branch stops at index 15.
                                data = Convert.ToByte(textBox_int_17.Text);
                                if (data != hart.data_pulse.extend_var_int[16])
                                {
                                    Hart_WriteFunction_CMD146(16, data);
                                }
                                else
                                {
                                    textBox_int_17.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 17, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_18.Text);
                                if (data != hart.data_pulse.extend_var_int[17])
                                {
                                    Hart_WriteFunction_CMD146(17, data);
                                }
                                else
                                {
                                    textBox_int_18.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 18, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_19.Text);
                                if (data != hart.data_pulse.extend_var_int[18])
                                {
                                    Hart_WriteFunction_CMD146(18, data);
                                }
                                else
                                {
                                    textBox_int_19.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 19, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_20.Text);
                                if (data != hart.data_pulse.extend_var_int[19])
                                {
                                    Hart_WriteFunction_CMD146(19, data);
                                }
                                else
                                {
                                    textBox_int_20.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 20, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_21.Text);
                                if (data != hart.data_pulse.extend_var_int[20])
                                {
                                    Hart_WriteFunction_CMD146(20, data);
                                }
                                else
                                {
                                    textBox_int_21.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 21, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_22.Text);
                                if (data != hart.data_pulse.extend_var_int[21])
                                {
                                    Hart_WriteFunction_CMD146(21, data);
                                }
                                else
                                {
                                    textBox_int_22.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 22, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_23.Text);
                                if (data != hart.data_pulse.extend_var_int[22])
                                {
                                    Hart_WriteFunction_CMD146(22, data);
                                }
                                else
                                {
                                    textBox_int_23.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 23, DisplayStatus.Display);
                                // Index 23 comes from textBox_int_24; as with all fields here, a
                                // failing parse was already refused by the check at the top.
                                data = Convert.ToByte(textBox_int_24.Text);
                                if (data != hart.data_pulse.extend_var_int[23])
                                {
                                    Hart_WriteFunction_CMD146(23, data);
                                }
                                else
                                {
                                    textBox_int_24.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 24, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_25.Text);
                                if (data != hart.data_pulse.extend_var_int[24])
                                {
                                    Hart_WriteFunction_CMD146(24, data);
                                }
                                else
                                {
                                    textBox_int_25.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 25, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_26.Text);
                                if (data != hart.data_pulse.extend_var_int[25])
                                {
                                    Hart_WriteFunction_CMD146(25, data);
                                }
                                else
                                {
                                    textBox_int_26.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 26, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_27.Text);
                                if (data != hart.data_pulse.extend_var_int[26])
                                {
                                    Hart_WriteFunction_CMD146(26, data);
                                }
                                else
                                {
                                    textBox_int_27.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 27, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_28.Text);
                                if (data != hart.data_pulse.extend_var_int[27])
                                {
                                    Hart_WriteFunction_CMD146(27, data);
                                }
                                else
                                {
                                    textBox_int_28.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 28, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_29.Text);
                                if (data != hart.data_pulse.extend_var_int[28])
                                {
                                    Hart_WriteFunction_CMD146(28, data);
                                }
                                else
                                {
                                    textBox_int_29.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 29, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_30.Text);
                                if (data != hart.data_pulse.extend_var_int[29])
                                {
                                    Hart_WriteFunction_CMD146(29, data);
                                }
                                else
                                {
                                    textBox_int_30.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 30, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_31.Text);
                                if (data != hart.data_pulse.extend_var_int[30])
                                {
                                    Hart_WriteFunction_CMD146(30, data);
                                }
                                else
                                {
                                    textBox_int_31.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 31, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_32.Text);
                                if (data != hart.data_pulse.extend_var_int[31])
                                {
                                    Hart_WriteFunction_CMD146(31, data);
                                }
                                else
                                {
                                    textBox_int_32.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 32, DisplayStatus.Display);
                                // Index 32 comes from textBox_int_33, and its result depends only
                                // on that box and extend_var_int[32].
                                data = Convert.ToByte(textBox_int_33.Text);
                                if (data != hart.data_pulse.extend_var_int[32])
                                {
                                    Hart_WriteFunction_CMD146(32, data);
                                }
                                else
                                {
                                    textBox_int_33.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 33, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_34.Text);
                                if (data != hart.data_pulse.extend_var_int[33])
                                {
                                    Hart_WriteFunction_CMD146(33, data);
                                }
                                else
                                {
                                    textBox_int_34.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 34, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_35.Text);
                                if (data != hart.data_pulse.extend_var_int[34])
                                {
                                    Hart_WriteFunction_CMD146(34, data);
                                }
                                else
                                {
                                    textBox_int_35.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 35, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_36.Text);
                                if (data != hart.data_pulse.extend_var_int[35])
                                {
                                    Hart_WriteFunction_CMD146(35, data);
                                }
                                else
                                {
                                    textBox_int_36.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 36, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_37.Text);
                                if (data != hart.data_pulse.extend_var_int[36])
                                {
                                    Hart_WriteFunction_CMD146(36, data);
                                }
                                else
                                {
                                    textBox_int_37.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 37, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_38.Text);
                                if (data != hart.data_pulse.extend_var_int[37])
                                {
                                    Hart_WriteFunction_CMD146(37, data);
                                }
                                else
                                {
                                    textBox_int_38.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 38, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_39.Text);
                                if (data != hart.data_pulse.extend_var_int[38])
                                {
                                    Hart_WriteFunction_CMD146(38, data);
                                }
                                else
                                {
                                    textBox_int_39.BackColor = SystemColors.Window;
                                }
                                progressBarDisplay(i, 39, DisplayStatus.Display);
                                data = Convert.ToByte(textBox_int_40.Text);
                                // Index 39 is the last of the 40 fields. The progress bar is then
                                // hidden with total and position both 40.
                                if (data != hart.data_pulse.extend_var_int[39])
                                {
                                    Hart_WriteFunction_CMD146(39, data);
                                }
                                else
                                {
                                    textBox_int_40.BackColor = SystemColors.Window;
                                }
                            }
                            // The bar is hidden after either branch, with i passed as both total
                            // and position once all fields are processed.
                            progressBarDisplay(i, i, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The register path always sends 40 fields, whatever radar_type_flag
                            // is, and no input check runs before it; each box is handed to
                            // bufferSendAndReadAnalysisFunction as it stands.
                            byte i = 40;

                            progressBarDisplay(i, 0, DisplayStatus.Display);
                            // Field N goes to register 4096 + (N − 1): textBox_int_01 to 4096,
                            // textBox_int_17 to 4112, textBox_int_40 to 4135. Every call passes
                            // the same "int" and "D2" arguments and runs in turn.
                            serialconnect.bufferSendAndReadAnalysisFunction(4096, textBox_int_01, "int", "D2");
                            progressBarDisplay(i, 1, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4097, textBox_int_02, "int", "D2");
                            progressBarDisplay(i, 2, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4098, textBox_int_03, "int", "D2");
                            progressBarDisplay(i, 3, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4099, textBox_int_04, "int", "D2");
                            progressBarDisplay(i, 4, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4100, textBox_int_05, "int", "D2");
                            progressBarDisplay(i, 5, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4101, textBox_int_06, "int", "D2");
                            progressBarDisplay(i, 6, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4102, textBox_int_07, "int", "D2");
                            progressBarDisplay(i, 7, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4103, textBox_int_08, "int", "D2");
                            progressBarDisplay(i, 8, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4104, textBox_int_09, "int", "D2");
                            progressBarDisplay(i, 9, DisplayStatus.Display);
                            // The addresses rise by one with the box number. Swapping two calls
                            // would write one box's value to the other's register.
                            serialconnect.bufferSendAndReadAnalysisFunction(4105, textBox_int_10, "int", "D2");
                            progressBarDisplay(i, 10, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4106, textBox_int_11, "int", "D2");
                            progressBarDisplay(i, 11, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4107, textBox_int_12, "int", "D2");
                            progressBarDisplay(i, 12, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4108, textBox_int_13, "int", "D2");
                            progressBarDisplay(i, 13, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4109, textBox_int_14, "int", "D2");
                            progressBarDisplay(i, 14, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4110, textBox_int_15, "int", "D2");
                            progressBarDisplay(i, 15, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4111, textBox_int_16, "int", "D2");
                            progressBarDisplay(i, 16, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4112, textBox_int_17, "int", "D2");
                            progressBarDisplay(i, 17, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4113, textBox_int_18, "int", "D2");
                            progressBarDisplay(i, 18, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4114, textBox_int_19, "int", "D2");
                            progressBarDisplay(i, 19, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4115, textBox_int_20, "int", "D2");
                            progressBarDisplay(i, 20, DisplayStatus.Display);
                            // textBox_int_21 goes to 4116, which is 4096 + 20.
                            serialconnect.bufferSendAndReadAnalysisFunction(4116, textBox_int_21, "int", "D2");
                            progressBarDisplay(i, 21, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4117, textBox_int_22, "int", "D2");
                            progressBarDisplay(i, 22, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4118, textBox_int_23, "int", "D2");
                            progressBarDisplay(i, 23, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4119, textBox_int_24, "int", "D2");
                            progressBarDisplay(i, 24, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4120, textBox_int_25, "int", "D2");
                            progressBarDisplay(i, 25, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4121, textBox_int_26, "int", "D2");
                            progressBarDisplay(i, 26, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4122, textBox_int_27, "int", "D2");
                            progressBarDisplay(i, 27, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4123, textBox_int_28, "int", "D2");
                            progressBarDisplay(i, 28, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4124, textBox_int_29, "int", "D2");
                            progressBarDisplay(i, 29, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4125, textBox_int_30, "int", "D2");
                            progressBarDisplay(i, 30, DisplayStatus.Display);
                            // textBox_int_31 goes to 4126; progress step 30 precedes it, one below
                            // its number like every step in this list.
                            serialconnect.bufferSendAndReadAnalysisFunction(4126, textBox_int_31, "int", "D2");
                            progressBarDisplay(i, 31, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4127, textBox_int_32, "int", "D2");
                            progressBarDisplay(i, 32, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4128, textBox_int_33, "int", "D2");
                            progressBarDisplay(i, 33, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4129, textBox_int_34, "int", "D2");
                            progressBarDisplay(i, 34, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4130, textBox_int_35, "int", "D2");
                            progressBarDisplay(i, 35, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4131, textBox_int_36, "int", "D2");
                            progressBarDisplay(i, 36, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4132, textBox_int_37, "int", "D2");
                            progressBarDisplay(i, 37, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4133, textBox_int_38, "int", "D2");
                            progressBarDisplay(i, 38, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(4134, textBox_int_39, "int", "D2");
                            progressBarDisplay(i, 39, DisplayStatus.Display);
                            // textBox_int_40 at 4135 is the last register in the block.
                            serialconnect.bufferSendAndReadAnalysisFunction(4135, textBox_int_40, "int", "D2");
                            // Total and position are both 40 here, which hides the bar after the
                            // last register.
                            progressBarDisplay(i, i, DisplayStatus.NotDisplay);
                        }

                        // The closing log line is written on both the HART and the register path,
                        // before the flag is cleared.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared before timer1 restarts, so the first tick after the
                        // batch already sees it false.
                        MultiReadFlag = false;

                        // timer1 restarts only on the open-port path; if the port was closed it
                        // was never stopped.
                        timer1.Start();
                        // thread release
                        button_groupbox9_1_upload.Enabled = true;
                        // The buttons are unlocked last, after the timer restart, ending the
                        // batch.
                        button_groupbox9_1_download.Enabled = true;
                    }

                    // Runs on every path that passed the input check, including the closed-port
                    // path, undoing the disable made before the port test.
                    buttonPageChooseEnableFunction(true);
                    // buttonColorChangeFunction is called with 9 only after page switching is
                    // restored.
                    buttonColorChangeFunction(9);
                }));
            });
        }
        /// <summary>
        /// 下载扩展浮点型变量：HART 用 CMD148 只写入与 extend_var_float 不同的值，
        /// 其他接口把 20 个浮点数逐个写入 8192 起的寄存器并读回显示
        /// </summary>
        private void button_groupbox9_2_download_Click(object sender, EventArgs e)
        {
            // Same Task.Run and Invoke pattern as the integer download: the pool thread only posts
            // the work and waits, and the body runs on the UI thread.
            Task task = Task.Run(() =>
            {
                this.Invoke((EventHandler)(delegate
                {
                    // This method has no early return, so this disable is always matched by the
                    // enable at the end.
                    buttonPageChooseEnableFunction(false);
                    // With a closed port, nothing is locked, logged or sent, and only page
                    // switching is restored.
                    if (serialConnect.COM.IsOpen)
                    {
                        // thread lock
                        Button upload = radar_type_flag == 1 ? button_groupbox9_4_upload : button_groupbox9_2_upload;
                        // The button pair to lock is chosen by radar_type_flag alone: radar type 1
                        // locks the 9_4 buttons and any other type the 9_2 buttons. The same two
                        // references are re-enabled at the end, so the pair locked is always the
                        // pair released.
                        Button download = radar_type_flag == 1 ? button_groupbox9_4_download : button_groupbox9_2_download;
                        upload.Enabled = false;
                        download.Enabled = false;
                        // As in the integer download, timer1 is stopped and DELAY_500 waited
                        // before the first request, so the batch starts on a quiet port.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag brackets the float batch the same way it brackets the
                        // integer batch.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set extern variable float data!");

                        // The default list holds 20 boxes. The register path uses it unchanged for
                        // every radar type, and the HART path uses it for types other than 1.
                        TextBox[] floatBoxes = { textBox_float_01, textBox_float_02, textBox_float_03, textBox_float_04, textBox_float_05,
                                                 textBox_float_06, textBox_float_07, textBox_float_08, textBox_float_09, textBox_float_10,
                                                 textBox_float_11, textBox_float_12, textBox_float_13, textBox_float_14, textBox_float_15,
                                                 textBox_float_16, textBox_float_17, textBox_float_18, textBox_float_19, textBox_float_20 };
                        if (com_port_flag == 1)
                        {
                            // 导波雷达只显示 8 个浮点数，序号同 CMD148 的应答显示
                            if (radar_type_flag == 1)
                            {
                                // Replacing the array also sets the progress total to 8 and limits
                                // the HART loop to indices 0 to 7.
                                floatBoxes = new TextBox[] { textBox_float_01_value, textBox_float_02_value, textBox_float_03_value, textBox_float_04_value,
                                                             textBox_float_05_value, textBox_float_06_value, textBox_float_07_value, textBox_float_08_value };
                            }
                            // 先检查要转换的浮点框：有误时提示、不发送，照常走下面的解锁步骤
                            if (serialconnect.FloatInput_ValueCheck_Function(floatBoxes))
                            {
                                // A byte counter is enough because the array holds at most 20
                                // boxes. i is both the index into extend_var_float and the index
                                // passed to CMD148.
                                for (byte i = 0; i < floatBoxes.Length; i++)
                                {
                                    // The bar's total is the array length, 8 or 20, and i is the
                                    // field about to be handled.
                                    progressBarDisplay(floatBoxes.Length, i, DisplayStatus.Display);
                                    // Convert.ToSingle parses the text with the current culture's
                                    // number format.
                                    float data = Convert.ToSingle(floatBoxes[i].Text);
                                    // The comparison is exact, so the field is written whenever
                                    // the parsed float is not equal to the cached one. Example:
                                    // text 2.5 against a cached 2.5 sends nothing, while 2.50001
                                    // sends CMD148 with that index.
                                    if (data != hart.data_pulse.extend_var_float[i])
                                    {
                                        Hart_WriteFunction_CMD148(i, data);
                                    }
                                    else
                                    {
                                        // An unchanged field is not sent, and its background
                                        // returns to the default window color.
                                        floatBoxes[i].BackColor = SystemColors.Window;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // 每个浮点数占两个寄存器，第 N 个在 8192 + 2 × (N − 1)
                            for (int i = 0; i < floatBoxes.Length; i++)
                            {
                                progressBarDisplay(floatBoxes.Length, i, DisplayStatus.Display);
                                // Example: the 20th box, i = 19, goes to 8192 + 38 = 8230. This
                                // uses the two-argument form of the call and runs without the
                                // FloatInput check.
                                serialconnect.bufferSendAndReadAnalysisFunction(8192 + 2 * i, floatBoxes[i]);
                            }
                        }
                        // The bar is hidden with equal total and position. This also runs when the
                        // HART check failed and nothing was sent, because it sits outside that if.
                        progressBarDisplay(floatBoxes.Length, floatBoxes.Length, DisplayStatus.NotDisplay);

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared before timer1 restarts, in the same order as the
                        // integer download.
                        MultiReadFlag = false;
                        timer1.Start();
                        // thread release
                        upload.Enabled = true;
                        // The same pair chosen by radar_type_flag is unlocked, after the timer
                        // restart.
                        download.Enabled = true;
                    }
                    // Page switching is restored on every path, including a failed float check and
                    // a closed port.
                    buttonPageChooseEnableFunction(true);
                    // buttonColorChangeFunction(9) runs after every call of this method, since
                    // nothing here returns early.
                    buttonColorChangeFunction(9);
                }));
            });
        }
        /// <summary>
        /// Each KeyUp handler checks its own named box on every key release. It passes that box
        /// rather than sender, so a handler attached to another control would still check the box
        /// in its name.
        /// </summary>
        private void textBox_int_01_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_int_01);
        }

        private void textBox_int_02_KeyUp(object sender, KeyEventArgs e)
        {
            // Same check for textBox_int_02, and it runs on every key, including keys that leave
            // the text unchanged.
            serialconnect.IntInput_TextCheck_Function(textBox_int_02);
        }

        private void textBox_int_03_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_int_03);
        }

        private void textBox_int_04_KeyUp(object sender, KeyEventArgs e)
        {
            // textBox_int_04 is checked by the same shared method; the handler adds no logic of
            // its own.
            serialconnect.IntInput_TextCheck_Function(textBox_int_04);
        }

        private void textBox_int_05_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_int_05);
        }

        private void textBox_int_06_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_int_06);
        }

        private void textBox_int_07_KeyUp(object sender, KeyEventArgs e)
        {
            // textBox_int_07 follows the same one-line pattern as the six handlers above it.
            serialconnect.IntInput_TextCheck_Function(textBox_int_07);
        }
    }
}
