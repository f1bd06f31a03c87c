/*
 * Sends request frames for device commands 152, 156 to 159, 178, 179, 183, 188, 189 and 243 over
 * the shared serialconnect link, and shows the replies in the form's controls. Every public method
 * follows one pattern: increment SEND_CMD_index, set SEND_CMD_code and SEND_CMD_show, pack a
 * payload from text boxes, combo boxes or static fields, then call
 * serialconnect.Hart_ByteFrameArraySend. A reply is accepted only if byte 11 of
 * currentReciveBuffer repeats the command code and byte 12 is above 2. Reply fields start at byte
 * 15 and are read either as single bytes or as 4-byte floats through BT.Hart_ByteArrayToFloat.
 * Read and write pairs (156/157, 158/159) share one display routine, which also caches some values
 * in hart.data_guide. All methods return false on a failed send or a rejected reply and then leave
 * the controls unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        //152读取距离线性参数（单个线性点，index 0~19）
        public bool Hart_ReadFunction_CMD152(byte index)
        {
            // Holds the result of Hart_ByteFrameArraySend. The reply buffer is only examined when
            // this is true.
            bool OverallSituation_TX = false;
            // One payload byte carrying the point index.
            byte[] data = new byte[1];

            // SEND_CMD_index, SEND_CMD_code and SEND_CMD_show are form-wide fields shared by every
            // command method in this file. They are set before the send, and SEND_CMD_code is
            // compared against reply byte 11 afterwards.
            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 152;
            SEND_CMD_show = "读取距离线性参数：";

            // The index is sent as given, with no range check.
            data[0] = index;     //数据序号

            // Builds and sends the frame from the code, the log caption and the payload; every
            // check below then reads the reply from serialconnect.currentReciveBuffer.
            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                // Byte 11 must repeat the command code and byte 12 must exceed 2. Any other reply,
                // including one carrying a different command code, returns false without touching
                // the form.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答：[15]序号，[16]实际值，[20]测量值（与153相同）
                    float realValue = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16);
                    // Both floats are decoded before the switch, even when the index selects no
                    // boxes. They sit at 16 and 20, after the one-byte echo at 15, and that echo
                    // is never compared with the index that was sent.
                    float measureValue = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20);
                    // Boxes are chosen by the requested index, not the echoed one, and the control
                    // names are one-based. Index 0 fills textBox_real1 and textBox_measure1; index
                    // 4 fills textBox_real5 and textBox_measure5. An index of 20 or more matches
                    // no case, so nothing is shown, yet the method still returns true.
                    switch (index)
                    {
                        case 0:
                            textBox_real1.Text = realValue.ToString(floatDisplayLength);
                            // Restoring SystemColors.Window gives each refreshed box the default
                            // background. Every reply handler in this file does the same after
                            // writing a value.
                            textBox_real1.BackColor = SystemColors.Window;
                            textBox_measure1.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure1.BackColor = SystemColors.Window;
                            break;
                        case 1:
                            textBox_real2.Text = realValue.ToString(floatDisplayLength);
                            textBox_real2.BackColor = SystemColors.Window;
                            textBox_measure2.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure2.BackColor = SystemColors.Window;
                            break;
                        case 2:
                            textBox_real3.Text = realValue.ToString(floatDisplayLength);
                            textBox_real3.BackColor = SystemColors.Window;
                            textBox_measure3.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure3.BackColor = SystemColors.Window;
                            break;
                        case 3:
                            textBox_real4.Text = realValue.ToString(floatDisplayLength);
                            textBox_real4.BackColor = SystemColors.Window;
                            textBox_measure4.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure4.BackColor = SystemColors.Window;
                            break;
                        case 4:
                            textBox_real5.Text = realValue.ToString(floatDisplayLength);
                            textBox_real5.BackColor = SystemColors.Window;
                            textBox_measure5.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure5.BackColor = SystemColors.Window;
                            break;
                        case 5:
                            textBox_real6.Text = realValue.ToString(floatDisplayLength);
                            textBox_real6.BackColor = SystemColors.Window;
                            textBox_measure6.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure6.BackColor = SystemColors.Window;
                            break;
                        case 6:
                            textBox_real7.Text = realValue.ToString(floatDisplayLength);
                            textBox_real7.BackColor = SystemColors.Window;
                            textBox_measure7.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure7.BackColor = SystemColors.Window;
                            break;
                        case 7:
                            textBox_real8.Text = realValue.ToString(floatDisplayLength);
                            textBox_real8.BackColor = SystemColors.Window;
                            textBox_measure8.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure8.BackColor = SystemColors.Window;
                            break;
                        case 8:
                            textBox_real9.Text = realValue.ToString(floatDisplayLength);
                            textBox_real9.BackColor = SystemColors.Window;
                            textBox_measure9.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure9.BackColor = SystemColors.Window;
                            break;
                        case 9:
                            textBox_real10.Text = realValue.ToString(floatDisplayLength);
                            textBox_real10.BackColor = SystemColors.Window;
                            textBox_measure10.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure10.BackColor = SystemColors.Window;
                            break;
                        case 10:
                            textBox_real11.Text = realValue.ToString(floatDisplayLength);
                            textBox_real11.BackColor = SystemColors.Window;
                            textBox_measure11.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure11.BackColor = SystemColors.Window;
                            break;
                        case 11:
                            textBox_real12.Text = realValue.ToString(floatDisplayLength);
                            textBox_real12.BackColor = SystemColors.Window;
                            textBox_measure12.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure12.BackColor = SystemColors.Window;
                            break;
                        case 12:
                            textBox_real13.Text = realValue.ToString(floatDisplayLength);
                            textBox_real13.BackColor = SystemColors.Window;
                            textBox_measure13.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure13.BackColor = SystemColors.Window;
                            break;
                        case 13:
                            textBox_real14.Text = realValue.ToString(floatDisplayLength);
                            textBox_real14.BackColor = SystemColors.Window;
                            textBox_measure14.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure14.BackColor = SystemColors.Window;
                            break;
                        case 14:
                            textBox_real15.Text = realValue.ToString(floatDisplayLength);
                            textBox_real15.BackColor = SystemColors.Window;
                            textBox_measure15.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure15.BackColor = SystemColors.Window;
                            break;
                        case 15:
                            textBox_real16.Text = realValue.ToString(floatDisplayLength);
                            textBox_real16.BackColor = SystemColors.Window;
                            textBox_measure16.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure16.BackColor = SystemColors.Window;
                            break;
                        case 16:
                            textBox_real17.Text = realValue.ToString(floatDisplayLength);
                            textBox_real17.BackColor = SystemColors.Window;
                            textBox_measure17.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure17.BackColor = SystemColors.Window;
                            break;
                        case 17:
                            textBox_real18.Text = realValue.ToString(floatDisplayLength);
                            textBox_real18.BackColor = SystemColors.Window;
                            textBox_measure18.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure18.BackColor = SystemColors.Window;
                            break;
                        case 18:
                            textBox_real19.Text = realValue.ToString(floatDisplayLength);
                            textBox_real19.BackColor = SystemColors.Window;
                            textBox_measure19.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure19.BackColor = SystemColors.Window;
                            break;
                        case 19:
                            textBox_real20.Text = realValue.ToString(floatDisplayLength);
                            textBox_real20.BackColor = SystemColors.Window;
                            textBox_measure20.Text = measureValue.ToString(floatDisplayLength);
                            textBox_measure20.BackColor = SystemColors.Window;
                            break;
                    }
                    // True means the reply passed the code and byte 12 checks, not that the index
                    // had a box to show it in.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A failed send returns false before currentReciveBuffer is read.
                return false;
            }
        }

        //156读取基本设置（导波）：二次滤波、介质类型、应用模式、介电常数
        public bool Hart_ReadFunction_CMD156()
        {
            bool OverallSituation_TX = false;
            // Empty payload: the read sends only the command code.
            byte[] data = new byte[0];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 156;
            SEND_CMD_show = "读取基本设置参数（导波）：";

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // Decoding is left to Hart_ReplyShowFunction_CMD156. It reads
                    // currentReciveBuffer directly, so it must run straight after the send, while
                    // the buffer still holds this reply.
                    Hart_ReplyShowFunction_CMD156();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //157写入基本设置（导波），16字节，布局与156应答相同
        public bool Hart_WriteFunction_CMD157()
        {
            bool OverallSituation_TX = false;
            // Sixteen bytes in the same order as the 156 reply: damping byte, medium byte, mode
            // byte and selection byte, then three 4-byte floats at payload offsets 4, 8 and 12.
            byte[] data = new byte[16];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 157;
            SEND_CMD_show = "写入基本设置参数（导波）：";

            // Convert.ToByte accepts only integer text from 0 to 255. Anything else throws
            // FormatException or OverflowException before any frame is sent, and the same holds
            // for every parse below.
            data[0] = Convert.ToByte(textBox_sec_damping_value.Text);
            //介质类型未选中时沿用上次读到的值
            if (comboBox26.SelectedIndex >= 0)
            {
                // A selected index is sent directly as the medium byte, matching how reply byte 16
                // is applied as a combo index.
                data[1] = Convert.ToByte(comboBox26.SelectedIndex);
            }
            else
            {
                // Falls back to the value cached by Hart_ReplyShowFunction_CMD156. That cache
                // keeps the device byte even when it lies outside the combo's items, so with no
                // selection an unrecognised medium type is sent back exactly as the device gave
                // it.
                data[1] = hart.data_guide.base_set.medium_type;
            }
            // SelectedIndex must be 0 or more here, because Convert.ToByte throws
            // OverflowException on -1.
            data[2] = Convert.ToByte(comboBox_application_mode_value.SelectedIndex);
            // The radio state is packed as 1 for the calculated option and 0 otherwise, the same
            // mapping that reply byte 18 uses to set the buttons.
            if (radioButton_dielectricconstant_cal.Checked == true)
            {
                data[3] = 1;
            }
            else
            {
                data[3] = 0;
            }

            // Each float is parsed from text with Convert.ToSingle, which follows the current
            // culture's decimal separator. BT.FloatToHex then splits it, and its bytes are placed
            // in index order 3, 2, 1, 0. Bytes 4 to 7 line up with reply offset 19, where
            // textBox104 is read back.
            data[4] = BT.FloatToHex(Convert.ToSingle(textBox104.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox104.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox104.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox104.Text))[0];

            // The upper-liquid value fills bytes 8 to 11 and is read back from reply offset 23.
            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_set_value.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_set_value.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_set_value.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_set_value.Text))[0];

            // The last float fills bytes 12 to 15 and is read back from reply offset 27.
            data[12] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_cal_value.Text))[3];
            data[13] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_cal_value.Text))[2];
            data[14] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_cal_value.Text))[1];
            data[15] = BT.FloatToHex(Convert.ToSingle(textBox_dielectricconstant_cal_value.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                // The write reply must pass the same two checks as a read. On failure the typed
                // values stay on screen, unconfirmed and with their backgrounds unchanged.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // The reply goes through the 156 routine, which rewrites every control this
                    // method read. The boxes therefore end up showing what the device stored
                    // rather than what was typed.
                    Hart_ReplyShowFunction_CMD156();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //156/157应答相同：显示基本设置（导波）
        private void Hart_ReplyShowFunction_CMD156()
        {
            //二次滤波
            hart.data_guide.base_set.sec_damping = serialconnect.currentReciveBuffer[15];
            // Byte 15 is cached in hart.data_guide.base_set and shown in decimal, the form that
            // Hart_WriteFunction_CMD157 parses back with Convert.ToByte.
            textBox_sec_damping_value.Text = hart.data_guide.base_set.sec_damping.ToString();
            textBox_sec_damping_value.BackColor = SystemColors.Window;

            //介质类型（下拉框选项未在代码中设置，越界时只保存不选中）
            hart.data_guide.base_set.medium_type = serialconnect.currentReciveBuffer[16];
            // An out-of-range medium type is cached but not selected, so the combo keeps whatever
            // selection it already had. For example, with 4 items, byte 6 is cached and the combo
            // stays as it was. Only when there is no selection at all does
            // Hart_WriteFunction_CMD157 fall back to the cached 6.
            if (hart.data_guide.base_set.medium_type < comboBox26.Items.Count)
            {
                comboBox26.SelectedIndex = hart.data_guide.base_set.medium_type;
            }
            comboBox26.BackColor = SystemColors.Window;

            //应用模式（快速设置页的应用类型同步）
            hart.data_guide.base_set.application_mode = serialconnect.currentReciveBuffer[17];
            // Byte 17 is applied as an index to both the application-mode combo and the
            // application-type combo. Each must have more items than the value, otherwise setting
            // SelectedIndex throws ArgumentOutOfRangeException.
            comboBox_application_mode_value.SelectedIndex = hart.data_guide.base_set.application_mode;
            comboBox_application_mode_value.BackColor = SystemColors.Window;
            comboBox_application_type_value.SelectedIndex = hart.data_guide.base_set.application_mode;
            comboBox_application_type_value.BackColor = SystemColors.Window;

            //介电常数选择：0 上层液体介电常数，1 实际界面距离
            if (serialconnect.currentReciveBuffer[18] == 0)
            {
                // Byte 18 equal to 0 checks the set option; any nonzero value, not only 1, checks
                // the calculated option. Both buttons are written explicitly, so the result does
                // not depend on them sharing a group.
                radioButton_dielectricconstant_set.Checked = true;
                radioButton_dielectricconstant_cal.Checked = false;
            }
            else
            {
                radioButton_dielectricconstant_set.Checked = false;
                radioButton_dielectricconstant_cal.Checked = true;
            }

            //气相区介电常数
            hart.data_guide.base_set.dielectricconstant_gas_phase = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19);
            // The floats at 19, 23 and 27 are each cached in base_set before display and formatted
            // with floatDisplayLength.
            textBox104.Text = hart.data_guide.base_set.dielectricconstant_gas_phase.ToString(floatDisplayLength);
            textBox104.BackColor = SystemColors.Window;

            //上层液体介电常数
            hart.data_guide.base_set.dielectricconstant_set = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23);
            textBox_dielectricconstant_set_value.Text = hart.data_guide.base_set.dielectricconstant_set.ToString(floatDisplayLength);
            textBox_dielectricconstant_set_value.BackColor = SystemColors.Window;

            //实际界面距离
            hart.data_guide.base_set.dielectricconstant_cal = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27);
            // The value shown here is what Hart_WriteFunction_CMD157 packs into its last four
            // bytes.
            textBox_dielectricconstant_cal_value.Text = hart.data_guide.base_set.dielectricconstant_cal.ToString(floatDisplayLength);
            textBox_dielectricconstant_cal_value.BackColor = SystemColors.Window;
        }

        //158读取回波判决相关参数2（导波）：幅度上下限、分辨率、宽度、回波个数等
        public bool Hart_ReadFunction_CMD158()
        {
            bool OverallSituation_TX = false;
            // Empty payload: only the command code is sent.
            byte[] data = new byte[0];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 158;
            SEND_CMD_show = "读取回波判决相关参数2（导波）：";

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // Hart_ReplyShowFunction_CMD158 reads the buffer directly, so it runs
                    // immediately after the checks.
                    Hart_ReplyShowFunction_CMD158();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //159写回波判决相关参数2（导波），32字节，布局与158应答相同
        public bool Hart_WriteFunction_CMD159()
        {
            bool OverallSituation_TX = false;
            // Thirty-two bytes. Seven floats fill offsets 0 to 27, in the same order as the 158
            // reply floats at 15 to 39. Four single bytes fill 28 to 31 and come back at 43 to 46,
            // so each payload offset plus 15 gives its reply offset.
            byte[] data = new byte[32];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 159;
            SEND_CMD_show = "写回波判决相关参数2（导波）：";

            // As in the 157 payload, each float's bytes are taken from BT.FloatToHex in index
            // order 3, 2, 1, 0.
            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_upper_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_upper_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_upper_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_upper_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_lower_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_lower_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_lower_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_amplitude_lower_value.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_maxresolution_value_guide.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_maxresolution_value_guide.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_maxresolution_value_guide.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_maxresolution_value_guide.Text))[0];

            data[12] = BT.FloatToHex(Convert.ToSingle(textBox_front_max_resolution_value.Text))[3];
            data[13] = BT.FloatToHex(Convert.ToSingle(textBox_front_max_resolution_value.Text))[2];
            data[14] = BT.FloatToHex(Convert.ToSingle(textBox_front_max_resolution_value.Text))[1];
            data[15] = BT.FloatToHex(Convert.ToSingle(textBox_front_max_resolution_value.Text))[0];

            data[16] = BT.FloatToHex(Convert.ToSingle(textBox_front_min_resolution_value.Text))[3];
            data[17] = BT.FloatToHex(Convert.ToSingle(textBox_front_min_resolution_value.Text))[2];
            data[18] = BT.FloatToHex(Convert.ToSingle(textBox_front_min_resolution_value.Text))[1];
            data[19] = BT.FloatToHex(Convert.ToSingle(textBox_front_min_resolution_value.Text))[0];

            data[20] = BT.FloatToHex(Convert.ToSingle(textBox_max_with_value.Text))[3];
            data[21] = BT.FloatToHex(Convert.ToSingle(textBox_max_with_value.Text))[2];
            data[22] = BT.FloatToHex(Convert.ToSingle(textBox_max_with_value.Text))[1];
            data[23] = BT.FloatToHex(Convert.ToSingle(textBox_max_with_value.Text))[0];

            data[24] = BT.FloatToHex(Convert.ToSingle(textBox_min_with_value.Text))[3];
            data[25] = BT.FloatToHex(Convert.ToSingle(textBox_min_with_value.Text))[2];
            data[26] = BT.FloatToHex(Convert.ToSingle(textBox_min_with_value.Text))[1];
            data[27] = BT.FloatToHex(Convert.ToSingle(textBox_min_with_value.Text))[0];

            // The three combo indexes must each be 0 or more for Convert.ToByte to accept them.
            data[28] = Convert.ToByte(comboBox_resolution_selection_value.SelectedIndex);
            data[29] = Convert.ToByte(comboBox_echo_number_value.SelectedIndex);
            data[30] = Convert.ToByte(comboBox_front_back_value.SelectedIndex);
            // The free-text byte must be integer text from 0 to 255.
            data[31] = Convert.ToByte(textBox_variable_one_value.Text);

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // The reply is shown through Hart_ReplyShowFunction_CMD158, which sets the
                    // same controls that were read above.
                    Hart_ReplyShowFunction_CMD158();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //158/159应答相同：显示回波判决相关参数2（导波）
        private void Hart_ReplyShowFunction_CMD158()
        {
            //回波评估阈值（曲线上的幅度上下限）
            hart.data_guide.system_set.echo_judge.amplitude_upper = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
            // Only the two amplitude limits are cached, in hart.data_guide.system_set.echo_judge.
            // The other floats go straight into text boxes and are kept nowhere else.
            textBox_amplitude_upper_value.Text = hart.data_guide.system_set.echo_judge.amplitude_upper.ToString(floatDisplayLength);
            textBox_amplitude_upper_value.BackColor = SystemColors.Window;

            hart.data_guide.system_set.echo_judge.amplitude_lower = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19);
            textBox_amplitude_lower_value.Text = hart.data_guide.system_set.echo_judge.amplitude_lower.ToString(floatDisplayLength);
            textBox_amplitude_lower_value.BackColor = SystemColors.Window;

            // The offsets step by 4 from 23 to 39, in the same order the write packs payload bytes
            // 8 to 27.
            textBox_maxresolution_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
            textBox_maxresolution_value_guide.BackColor = SystemColors.Window;

            textBox_front_max_resolution_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
            textBox_front_max_resolution_value.BackColor = SystemColors.Window;

            textBox_front_min_resolution_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
            textBox_front_min_resolution_value.BackColor = SystemColors.Window;

            textBox_max_with_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
            textBox_max_with_value.BackColor = SystemColors.Window;

            textBox_min_with_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
            textBox_min_with_value.BackColor = SystemColors.Window;

            // Bytes 43 to 45 are applied directly as combo indexes. Each must be below that
            // combo's item count, or SelectedIndex throws ArgumentOutOfRangeException.
            comboBox_resolution_selection_value.SelectedIndex = serialconnect.currentReciveBuffer[43];
            comboBox_resolution_selection_value.BackColor = SystemColors.Window;

            comboBox_echo_number_value.SelectedIndex = serialconnect.currentReciveBuffer[44];
            comboBox_echo_number_value.BackColor = SystemColors.Window;

            comboBox_front_back_value.SelectedIndex = serialconnect.currentReciveBuffer[45];
            comboBox_front_back_value.BackColor = SystemColors.Window;

            // Byte 46 is shown as decimal text, matching the Convert.ToByte parse in
            // Hart_WriteFunction_CMD159.
            textBox_variable_one_value.Text = serialconnect.currentReciveBuffer[46].ToString();
            textBox_variable_one_value.BackColor = SystemColors.Window;
        }

        //178写跳变设置（导波界面）：跳变方式、间隔距离、等待时间、波速
        public bool Hart_WriteFunction_CMD178()
        {
            bool OverallSituation_TX = false;
            // Thirteen bytes: one method byte at 0, then three floats at offsets 1, 5 and 9.
            byte[] data = new byte[13];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 178;
            SEND_CMD_show = "写跳变设置（导波界面）：";

            // SelectedIndex must be 0 or more for Convert.ToByte to accept it.
            data[0] = Convert.ToByte(comboBox_jumpmethod_value_guide_interface.SelectedIndex);

            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_gapdistance_value_guide_interface.Text))[3];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_gapdistance_value_guide_interface.Text))[2];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_gapdistance_value_guide_interface.Text))[1];
            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_gapdistance_value_guide_interface.Text))[0];

            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_waitingtime_value_guide_interface.Text))[3];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_waitingtime_value_guide_interface.Text))[2];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_waitingtime_value_guide_interface.Text))[1];
            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_waitingtime_value_guide_interface.Text))[0];

            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_speed_value_guide_interface.Text))[3];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_speed_value_guide_interface.Text))[2];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_speed_value_guide_interface.Text))[1];
            data[12] = BT.FloatToHex(Convert.ToSingle(textBox_speed_value_guide_interface.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答按175的布局：[35]跳变方式，[23]间隔距离，[27]等待时间，[31]波速
                    comboBox_jumpmethod_value_guide_interface.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[35]);
                    comboBox_jumpmethod_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_gapdistance_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_gapdistance_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_waitingtime_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_waitingtime_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_speed_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_speed_value_guide_interface.BackColor = SystemColors.Window;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //179清除诊断数据，index为0xFF时全部清除
        public bool Hart_WriteFunction_CMD179(byte index)
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[1];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 179;
            SEND_CMD_show = "清除诊断数据：";

            // Any byte value is sent; the method does no range check.
            data[0] = index;

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                // Success depends only on the code and byte 12 checks; no reply field is read and
                // no control changes.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答回显[15]，无界面更新，清除后的值由9号指令读取
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //183写厂商编码和扩展设备类型编码
        public bool Hart_WriteFunction_CMD183()
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[4];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 183;
            SEND_CMD_show = "写厂商编码和扩展设备类型编码：";

            // Both boxes are parsed as hexadecimal into 16-bit values. Text above FFFF throws
            // OverflowException and non-hex text throws FormatException. Example: "1A2B" gives
            // 0x1A2B, so data[0] is 0x1A and data[1] is 0x2B.
            int manufacturerCode = Convert.ToUInt16(textBox_Manufacturer_code_value.Text, 16);
            int deviceTypeCode = Convert.ToUInt16(textBox_Extende_device_type_code_value.Text, 16);
            // Each code is sent high byte first.
            data[0] = (byte)(manufacturerCode >> 8);
            data[1] = (byte)(manufacturerCode);
            data[2] = (byte)(deviceTypeCode >> 8);
            data[3] = (byte)(deviceTypeCode);

            // The frame is sent only after both parses succeed, so a bad entry in either box sends
            // nothing.
            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //只更新显示，不改长地址和雷达类型（与182不同）
                    textBox_Manufacturer_code_value.Text = serialconnect.currentReciveBuffer[15].ToString("X2") + serialconnect.currentReciveBuffer[16].ToString("X2");
                    textBox_Manufacturer_code_value.BackColor = SystemColors.Window;
                    textBox_Extende_device_type_code_value.Text = serialconnect.currentReciveBuffer[17].ToString("X2") + serialconnect.currentReciveBuffer[18].ToString("X2");
                    textBox_Extende_device_type_code_value.BackColor = SystemColors.Window;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //188写波形显示范围（定值更改、关闭波形时恢复默认范围）
        public bool Hart_WriteFunction_CMD188()
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[8];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 188;
            SEND_CMD_show = "写波形显示范围：";

            // X1 fills bytes 0 to 3 and X2 fills bytes 4 to 7, each split with the 3, 2, 1, 0
            // index order.
            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // The echoed floats at 15 and 19 replace the typed text, leaving the boxes in
                    // floatDisplayLength format.
                    textBox_axispositionx1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBox_axispositionx1_value.BackColor = SystemColors.Window;
                    textBox_axispositionx2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_axispositionx2_value.BackColor = SystemColors.Window;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //188-1刷新曲线前写波形显示起点、终点（curveStart、curveXMax）
        public bool Hart_WriteFunction_CMD188_1()
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[8];

            SEND_CMD_index = SEND_CMD_index + 1;
            // Shares command code 188 and the 8-byte layout with Hart_WriteFunction_CMD188, but
            // takes the range from the static Form1.curveStart and Form1.curveXMax. Those fields
            // must already hold the wanted range when this is called.
            SEND_CMD_code = 188;
            SEND_CMD_show = "写波形显示起点、终点：";

            data[0] = BT.FloatToHex(Form1.curveStart)[3];
            data[1] = BT.FloatToHex(Form1.curveStart)[2];
            data[2] = BT.FloatToHex(Form1.curveStart)[1];
            data[3] = BT.FloatToHex(Form1.curveStart)[0];

            data[4] = BT.FloatToHex(Form1.curveXMax)[3];
            data[5] = BT.FloatToHex(Form1.curveXMax)[2];
            data[6] = BT.FloatToHex(Form1.curveXMax)[1];
            data[7] = BT.FloatToHex(Form1.curveXMax)[0];

            // No text box is read, so building this payload cannot throw a parse exception.
            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答回显，无界面更新
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //189写波位设置（导波）：空管、满管、界面、固液
        public bool Hart_WriteFunction_CMD189()
        {
            bool OverallSituation_TX = false;
            // Three floats, X1, X2 and Y1, in bytes 0 to 3, 4 to 7 and 8 to 11. X1 and X2 come
            // from the same text boxes that command 188 uses.
            byte[] data = new byte[12];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 189;
            SEND_CMD_show = "写波位设置（导波）：";

            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                // A matching reply is accepted without reading any field or changing any
                // background.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答回显，无界面更新
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //189-1新建虚假回波：1001、起点X1、0
        public bool Hart_WriteFunction_CMD189_1()
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[12];

            SEND_CMD_index = SEND_CMD_index + 1;
            // Same code 189 and 12-byte layout as Hart_WriteFunction_CMD189, but the first float
            // is the constant 1001 and the third is 0. Only the middle float comes from
            // textBox_axispositionx1_value.
            SEND_CMD_code = 189;
            SEND_CMD_show = "新建虚假回波（设置虚假回波起点）：";

            data[0] = BT.FloatToHex((float)1001)[3];
            data[1] = BT.FloatToHex((float)1001)[2];
            data[2] = BT.FloatToHex((float)1001)[1];
            data[3] = BT.FloatToHex((float)1001)[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[0];

            data[8] = BT.FloatToHex((float)0)[3];
            data[9] = BT.FloatToHex((float)0)[2];
            data[10] = BT.FloatToHex((float)0)[1];
            data[11] = BT.FloatToHex((float)0)[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答回显
                    textBox_axispositionx1_value.BackColor = SystemColors.Window;
                    // Only the X1 box background is reset, because it is the only box whose value
                    // was sent.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //189-2修改虚假回波：X1、X2、Y1
        public bool Hart_WriteFunction_CMD189_2()
        {
            bool OverallSituation_TX = false;
            // The payload is identical to Hart_WriteFunction_CMD189. The only difference is that a
            // good reply resets the backgrounds of all three boxes that were sent.
            byte[] data = new byte[12];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 189;
            SEND_CMD_show = "修改虚假回波：";

            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx1_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_axispositionx2_value.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_axispositiony1_value.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    //应答回显
                    textBox_axispositionx1_value.BackColor = SystemColors.Window;
                    textBox_axispositionx2_value.BackColor = SystemColors.Window;
                    textBox_axispositiony1_value.BackColor = SystemColors.Window;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //243写入产品序列号（10字节ASCII，不足补'\0'）
        public bool Hart_WriteFunction_CMD243()
        {
            bool OverallSituation_TX = false;
            byte[] data = new byte[10];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 243;
            SEND_CMD_show = "写入产品序列号：";

            // PadRight only pads, never trims. "AB123" becomes AB123 followed by five NUL
            // characters, while text longer than 10 characters keeps its full length.
            // Encoding.ASCII turns any non-ASCII character into '?'.
            byte[] serialNumber = System.Text.Encoding.ASCII.GetBytes(textBox_serialnumber.Text.PadRight(10, '\0'));
            // Copies the first 10 encoded bytes, so anything past the tenth is dropped.
            for (int i = 0; i < 10; i++)
            {
                data[i] = serialNumber[i];
            }

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    // The 10 reply bytes from offset 15 replace the typed text, so the box shows
                    // what the device stored.
                    textBox_serialnumber.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 15, 10);
                    textBox_serialnumber.BackColor = SystemColors.Window;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
