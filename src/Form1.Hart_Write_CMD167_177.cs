/*
 * Sends configuration writes and one read to an instrument over a serial link, then copies the
 * device's reply back into the form's controls. Every method follows the same path. It bumps
 * SEND_CMD_index and stores the command number and a log label in SEND_CMD_code and SEND_CMD_show.
 * It then builds a payload from text boxes and combo boxes, passes it to
 * serialconnect.Hart_ByteFrameArraySend and reads serialconnect.currentReciveBuffer. Floats go out
 * as the four bytes of BT.FloatToHex in reversed index order and come back through
 * BT.Hart_ByteArrayToFloat, formatted with floatDisplayLength. Controls are overwritten and reset
 * to the window colour only when the reply echoes the command and carries data.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace TorvoLor
{
    /// <summary>
    /// 主窗体类
    /// </summary>
    public partial class Form1 : Form
    {

        #region 发送命令

        /// <summary>
        /// 写入导波距离补偿参数
        /// </summary>
        /// <returns></returns>
        public bool Hart_WriteFunction_CMD167()
        {
            // Sends eleven floats and one combo index as a 45-byte payload. On a valid echo it
            // rewrites all eleven fields, the compensation method and three calculation fields
            // from the reply. The empty array assigned here is replaced before use.
            byte[] data = new byte[0];

            // The counter and command fields change before any text is parsed, so they are updated
            // even when a later conversion throws and nothing is sent.
            SEND_CMD_index++;
            SEND_CMD_code = 167;
            SEND_CMD_show = "写入导波距离补偿参数:";
            // 45 = 11 floats × 4 bytes + 1 byte for the compensation method index at data[44].
            data = new byte[45];

            // Convert.ToSingle parses with the current culture and throws FormatException on empty
            // or non-numeric text; that exception leaves this method instead of a false return.
            // Indices 3, 2, 1, 0 of the FloatToHex result fill data[0..3], reversing its order.
            // The same pattern repeats for every float below, and the text is parsed again for
            // each byte.
            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_manual_scale.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_manual_scale.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_manual_scale.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_manual_scale.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_manual_zero.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_manual_zero.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_manual_zero.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_manual_zero.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_auto_scale.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_auto_scale.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_auto_scale.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_auto_scale.Text))[0];

            data[12] = BT.FloatToHex(Convert.ToSingle(textBox_auto_zero.Text))[3];
            data[13] = BT.FloatToHex(Convert.ToSingle(textBox_auto_zero.Text))[2];
            data[14] = BT.FloatToHex(Convert.ToSingle(textBox_auto_zero.Text))[1];
            data[15] = BT.FloatToHex(Convert.ToSingle(textBox_auto_zero.Text))[0];

            data[16] = BT.FloatToHex(Convert.ToSingle(textBox_auto_correction.Text))[3];
            data[17] = BT.FloatToHex(Convert.ToSingle(textBox_auto_correction.Text))[2];
            data[18] = BT.FloatToHex(Convert.ToSingle(textBox_auto_correction.Text))[1];
            data[19] = BT.FloatToHex(Convert.ToSingle(textBox_auto_correction.Text))[0];

            data[20] = BT.FloatToHex(Convert.ToSingle(textBox_variable_1.Text))[3];
            data[21] = BT.FloatToHex(Convert.ToSingle(textBox_variable_1.Text))[2];
            data[22] = BT.FloatToHex(Convert.ToSingle(textBox_variable_1.Text))[1];
            data[23] = BT.FloatToHex(Convert.ToSingle(textBox_variable_1.Text))[0];

            data[24] = BT.FloatToHex(Convert.ToSingle(textBox_variable_2.Text))[3];
            data[25] = BT.FloatToHex(Convert.ToSingle(textBox_variable_2.Text))[2];
            data[26] = BT.FloatToHex(Convert.ToSingle(textBox_variable_2.Text))[1];
            data[27] = BT.FloatToHex(Convert.ToSingle(textBox_variable_2.Text))[0];

            data[28] = BT.FloatToHex(Convert.ToSingle(textBox_variable_3.Text))[3];
            data[29] = BT.FloatToHex(Convert.ToSingle(textBox_variable_3.Text))[2];
            data[30] = BT.FloatToHex(Convert.ToSingle(textBox_variable_3.Text))[1];
            data[31] = BT.FloatToHex(Convert.ToSingle(textBox_variable_3.Text))[0];

            data[32] = BT.FloatToHex(Convert.ToSingle(textBox_variable_4.Text))[3];
            data[33] = BT.FloatToHex(Convert.ToSingle(textBox_variable_4.Text))[2];
            data[34] = BT.FloatToHex(Convert.ToSingle(textBox_variable_4.Text))[1];
            data[35] = BT.FloatToHex(Convert.ToSingle(textBox_variable_4.Text))[0];

            data[36] = BT.FloatToHex(Convert.ToSingle(textBox_variable_5.Text))[3];
            data[37] = BT.FloatToHex(Convert.ToSingle(textBox_variable_5.Text))[2];
            data[38] = BT.FloatToHex(Convert.ToSingle(textBox_variable_5.Text))[1];
            data[39] = BT.FloatToHex(Convert.ToSingle(textBox_variable_5.Text))[0];

            data[40] = BT.FloatToHex(Convert.ToSingle(textBox_variable_6.Text))[3];
            data[41] = BT.FloatToHex(Convert.ToSingle(textBox_variable_6.Text))[2];
            data[42] = BT.FloatToHex(Convert.ToSingle(textBox_variable_6.Text))[1];
            data[43] = BT.FloatToHex(Convert.ToSingle(textBox_variable_6.Text))[0];

            // SelectedIndex is -1 when nothing is chosen, and Convert.ToByte rejects that with
            // OverflowException, so an empty selection stops the command before it is sent;
            // indices 0 to 255 fit.
            data[44] = Convert.ToByte(comboBox_compensation_method_value.SelectedIndex);

            // A false return from the send leaves every control and its background colour
            // untouched.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                // Byte 11 must echo the command number and byte 12 must exceed 2. Bytes 13 and 14
                // are not read here, and payload values start at offset 15. A reply for any other
                // command fails this check even though the send itself succeeded.
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {

                    // The reply mirrors the request layout shifted by 15: request byte 44 maps to
                    // 15 + 44 = 59. Setting SelectedIndex outside the combo's item range throws
                    // ArgumentOutOfRangeException.
                    comboBox_compensation_method_value.SelectedIndex = serialconnect.currentReciveBuffer[59];
                    comboBox_compensation_method_value.BackColor = SystemColors.Window;

                    // Floats follow in 4-byte steps: manual scale at 15, manual zero at 19, auto
                    // scale at 23, auto zero at 27 and correction at 31. Variables 1 to 6 sit at
                    // 35, 39, 43, 47, 51 and 55, matching request offsets 0 to 40 plus 15.
                    textBox_manual_scale.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBox_manual_scale.BackColor = SystemColors.Window;

                    textBox_manual_zero.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_manual_zero.BackColor = SystemColors.Window;

                    textBox_auto_scale.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_auto_scale.BackColor = SystemColors.Window;

                    textBox_auto_zero.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_auto_zero.BackColor = SystemColors.Window;

                    textBox_auto_correction.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_auto_correction.BackColor = SystemColors.Window;

                    textBox_variable_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_variable_1.BackColor = SystemColors.Window;

                    // The float at 35 is shown twice, in variable 1 and the first calculation
                    // field. Likewise 43 feeds variable 3 and the second field, and 51 feeds
                    // variable 5 and the third.
                    textBox_determine_calculation_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_determine_calculation_1_value.BackColor = SystemColors.Window;

                    textBox_variable_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                    textBox_variable_2.BackColor = SystemColors.Window;

                    textBox_variable_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_variable_3.BackColor = SystemColors.Window;

                    textBox_determine_calculation_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_determine_calculation_2_value.BackColor = SystemColors.Window;

                    textBox_variable_4.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                    textBox_variable_4.BackColor = SystemColors.Window;

                    textBox_variable_5.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                    textBox_variable_5.BackColor = SystemColors.Window;

                    textBox_determine_calculation_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                    textBox_determine_calculation_3_value.BackColor = SystemColors.Window;

                    textBox_variable_6.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
                    textBox_variable_6.BackColor = SystemColors.Window;
                    // True only after every field listed above has been refreshed from the reply.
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

        /// <summary>
        /// 写入常温校准、安全距离、比例计算参数
        /// </summary>
        /// <returns></returns>
        public bool Hart_WriteFunction_CMD169()
        {
            // Sends nine floats and a combo index as a 37-byte payload and, on a valid echo,
            // refreshes only the first eight of those fields from the reply.
            byte[] data = new byte[0];

            SEND_CMD_index++;
            SEND_CMD_code = 169;
            SEND_CMD_show = "写入常温校准、安全距离、比例计算:";
            // 37 = 9 floats × 4 bytes + 1 byte for the calculation-number index at data[36].
            data = new byte[37];

            data[0] = BT.FloatToHex(Convert.ToSingle(textBoxdistance_calibration_trigger_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBoxdistance_calibration_trigger_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBoxdistance_calibration_trigger_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBoxdistance_calibration_trigger_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_1.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_1.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_1.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_1.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_2.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_2.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_2.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_2.Text))[0];

            data[12] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_3.Text))[3];
            data[13] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_3.Text))[2];
            data[14] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_3.Text))[1];
            data[15] = BT.FloatToHex(Convert.ToSingle(textBox_distance_calibration_3.Text))[0];

            data[16] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_1_value.Text))[3];
            data[17] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_1_value.Text))[2];
            data[18] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_1_value.Text))[1];
            data[19] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_1_value.Text))[0];

            data[20] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_2_value.Text))[3];
            data[21] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_2_value.Text))[2];
            data[22] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_2_value.Text))[1];
            data[23] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_2_value.Text))[0];

            data[24] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_3_value.Text))[3];
            data[25] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_3_value.Text))[2];
            data[26] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_3_value.Text))[1];
            data[27] = BT.FloatToHex(Convert.ToSingle(textBox_safe_distance_3_value.Text))[0];

            data[28] = BT.FloatToHex(Convert.ToSingle(textBox_safety_redundancy_value.Text))[3];
            data[29] = BT.FloatToHex(Convert.ToSingle(textBox_safety_redundancy_value.Text))[2];
            data[30] = BT.FloatToHex(Convert.ToSingle(textBox_safety_redundancy_value.Text))[1];
            data[31] = BT.FloatToHex(Convert.ToSingle(textBox_safety_redundancy_value.Text))[0];

            // The actual distance goes out in data[32..35], but the reply handling below does not
            // read it back.
            data[32] = BT.FloatToHex(Convert.ToSingle(textBox_actual_distance_value.Text))[3];
            data[33] = BT.FloatToHex(Convert.ToSingle(textBox_actual_distance_value.Text))[2];
            data[34] = BT.FloatToHex(Convert.ToSingle(textBox_actual_distance_value.Text))[1];
            data[35] = BT.FloatToHex(Convert.ToSingle(textBox_actual_distance_value.Text))[0];
            // An empty selection (-1) throws OverflowException here, after all nine floats have
            // been parsed but before anything is sent.
            data[36] = Convert.ToByte(comboBox_calculation_number_value.SelectedIndex);

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                // With the payload starting at offset 15, the eight floats read below occupy bytes
                // 15 to 46. Any bytes after them in the reply are not looked at.
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    // Offsets 15, 19, 23 and 27 hold the trigger value and calibrations 1 to 3.
                    // Offsets 31, 35 and 39 hold safe distances 1 to 3, and 43 holds the safety
                    // redundancy.
                    textBoxdistance_calibration_trigger_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBoxdistance_calibration_trigger_value.BackColor = SystemColors.Window;

                    textBox_distance_calibration_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_distance_calibration_1.BackColor = SystemColors.Window;

                    textBox_distance_calibration_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_distance_calibration_2.BackColor = SystemColors.Window;

                    textBox_distance_calibration_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_distance_calibration_3.BackColor = SystemColors.Window;

                    textBox_safe_distance_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_safe_distance_1_value.BackColor = SystemColors.Window;

                    textBox_safe_distance_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_safe_distance_2_value.BackColor = SystemColors.Window;

                    textBox_safe_distance_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                    textBox_safe_distance_3_value.BackColor = SystemColors.Window;

                    textBox_safety_redundancy_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_safety_redundancy_value.BackColor = SystemColors.Window;

                    // textBox_actual_distance_value and comboBox_calculation_number_value keep
                    // what the user entered, including their background colours.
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

        /// <summary>
        /// 写入缆长、界面比例零点、界面比例增益
        /// </summary>
        /// <returns></returns>
        public bool Hart_WriteFunction_CMD171()
        {
            // Sends cable length, interface lower value and interface upper value as three floats
            // in a 12-byte payload, and shows the device's echo of all three.
            byte[] data = new byte[0];

            SEND_CMD_index++;
            SEND_CMD_code = 171;
            SEND_CMD_show = "写入缆长、界面低位、界面高位：";
            data = new byte[12];

            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_cable_length_value.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_cable_length_value.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_cable_length_value.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_cable_length_value.Text))[0];

            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_interface_min_value.Text))[3];
            data[5] = BT.FloatToHex(Convert.ToSingle(textBox_interface_min_value.Text))[2];
            data[6] = BT.FloatToHex(Convert.ToSingle(textBox_interface_min_value.Text))[1];
            data[7] = BT.FloatToHex(Convert.ToSingle(textBox_interface_min_value.Text))[0];

            data[8] = BT.FloatToHex(Convert.ToSingle(textBox_interface_max_value.Text))[3];
            data[9] = BT.FloatToHex(Convert.ToSingle(textBox_interface_max_value.Text))[2];
            data[10] = BT.FloatToHex(Convert.ToSingle(textBox_interface_max_value.Text))[1];
            data[11] = BT.FloatToHex(Convert.ToSingle(textBox_interface_max_value.Text))[0];

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    // The replies sit at 15, 19 and 23, which are request offsets 0, 4 and 8 plus
                    // 15. All three texts are written before any colour is reset, so a throw while
                    // formatting leaves every colour as it was.
                    textBox_cable_length_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBox_interface_min_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_interface_max_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_cable_length_value.BackColor = SystemColors.Window;
                    textBox_interface_min_value.BackColor = SystemColors.Window;
                    textBox_interface_max_value.BackColor = SystemColors.Window;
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

        /// <summary>
        /// Sends the single float from textBox_4mA_value_interface as command 172. It then writes
        /// back the float the device returns at offset 15, so the box ends up showing the device's
        /// value rather than the typed text.
        /// </summary>
        public bool Hart_WriteFunction_CMD172()
        {
            byte[] data = new byte[0];

            SEND_CMD_index++;
            SEND_CMD_code = 172;
            SEND_CMD_show = "调整界面环路电流零点（4mA对应的电流值）：";
            data = new byte[4];

            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value_interface.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value_interface.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value_interface.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value_interface.Text))[0];

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    float k = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                    textBox_4mA_value_interface.Text = k.ToString(floatDisplayLength);
                    textBox_4mA_value_interface.BackColor = SystemColors.Window;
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

        /// <summary>
        /// Same shape as CMD172 but for command 173. It takes its four bytes from
        /// textBox_18mA_value_interface and writes the echoed float at offset 15 back into that
        /// box.
        /// </summary>
        public bool Hart_WriteFunction_CMD173()
        {
            byte[] data = new byte[0];

            SEND_CMD_index++;
            SEND_CMD_code = 173;
            SEND_CMD_show = "调整界面环路电流增益（20mA对应的电流值）：";
            data = new byte[4];

            data[0] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value_interface.Text))[3];
            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value_interface.Text))[2];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value_interface.Text))[1];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value_interface.Text))[0];

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    float k = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                    textBox_18mA_value_interface.Text = k.ToString(floatDisplayLength);
                    textBox_18mA_value_interface.BackColor = SystemColors.Window;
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

        /// <summary>
        /// flag chooses between sending the forced current typed in
        /// textBox_force_current_value_interface and sending zero. Both branches use command 174,
        /// the same echo check, and write the returned float into the same text box.
        /// </summary>
        public bool Hart_WriteFunction_CMD174(bool flag)
        {
            byte[] data = new byte[0];

            SEND_CMD_index++;
            SEND_CMD_code = 174;

            // The payload is four bytes in both branches; only its source and the log label depend
            // on flag.
            data = new byte[4];
            if (flag)
            {
                SEND_CMD_show = "启动强制电流模式：";

                // In this branch a non-numeric entry throws FormatException before anything is
                // sent.
                data[0] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value_interface.Text))[3];
                data[1] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value_interface.Text))[2];
                data[2] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value_interface.Text))[1];
                data[3] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value_interface.Text))[0];

                if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
                {
                    if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                    {
                        float k = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                        textBox_force_current_value_interface.Text = k.ToString(floatDisplayLength);
                        textBox_force_current_value_interface.BackColor = SystemColors.Window;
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
            else
            {
                // This branch encodes the literal 0 and parses no text box, so bad text in the box
                // cannot stop the exit command from being built.
                SEND_CMD_show = "退出强制电流模式：";
                data[0] = BT.FloatToHex(0)[3];
                data[1] = BT.FloatToHex(0)[2];
                data[2] = BT.FloatToHex(0)[1];
                data[3] = BT.FloatToHex(0)[0];

                if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
                {
                    if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                    {
                        // After exiting, the box shows the device's echo at offset 15 and no
                        // longer holds the forced value the user typed.
                        float k = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                        textBox_force_current_value_interface.Text = k.ToString(floatDisplayLength);
                        textBox_force_current_value_interface.BackColor = SystemColors.Window;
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

        /// <summary>
        /// 读取界面失波设置、界面跳变设置、电流输出限值
        /// </summary>
        /// <returns></returns>
        public bool Hart_ReadFunction_CMD175()
        {
            // Reads with no payload: the zero-length array is passed to the send unchanged. The
            // reply fills the current-limit, echo-lost and jump controls that CMD176 and CMD177
            // later write from.
            byte[] data = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 175;
            SEND_CMD_show = "读取界面失波设置、界面跳变设置、电流输出限值（导波）：";
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                // The reply packs three blocks. Bytes 15 to 17 hold the current limits and
                // damping. Byte 18 and the float at 19 hold the echo-lost settings. Floats at 23,
                // 27 and 31, plus byte 35, hold the jump settings.
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    // Byte 18 is the echo-lost action index and offset 19 its distance. Unlike
                    // CMD177, this read does not change the visibility of the distance label, box
                    // and unit.
                    comboBox_echolostaction_value_guide_interface.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[18]);
                    comboBox_echolostaction_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_assigndistance_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_assigndistance_value_guide_interface.BackColor = SystemColors.Window;

                    // The jump method index sits at byte 35, just after the three floats starting
                    // at 23 (23 + 3 × 4 = 35). The gap, waiting time and speed floats follow at
                    // 23, 27 and 31.
                    comboBox_jumpmethod_value_guide_interface.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[35]);
                    comboBox_jumpmethod_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_gapdistance_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_gapdistance_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_waitingtime_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_waitingtime_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_speed_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_speed_value_guide_interface.BackColor = SystemColors.Window;

                    // Bytes 15 and 16 become combo indices directly. A value at or beyond a
                    // combo's item count throws ArgumentOutOfRangeException partway through,
                    // leaving earlier fields updated and later ones stale.
                    comboBox_max_current_value.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[15]);
                    comboBox_max_current_value.BackColor = SystemColors.Window;
                    comboBox_min_current_value.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[16]);
                    comboBox_min_current_value.BackColor = SystemColors.Window;
                    // Damping is one raw byte shown as a decimal integer from 0 to 255, not a
                    // float.
                    textBox_forced_current_damping_value.Text = serialconnect.currentReciveBuffer[17].ToString();
                    textBox_forced_current_damping_value.BackColor = SystemColors.Window;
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

        /// <summary>
        /// 写电流输出限值（导波）
        /// </summary>
        /// <returns></returns>
        public bool Hart_WriteFunction_CMD176()
        {
            // Writes the two current-limit indices and the damping byte as a 3-byte payload. The
            // same three values come back at offsets 15, 16 and 17, the layout CMD175 reads.
            byte[] data = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 176;
            SEND_CMD_show = "写电流输出限值（导波）:";
            data = new byte[3];

            data[0] = Convert.ToByte(comboBox_max_current_value.SelectedIndex);
            data[1] = Convert.ToByte(comboBox_min_current_value.SelectedIndex);
            // Convert.ToByte on text accepts only whole numbers from 0 to 255. A decimal point, a
            // negative value or anything above 255 throws before the frame is sent.
            data[2] = Convert.ToByte(textBox_forced_current_damping_value.Text);

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    comboBox_max_current_value.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[15]);
                    comboBox_max_current_value.BackColor = SystemColors.Window;
                    comboBox_min_current_value.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[16]);
                    comboBox_min_current_value.BackColor = SystemColors.Window;
                    textBox_forced_current_damping_value.Text = serialconnect.currentReciveBuffer[17].ToString();
                    textBox_forced_current_damping_value.BackColor = SystemColors.Window;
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

        /// <summary>
        /// 写入失波设置（导波界面）
        /// </summary>
        /// <returns></returns>
        public bool Hart_WriteFunction_CMD177()
        {
            // Writes the echo-lost action and its distance as 1 byte + 1 float = 5 bytes, then
            // shows or hides the distance controls according to the action the device reports.
            byte[] data = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 177;
            SEND_CMD_show = "写失波设置（导波界面）：";
            data = new byte[5];
            // data[0] holds the action index, so the float is shifted by one and fills data[1..4]
            // instead of data[0..3].
            data[0] = Convert.ToByte(comboBox_echolostaction_value_guide_interface.SelectedIndex);

            data[1] = BT.FloatToHex(Convert.ToSingle(textBox_assigndistance_value_guide_interface.Text))[3];
            data[2] = BT.FloatToHex(Convert.ToSingle(textBox_assigndistance_value_guide_interface.Text))[2];
            data[3] = BT.FloatToHex(Convert.ToSingle(textBox_assigndistance_value_guide_interface.Text))[1];
            data[4] = BT.FloatToHex(Convert.ToSingle(textBox_assigndistance_value_guide_interface.Text))[0];

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                if (((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2)))
                {
                    // The reply is read at 18 and 19, the same positions CMD175 uses. This differs
                    // from the "15 + request offset" rule of the other writes, where the index
                    // would land at 15.
                    comboBox_echolostaction_value_guide_interface.SelectedIndex = Convert.ToInt32(serialconnect.currentReciveBuffer[18]);
                    comboBox_echolostaction_value_guide_interface.BackColor = SystemColors.Window;
                    textBox_assigndistance_value_guide_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_assigndistance_value_guide_interface.BackColor = SystemColors.Window;
                    // Only action index 1 shows the distance label, text box and unit; any other
                    // index hides all three. Visibility follows the device's echo, not the
                    // selection the user made before sending.
                    if (comboBox_echolostaction_value_guide_interface.SelectedIndex == 1)
                    {
                        label_specify_distance_interface.Visible = true;
                        textBox_assigndistance_value_guide_interface.Visible = true;
                        label_specify_distance_unit_interface.Visible = true;
                    }
                    else
                    {
                        label_specify_distance_interface.Visible = false;
                        textBox_assigndistance_value_guide_interface.Visible = false;
                        label_specify_distance_unit_interface.Visible = false;
                    }
                    // A hidden distance box still keeps its refreshed text, so a later CMD177
                    // sends that value in data[1..4].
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

        #endregion

    }
}
