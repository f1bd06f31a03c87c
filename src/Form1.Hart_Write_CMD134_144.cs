/*
 * Writes five groups of device settings over the serial HART link, one method per command. Each
 * method reads values from the form's controls, packs them into a byte payload, sends it, and on a
 * matching reply copies the device's echoed values back into the same controls. radar_type_flag
 * picks the controls: when it is 1 the _guide controls (or the correction boxes, for the last
 * command) are used on both the send and reply side, otherwise the plain ones. Every method raises
 * SEND_CMD_index and overwrites SEND_CMD_code and SEND_CMD_show before calling
 * serialconnect.Hart_ByteFrameArraySend, and the reply check compares currentReciveBuffer[11]
 * against that same SEND_CMD_code. A reply counts only when byte 11 equals the command code and
 * byte 12 exceeds 2; the echoed payload then starts at byte 15, and the method returns true after
 * refreshing the controls.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing.Drawing2D;
using System.Drawing;
using static TorvoLor.bufferTransfer;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sends command 0x86 (134 decimal) with a 17-byte payload: one selection byte followed by
        /// four floats of four bytes each, so 1 + 4 × 4 = 17. The reply echoes the same layout from
        /// byte 15, which puts the four floats at 16, 20, 24 and 28.
        /// </summary>
        public bool Hart_WriteFunction_CMD134()
        {

            byte[] currentSendBuffer_SAFE;

            // SEND_CMD_index is raised before the send, so it advances even when the send or the
            // reply check fails.
            SEND_CMD_index++;
            // The same field is compared with reply byte 11 below, so it must still hold 0x86 when
            // the reply is checked.
            SEND_CMD_code = 0x86;
            // Passed with the code and payload to Hart_ByteFrameArraySend; nothing in this method
            // reads it afterwards.
            SEND_CMD_show = "写回波判决相关参数1-逻辑选择、前波优势、确认时间、最小分辨率、跟随优势：逻辑选择、前波优势、确认时间、最小分辨率、跟随优势：";
            currentSendBuffer_SAFE = new byte[17];

            if (radar_type_flag == 1)
            {
                // Convert.ToByte on SelectedIndex throws OverflowException when nothing is
                // selected (index -1), so the combo box needs a selection before this method runs.
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_logicselect_value_guide.SelectedIndex);
                // Each text box is parsed again for every byte with Convert.ToSingle, which
                // follows the current culture and throws FormatException on text that is not a
                // number. The four bytes of BT.FloatToHex's result are stored in reverse, index 3
                // first and index 0 last, and every float in this file follows that order.
                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value_guide.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value_guide.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value_guide.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value_guide.Text))[0];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value_guide.Text))[3];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value_guide.Text))[2];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value_guide.Text))[1];
                currentSendBuffer_SAFE[8] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value_guide.Text))[0];
                currentSendBuffer_SAFE[9] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value_guide.Text))[3];
                currentSendBuffer_SAFE[10] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value_guide.Text))[2];
                currentSendBuffer_SAFE[11] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value_guide.Text))[1];
                currentSendBuffer_SAFE[12] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value_guide.Text))[0];
                currentSendBuffer_SAFE[13] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value_guide.Text))[3];
                currentSendBuffer_SAFE[14] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value_guide.Text))[2];
                currentSendBuffer_SAFE[15] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value_guide.Text))[1];
                currentSendBuffer_SAFE[16] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value_guide.Text))[0];
            }
            else
            {
                // Same 17-byte layout as the _guide branch, taken from the plain controls; both
                // branches must stay in step with the reply offsets read below.
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_logicselect_value.SelectedIndex);
                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_superiority_value.Text))[0];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value.Text))[3];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value.Text))[2];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value.Text))[1];
                currentSendBuffer_SAFE[8] = BT.FloatToHex(System.Convert.ToSingle(textBox_confirmtime_value.Text))[0];
                currentSendBuffer_SAFE[9] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value.Text))[3];
                currentSendBuffer_SAFE[10] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value.Text))[2];
                currentSendBuffer_SAFE[11] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value.Text))[1];
                currentSendBuffer_SAFE[12] = BT.FloatToHex(System.Convert.ToSingle(textBox_minresolution_value.Text))[0];
                currentSendBuffer_SAFE[13] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value.Text))[3];
                currentSendBuffer_SAFE[14] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value.Text))[2];
                currentSendBuffer_SAFE[15] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value.Text))[1];
                currentSendBuffer_SAFE[16] = BT.FloatToHex(System.Convert.ToSingle(textBox_following_value.Text))[0];
            }


            // currentReciveBuffer is read only after the send reports true; when it reports false
            // the method skips straight to return false and no control changes.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, currentSendBuffer_SAFE) == true)
            {

                //判断应答包是否正确
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code
                    && serialconnect.currentReciveBuffer[12] > 2)
                {

                    // Reply offsets mirror the payload shifted by 15: payload byte 0 comes back at
                    // 15, and payload float bytes 1–4 come back at 16–19, so the second float
                    // starts at 16 + 4 = 20.
                    if (radar_type_flag == 1)//导波
                    {
                        // Assigning a SelectedIndex the combo box does not contain throws
                        // ArgumentOutOfRangeException, so the echoed index must fall within the
                        // item list.
                        comboBox_logicselect_value_guide.SelectedIndex = (int)serialconnect.currentReciveBuffer[15];
                        comboBox_logicselect_value_guide.BackColor = SystemColors.Window;

                        // Hart_ByteArrayToFloat rebuilds a float from the bytes at the given
                        // offset, and floatDisplayLength is the format string used to show it. The
                        // box ends up showing the device's echoed value rather than the text the
                        // user typed.
                        textBox_superiority_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_superiority_value_guide.BackColor = SystemColors.Window;

                        textBox_confirmtime_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_confirmtime_value_guide.BackColor = SystemColors.Window;

                        textBox_minresolution_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_minresolution_value_guide.BackColor = SystemColors.Window;

                        textBox_following_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 28).ToString(Form1.floatDisplayLength);
                        textBox_following_value_guide.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        // This branch sets the combo box through Text, using the item at the
                        // echoed index, instead of through SelectedIndex; Items indexing throws
                        // ArgumentOutOfRangeException for an index past the end of the list.
                        comboBox_logicselect_value.Text = comboBox_logicselect_value.Items[(int)serialconnect.currentReciveBuffer[15]].ToString();
                        textBox_superiority_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_confirmtime_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_minresolution_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_following_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 28).ToString(Form1.floatDisplayLength);

                        // All five backgrounds are reset to the system window colour only after
                        // their echoed values are in place.
                        comboBox_logicselect_value.BackColor = SystemColors.Window;
                        textBox_superiority_value.BackColor = SystemColors.Window;
                        textBox_confirmtime_value.BackColor = SystemColors.Window;
                        textBox_minresolution_value.BackColor = SystemColors.Window;
                        textBox_following_value.BackColor = SystemColors.Window;
                    }

                    // true means the device answered with the matching code and its echo now fills
                    // the controls.
                    return true;
                }
            }
            // Reached when the send fails, the reply carries another command code, or byte 12 is 2
            // or less.
            return false;
        }

        //无回显时，输出位置
        public bool Hart_WriteFunction_CMD136()
        {

            // Sends command 0x88 (136): a 5-byte payload of the echolostaction selection byte
            // followed by the assigndistance float. In the reply the selection returns at byte 15
            // and the float at bytes 16–19.
            byte[] currentSendBuffer_SAFE;

            SEND_CMD_index++;
            // 0x88 is 136; as in the other methods, this value is compared with reply byte 11.
            SEND_CMD_code = 0x88;
            SEND_CMD_show = "写阻尼时间：";
            // 1 index byte + 4 float bytes = 5.
            currentSendBuffer_SAFE= new byte[5];



            if (radar_type_flag == 1)
            {
                // Throws OverflowException if the combo box has no selection (SelectedIndex -1).
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_echolostaction_value_guide.SelectedIndex);

                // FloatToHex's bytes are written in reverse order, index 3 at payload byte 1 down
                // to index 0 at payload byte 4.
                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value_guide.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value_guide.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value_guide.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value_guide.Text))[0];
            }
            else
            {
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_echolostaction_value.SelectedIndex);

                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_assigndistance_value.Text))[0];
            }

            // As in the other commands, the reply buffer is inspected only when the send returns
            // true.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, currentSendBuffer_SAFE) == true)
            {

                //判断应答包是否正确
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code
                    && serialconnect.currentReciveBuffer[12] > 2)    //下位机应答  设置输出成功
                {

                    if (radar_type_flag == 1)//导波
                    {
                        // The reply byte converts implicitly to int; an index with no matching
                        // item throws ArgumentOutOfRangeException.
                        comboBox_echolostaction_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_echolostaction_value_guide.BackColor = SystemColors.Window;

                        // Offset 16 follows the single index byte at 15.
                        textBox_assigndistance_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_assigndistance_value_guide.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        comboBox_echolostaction_value.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_echolostaction_value.BackColor = SystemColors.Window;

                        textBox_assigndistance_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_assigndistance_value.BackColor = SystemColors.Window;
                    }

                    return true;
                }
            }
            // Returned when the send or the reply check fails; the controls keep whatever the user
            // entered.
            return false;
        }

        //跳变参数：跳变方式、间隔距离、等待时间、波速
        public bool Hart_WriteFunction_CMD138()
        {

            // Sends command 0x8A (138): 13 bytes, the jumpmethod selection and then the
            // gapdistance, waitingtime and speed floats at payload offsets 1, 5 and 9. The reply
            // echoes them from byte 15, so the floats come back at 16, 20 and 24.
            byte[] currentSendBuffer_SAFE;

            SEND_CMD_index++;
            SEND_CMD_code = 0x8A;
            SEND_CMD_show = "写跳变设置（导波）：";
            // 1 + 3 × 4 = 13 bytes.
            currentSendBuffer_SAFE= new byte[13];

            if (radar_type_flag == 1)
            {

                // Throws OverflowException when no jump method is selected (SelectedIndex -1).
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_jumpmethod_value_guide.SelectedIndex);

                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value_guide.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value_guide.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value_guide.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value_guide.Text))[0];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value_guide.Text))[3];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value_guide.Text))[2];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value_guide.Text))[1];
                currentSendBuffer_SAFE[8] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value_guide.Text))[0];
                currentSendBuffer_SAFE[9] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value_guide.Text))[3];
                currentSendBuffer_SAFE[10] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value_guide.Text))[2];
                currentSendBuffer_SAFE[11] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value_guide.Text))[1];
                currentSendBuffer_SAFE[12] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value_guide.Text))[0];

            }
            else
            {
                // Same layout as the _guide branch, taken from the plain controls.
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_jumpmethod_value.SelectedIndex);

                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value.Text))[3];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value.Text))[2];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value.Text))[1];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_gapdistance_value.Text))[0];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value.Text))[3];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value.Text))[2];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value.Text))[1];
                currentSendBuffer_SAFE[8] = BT.FloatToHex(System.Convert.ToSingle(textBox_waitingtime_value.Text))[0];
                currentSendBuffer_SAFE[9] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value.Text))[3];
                currentSendBuffer_SAFE[10] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value.Text))[2];
                currentSendBuffer_SAFE[11] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value.Text))[1];
                currentSendBuffer_SAFE[12] = BT.FloatToHex(System.Convert.ToSingle(textBox_speed_value.Text))[0];
            }


            // On a false result nothing below runs and the method returns false.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, currentSendBuffer_SAFE) == true)
            {

                //判断应答包是否正确
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code
                    && serialconnect.currentReciveBuffer[12] > 2)    //下位机应答  设置成功
                {

                    // Reply offsets are 15 for the index and 16, 20, 24 for the three floats.
                    if (radar_type_flag == 1)//导波
                    {
                        comboBox_jumpmethod_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_jumpmethod_value_guide.BackColor = SystemColors.Window;

                        // Each box is rewritten with the echoed value and its background reset
                        // once it is filled.
                        textBox_gapdistance_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_gapdistance_value_guide.BackColor = SystemColors.Window;

                        textBox_waitingtime_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_waitingtime_value_guide.BackColor = SystemColors.Window;

                        textBox_speed_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_speed_value_guide.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        comboBox_jumpmethod_value.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_jumpmethod_value.BackColor = SystemColors.Window;

                        textBox_gapdistance_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_gapdistance_value.BackColor = SystemColors.Window;

                        textBox_waitingtime_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_waitingtime_value.BackColor = SystemColors.Window;

                        textBox_speed_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_speed_value.BackColor = SystemColors.Window;
                    }

                    // true only after all four controls of the chosen branch are refreshed.
                    return true;
                }
            }
            // Reached on a failed send or a reply that does not match the command code and byte 12
            // check.
            return false;
        }

        //写安全参数（集合）电流方向，报警电流和启动电流+阈值
        public bool Hart_WriteFunction_CMD140()
        {

            // Sends command 0x8C (140): a 4-byte payload of three selection indexes
            // (currentdirection, alarmoutput, bootcurrent) and one threshold byte. Unlike the
            // other methods it can return false before any frame goes out. On success it also
            // fills the form fields current_dir, warning_out, start_current and threshold, and
            // hart.data_guide.safe_set.threshold_read.
            byte[] currentSendBuffer_SAFE;

            SEND_CMD_index++;
            SEND_CMD_code = 0x8C;
            SEND_CMD_show = "写电流方向、报警电流、启动电流、信号阈值：";
            // Index bytes go at 0–2 and the threshold at 3; this command sends no floats.
            currentSendBuffer_SAFE = new byte[4];

            if(radar_type_flag == 1)//导波
            {
                // Each Convert.ToByte throws OverflowException for a missing selection (-1),
                // before any frame is sent.
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_currentdirection_value_guide.SelectedIndex);
                currentSendBuffer_SAFE[1] = System.Convert.ToByte(comboBox_alarmoutput_value_guide.SelectedIndex);
                currentSendBuffer_SAFE[2] = System.Convert.ToByte(comboBox_bootcurrent_value_guide.SelectedIndex);
            }
            else
            {
                // Same three indexes from the plain controls; the threshold byte below is chosen
                // the same way for both radar types.
                currentSendBuffer_SAFE[0] = System.Convert.ToByte(comboBox_currentdirection_value.SelectedIndex);
                currentSendBuffer_SAFE[1] = System.Convert.ToByte(comboBox_alarmoutput_value.SelectedIndex);
                currentSendBuffer_SAFE[2] = System.Convert.ToByte(comboBox_bootcurrent_value.SelectedIndex);
            }

            // The threshold byte comes from one of two places. If threshold_select is 1, the last
            // value the device reported is sent back unchanged. Otherwise the volts typed in the
            // box are scaled from 0–3.3 V onto 0–255. For example, 1.0 V gives 1.0*255/3.3 =
            // 77.27, which "f0" formats as "77", so 77 is sent. A value above 3.3 V formats to a
            // number outside 0–255; it is refused with a message and nothing is sent. The caller
            // has checked that the box holds a number.
            if (hart.data_pulse.safe_set.threshold_select == 1)
                currentSendBuffer_SAFE[3] = hart.data_guide.safe_set.threshold_read;
            else if (!byte.TryParse((float.Parse(textBox_axispositiony1_value.Text) * 255f / 3.3f).ToString("f0"), out currentSendBuffer_SAFE[3]))
            {
                // A negative voltage is also refused: -0.5 V gives -38.64, formatted "-39", which
                // byte.TryParse rejects. The message is in Chinese when the Language setting
                // equals "中文" and in English otherwise.
                MessageBox.Show(Properties.Settings.Default.Language == "中文" ? "阈值须在 0 到 3.3 之间！" : "The threshold must be between 0 and 3.3!");
                // No frame is sent, but SEND_CMD_index has already been raised and SEND_CMD_code
                // and SEND_CMD_show already hold this command's values.
                return false;
            }


            // The reply buffer is read only when this call returns true.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, currentSendBuffer_SAFE) == true)
            {

                //判断应答包是否正确
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code
                    && serialconnect.currentReciveBuffer[12] > 2)    //下位机应答  设置成功
                {

                    //必须关注的参数 会在界面显示

                    if (radar_type_flag == 1)//导波
                    {
                        // Reply bytes 15, 16 and 17 echo the three indexes in payload order.
                        // Besides being shown, they are kept in the form fields current_dir,
                        // warning_out and start_current.
                        current_dir = serialconnect.currentReciveBuffer[15];
                        comboBox_currentdirection_value_guide.SelectedIndex = (int)current_dir;
                        comboBox_currentdirection_value_guide.BackColor = SystemColors.Window;

                        // SelectedIndex throws ArgumentOutOfRangeException if the echoed index has
                        // no matching item.
                        warning_out = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value_guide.BackColor = SystemColors.Window;

                        start_current = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value_guide.BackColor = SystemColors.Window;
                    }
                    else  //非导波
                    {
                        // Same reply offsets as the _guide branch; only the target controls
                        // differ.
                        current_dir = serialconnect.currentReciveBuffer[15];
                        comboBox_currentdirection_value.SelectedIndex = (int)current_dir;
                        comboBox_currentdirection_value.BackColor = SystemColors.Window;

                        warning_out = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value.SelectedIndex = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value.BackColor = SystemColors.Window;

                        start_current = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value.SelectedIndex = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value.BackColor = SystemColors.Window;
                    }

                    // Byte 18 is the echoed threshold and is stored here for both radar types.
                    // This stored value is what the threshold_select == 1 path above sends on the
                    // next call.
                    hart.data_guide.safe_set.threshold_read = serialconnect.currentReciveBuffer[18];
                    // Converts the 0–255 byte back to volts by reversing the send-side scaling: 77
                    // gives 77 × 3.3 / 255 ≈ 0.9965, slightly below the 1.0 V that produced it,
                    // because the send side rounded.
                    threshold = hart.data_guide.safe_set.threshold_read*3.3f/255;//存储改变的阈值
                    // Console output only; it does not affect the return value.
                    Console.WriteLine("threshold:"+ threshold.ToString());
                    // true only after the indexes, the fields and the threshold have all been
                    // updated from the reply.
                    return true;
                }
            }
            // Reached on a failed send or a mismatched reply; current_dir, warning_out,
            // start_current and threshold keep their earlier values.
            return false;
        }


        //写零点和比列系数
        public bool Hart_WriteFunction_CMD144()
        {

            // Sends command 0x90 (144) with two floats and no selection byte: the zero value at
            // payload bytes 0–3 and the scale value at 4–7. Because there is no leading index
            // byte, the reply floats start at 15 and 19 rather than 16.
            byte[] currentSendBuffer_SAFE;


            SEND_CMD_index++;
            SEND_CMD_code = 0x90;
            SEND_CMD_show = "写距离相关参数：";
            // 2 floats × 4 bytes = 8.
            currentSendBuffer_SAFE = new byte[8];

            // When the flag is 1 the zero_correction and scale_correction boxes are read,
            // otherwise the zero and scale boxes; both fill the same payload positions.
            if (radar_type_flag == 1)//导波
            {
                // Convert.ToSingle throws FormatException before anything is sent if the box does
                // not hold a number.
                currentSendBuffer_SAFE[0] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_correction_value.Text))[3];
                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_correction_value.Text))[2];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_correction_value.Text))[1];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_correction_value.Text))[0];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_correction_value.Text))[3];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_correction_value.Text))[2];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_correction_value.Text))[1];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_correction_value.Text))[0];

            }
            else
            {

                currentSendBuffer_SAFE[0] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_value.Text))[3];
                currentSendBuffer_SAFE[1] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_value.Text))[2];
                currentSendBuffer_SAFE[2] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_value.Text))[1];
                currentSendBuffer_SAFE[3] = BT.FloatToHex(System.Convert.ToSingle(textBox_zero_value.Text))[0];
                currentSendBuffer_SAFE[4] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_value.Text))[3];
                currentSendBuffer_SAFE[5] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_value.Text))[2];
                currentSendBuffer_SAFE[6] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_value.Text))[1];
                currentSendBuffer_SAFE[7] = BT.FloatToHex(System.Convert.ToSingle(textBox_scale_value.Text))[0];
            }
            // The reply offsets below depend on this payload starting directly with a float.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, currentSendBuffer_SAFE) == true)
            {

                //判断应答包是否正确
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code
                    && serialconnect.currentReciveBuffer[12] > 2)    //下位机应答  设置成功
                {
                    if (radar_type_flag == 1)//导波
                    {
                        // Offsets 15 and 19 lie 4 bytes apart, one float each.
                        textBox_zero_correction_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(Form1.floatDisplayLength);
                        textBox_zero_correction_value.BackColor = SystemColors.Window;
                        textBox_scale_correction_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(Form1.floatDisplayLength);
                        textBox_scale_correction_value.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        // Same offsets as the other branch, written to the plain zero and scale
                        // boxes.
                        textBox_zero_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(Form1.floatDisplayLength);
                        textBox_zero_value.BackColor = SystemColors.Window;
                        textBox_scale_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(Form1.floatDisplayLength);
                        textBox_scale_value.BackColor = SystemColors.Window;
                    }
                    // true once both boxes show the echoed values with their default background.
                    return true;
                }
            }
            // Returned on a failed send or a reply whose code or byte 12 does not pass the check.
            return false;
        }
    }
}
