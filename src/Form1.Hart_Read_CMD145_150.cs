/*
 * Sends HART read requests for commands 145, 147 and 150 over serialconnect, then copies
 * fixed-offset bytes from the reply into hart.data_pulse and onto the form's controls. Each method
 * first sets shared form fields: it increments the request count and records the command number
 * and a caption. It then calls Hart_ByteFrameArraySend and reads serialconnect.currentReciveBuffer
 * only when that call returns true. A reply is accepted only when byte 11 equals the command
 * number and byte 12 is above 2. Otherwise the method returns false without touching any stored
 * value or control.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Drawing2D;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region HART 读取扩展整形变量
        /// <summary>
        /// Reads one extended integer variable selected by index. It stores the reply byte at
        /// offset 16 in hart.data_pulse.extend_var_int[index] and shows it in the control tied to
        /// that index. Returns true only when the send succeeds and the reply passes the echo and
        /// length check. Every other outcome returns false.
        /// </summary>
        public bool Hart_ReadFunction_CMD145(byte index)
        {
            //记录读取变量的次数
            SEND_CMD_index++;   //用于显示读取的数量
            // SEND_CMD_code is both handed to the send call and compared with reply byte 11 below.
            // Setting it here keeps the request and the acceptance check on the same command
            // number.
            SEND_CMD_code = 145;    //用于记录当前的指令编码
            // The caption travels with the code into Hart_ByteFrameArraySend. It is overwritten on
            // every call, so it always matches the request most recently started.
            SEND_CMD_show = "读整型扩展变量："; //用于记录当前执行的命令思路

            // The request payload is a single byte holding the variable index, so one call fetches
            // exactly one variable. Reading several variables means calling this method once per
            // index.
            byte[] c = new byte[1];
            c[0] = index;   //获取变量的索引

            // Nothing in the reply buffer is looked at unless the send reports success. A false
            // result here falls straight through to return false, although the count, code and
            // caption above have already been changed.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, c))
            {
                //读取响应数据
                //18 00 96 85 1F 11 82 03 0A 32 00 52 00 01 0F 04 00 01 17 D9 22
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // Reached only when reply byte 11 echoes 145 and byte 12 is greater than 2.
                    // The value is stored before the UI branch, so the array is updated even for
                    // an index that no switch case handles. Example: index 3 with reply byte 16
                    // equal to 7 sets extend_var_int[3] to 7.
                    hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                    //UI赋值
                    if (radar_type_flag == 1)
                    {
                        // When radar_type_flag is 1, the "_value" controls are used and only
                        // indices 0 to 15 have a case. A higher index updates the array but no
                        // control. Indices 0, 8, 10, 11, 12, 14 and 15 drive combo boxes; the rest
                        // drive text boxes.
                        switch (index)
                        {
                            case 0:
                                // This repeats the store made before the switch with the same
                                // byte, so the array holds the same value either way.
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // The stored number is used directly as the combo box item
                                // position. It must therefore be a valid index into that combo's
                                // item list, or WinForms rejects the assignment with an exception.
                                // For example, a value of 2 selects the third item.
                                comboBox_int_01_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                // Each shown value also resets its control to the standard window
                                // background, so any other colour given to the control elsewhere
                                // is cleared once a fresh value arrives.
                                comboBox_int_01_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // "D2" pads to at least two digits. A stored 5 shows as "05",
                                // while 123 shows as "123" unchanged.
                                textBox_int_02_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_02_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 2:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_03_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_03_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 3:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_04_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_04_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 4:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_05_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_05_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 5:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_06_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_06_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 6:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_07_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_07_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 7:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_08_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_08_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 8:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 8 in this layout is a combo box, not a text box. The
                                // received number is taken as the item position, so the combo's
                                // item order must line up with the device's value numbering.
                                comboBox_int_09_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_09_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 9:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_10_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_10_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 10:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Indices 10, 11 and 12 are consecutive combo boxes in this
                                // layout. Each takes the reply byte as its selected item position.
                                comboBox_int_11_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_11_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 11:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_12_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_12_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 12:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_13_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_13_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 13:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 13 breaks the run of combos and is shown as two-digit
                                // text, before indices 14 and 15 return to combo boxes.
                                textBox_int_14_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_14_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 14:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_15_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_15_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 15:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 15 is the last case of the radar_type_flag 1 layout.
                                // Anything above it stops at the array store.
                                comboBox_int_16_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_16_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    else
                    {
                        // For any radar_type_flag other than 1, indices 0 to 39 each map to a
                        // plain text box numbered index + 1. For example, index 0 maps to
                        // textBox_int_01 and index 39 maps to textBox_int_40. No combo boxes
                        // appear in this layout.
                        switch (index)
                        {
                            case 0:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Same two-digit formatting as the other layout. A stored 0
                                // appears as "00".
                                textBox_int_01.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_01.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_02.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_02.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 2:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_03.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_03.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 3:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_04.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_04.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 4:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_05.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_05.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 5:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_06.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_06.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 6:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_07.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_07.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 7:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_08.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_08.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 8:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // In this layout index 8 is a text box, whereas the other layout
                                // uses a combo box for the same index. The same index therefore
                                // shows differently depending on radar_type_flag.
                                textBox_int_09.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_09.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 9:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_10.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_10.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 10:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_11.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_11.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 11:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_12.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_12.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 12:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_13.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_13.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 13:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_14.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_14.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 14:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_15.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_15.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 15:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_16.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_16.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 16:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Cases from 16 upward exist only in this layout. With
                                // radar_type_flag equal to 1, these indices reach the array but no
                                // control.
                                textBox_int_17.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_17.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 17:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_18.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_18.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 18:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_19.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_19.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 19:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_20.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_20.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 20:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_21.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_21.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 21:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_22.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_22.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 22:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_23.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_23.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 23:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_24.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_24.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 24:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_25.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_25.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 25:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_26.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_26.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 26:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_27.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_27.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 27:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_28.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_28.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 28:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_29.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_29.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 29:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_30.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_30.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 30:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_31.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_31.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 31:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_32.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_32.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 32:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_33.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_33.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 33:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_34.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_34.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 34:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_35.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_35.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 35:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_36.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_36.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 36:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_37.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_37.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 37:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_38.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_38.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 38:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_39.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_39.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 39:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 39 is the highest handled case. An index of 40 or more
                                // leaves every control as it was.
                                textBox_int_40.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_40.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    // True is returned after the array store and any control update, whether or
                    // not the index matched a case.
                    return true;
                }

            }
            // Reached when the send fails, or when the reply's byte 11 is not 145 or its byte 12
            // is 2 or less.
            return false;
        }
        #endregion

        #region HART 读取扩展浮点型变量
        /// <summary>
        /// Reads one extended floating-point variable selected by index. It decodes it from the
        /// reply and shows it in the matching text box. It follows the same send, check and return
        /// pattern as the integer reader.
        /// </summary>
        public bool Hart_ReadFunction_CMD147(byte index)
        {
            //记录读取变量的次数
            SEND_CMD_index++;   //用于显示读取的数量
            // SEND_CMD_code is used both for the request and for the byte 11 echo check, so both
            // refer to command 147.
            SEND_CMD_code = 147;    //用于记录当前的指令编码
            // The caption is replaced on each call and passed with the code into the send.
            SEND_CMD_show = "读浮点型扩展变量："; //用于记录当前执行的命令思路

            // As with command 145, the only payload byte is the variable index.
            byte[] c = new byte[1];
            c[0] = index;   //获取变量的索引

            // The reply buffer is read only after this call reports success.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, c))
            {
                //读取响应数据
                //18 00 96 85 1F 13 82 04 0A 32 00 52 00 01 0F  4F 3A 56 6A 46 D1

                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // The value is decoded by BT.Hart_ByteArrayToFloat starting at reply offset
                    // 16. That helper decides how many bytes are used and in what order. The
                    // result is stored once, before the UI branch, so indices without a control
                    // still update the array.
                    hart.data_pulse.extend_var_float[index] = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16);
                    //UI赋值
                    if (radar_type_flag == 1)
                    {
                        // With radar_type_flag equal to 1, only indices 0 to 7 have a text box,
                        // each named index + 1. Any higher index only updates the array.
                        switch (index)
                        {
                            case 0:
                                // floatDisplayLength is the format string used for every float
                                // shown here. Were it "F2", a stored 3.14159 would display as
                                // "3.14".
                                textBox_float_01_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_01_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                textBox_float_02_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_02_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 2:
                                textBox_float_03_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_03_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 3:
                                textBox_float_04_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_04_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 4:
                                textBox_float_05_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_05_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 5:
                                textBox_float_06_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_06_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 6:
                                textBox_float_07_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_07_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 7:
                                textBox_float_08_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_08_value.BackColor = System.Drawing.SystemColors.Window;
                                // Index 7 is the last float shown in this layout.
                                break;
                        }
                    }
                    else
                    {
                        // For any other radar_type_flag, indices 0 to 19 map to textBox_float_01
                        // through textBox_float_20. Index 20 and above only reach the array.
                        switch (index)
                        {
                            case 0:
                                textBox_float_01.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_01.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                textBox_float_02.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_02.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 2:
                                textBox_float_03.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_03.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 3:
                                textBox_float_04.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_04.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 4:
                                textBox_float_05.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_05.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 5:
                                textBox_float_06.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_06.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 6:
                                textBox_float_07.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_07.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 7:
                                textBox_float_08.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_08.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 8:
                                // Cases from 8 upward exist only in this layout.
                                textBox_float_09.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_09.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 9:
                                textBox_float_10.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_10.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 10:
                                textBox_float_11.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_11.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 11:
                                textBox_float_12.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_12.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 12:
                                textBox_float_13.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_13.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 13:
                                textBox_float_14.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_14.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 14:
                                textBox_float_15.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_15.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 15:
                                textBox_float_16.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_16.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 16:
                                textBox_float_17.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_17.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 17:
                                textBox_float_18.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_18.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 18:
                                textBox_float_19.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_19.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 19:
                                // Index 19 is the final float case.
                                textBox_float_20.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_20.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    // True is returned once the value is stored, with or without a matching
                    // control.
                    return true;
                }

            }
            // False means the send failed or the reply failed the echo or length check. The float
            // array is untouched in that case.
            return false;
        }
        #endregion

        #region HART 读取线性点设置
        /// <summary>
        /// Reads the linearization settings with command 150. It copies four consecutive reply
        /// bytes into hart.data_pulse.line_set and sets the linearization group box and two
        /// checkable controls from the first of them. Returns true only for an accepted reply.
        /// </summary>
        public bool Hart_ReadFunction_CMD150()
        {
            // Command 150 takes no index, so the payload is an empty array.
            byte[] c2 = new byte[] { };
            // The shared counter is bumped before the send, so failed attempts are counted as
            // well.
            SEND_CMD_index++;
            // Command number used for both the request and the echo check against reply byte 11.
            SEND_CMD_code = 150;
            // The caption travels with the code into the send call and replaces whatever the
            // previous request left there.
            SEND_CMD_show = "读线性点是否使用以及线性点个数：";
            // The settings are read only when the send reports success.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, c2))
            {
                // Same acceptance rule as the other readers: byte 11 must equal 150 and byte 12
                // must exceed 2 before bytes 15 to 18 are used.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                     // Reply byte 15 goes into distance_adj_en. The same byte then drives the UI
                     // branch below.
                     hart.data_pulse.line_set.distance_adj_en = serialconnect.currentReciveBuffer[15];
                    // Byte 16 goes into calibration_number.
                    hart.data_pulse.line_set.calibration_number = serialconnect.currentReciveBuffer[16];
                    // Byte 17 goes into ratio_adj_en.
                    hart.data_pulse.line_set.ratio_adj_en = serialconnect.currentReciveBuffer[17];
                    // Byte 18 goes into ratio_adj_cnt.
                    hart.data_pulse.line_set.ratio_adj_cnt = serialconnect.currentReciveBuffer[18];
                    // The branch tests only for the exact value 1. Any other value, such as 0 or
                    // 2, takes the else path.
                    if (serialconnect.currentReciveBuffer[15] == 1)
                    {
                        // When byte 15 is 1, the linearization group box is disabled and
                        // button_lines_disable is checked.
                        groupBox4_linearization.Enabled = false;
                        button_lines_disable.Checked = true;
                        // The two controls are always set opposite to each other, so exactly one
                        // of them shows as checked after a read.
                        button_lines_enable.Checked = false;

                    }
                    else
                    {
                        // For any byte 15 other than 1, the group box is enabled and
                        // button_lines_enable is checked.
                        groupBox4_linearization.Enabled = true;
                        button_lines_disable.Checked = false;
                        button_lines_enable.Checked = true;
                    }

                    // True is returned after all four settings are stored and the controls are
                    // updated.
                    return true;
                }
            }
            // False leaves line_set and the linearization controls exactly as they were before the
            // call.
            return false;
        }
        #endregion

    }
}
