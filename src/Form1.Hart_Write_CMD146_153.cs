/*
 * Sends four HART write commands to the device and applies the device's reply to the stored model
 * and to the form. Each method increments SEND_CMD_index, sets the shared SEND_CMD_code and
 * SEND_CMD_show, builds a payload and passes it to serialconnect.Hart_ByteFrameArraySend. Once
 * that call returns true, the reply is read from serialconnect.currentReciveBuffer. A reply counts
 * only when byte 11 holds the same command code and byte 12 is above 2. Accepted values go into
 * hart.data_pulse, and the matching control gets the echoed value with its background reset;
 * radar_type_flag chooses between two sets of controls.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /******************************************************hart协议通讯模块修改功能定义******************************************************/
        //拓展变量定义写入
        public bool Hart_WriteFunction_CMD146(byte index, byte byte_data)
        {
            // The payload is always two bytes: the parameter index followed by the new one-byte
            // value.
            byte[] byte_senddata;
            //发送标志位
            SEND_CMD_index++;
            // SEND_CMD_code and SEND_CMD_show are shared fields read by the frame sender and then
            // compared with the reply. They must be set before Hart_ByteFrameArraySend is called.
            SEND_CMD_code = 146;
            // This label is shown with the frame. The same text is reused by the float command
            // below.
            SEND_CMD_show = "写入缆长、界面低位、界面高位：";
            // A new array is made on every call, so no byte from an earlier write can end up in
            // this frame.
            byte_senddata = new byte[2];
            // The reply handling below uses this same parameter, not any index carried in the
            // reply, to pick the model slot and the control. The control that gets updated is
            // therefore always the one for the index that was sent.
            byte_senddata[0] = index;             //数据序号
            // byte_data is not checked, so any value from 0 to 255 is sent as given. Only the
            // device's echo decides what is shown afterwards.
            byte_senddata[1] = byte_data;

            //CMD和数据发送
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, byte_senddata))
            {
                // A reply is accepted only if byte 11 echoes this command code and byte 12 is
                // greater than 2. Otherwise the method returns false, no stored value changes and
                // no control is touched.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // The echoed value at reply byte 16 is stored before the switch. An index with
                    // no matching case still updates the model and still returns true, but no
                    // control shows the value.
                    hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                    // When radar_type_flag is 1, the controls are the "_value" set, which covers
                    // indices 0 to 15 only. Any other flag value uses the plain set, which covers
                    // indices 0 to 39.
                    if (radar_type_flag == 1)
                    {
                        // The cases mix two kinds of control. Indices 0, 8, 10, 11, 12, 14 and 15
                        // select an item in a combo box, and the other indices show the number in
                        // a text box.
                        switch (index)
                        {
                            // For combo boxes, the echoed byte is used directly as SelectedIndex.
                            // A value at or above the item count makes Windows Forms throw
                            // ArgumentOutOfRangeException, and that exception escapes this method.
                            case 0:
                                // This stores reply byte 16 again, the same byte already stored
                                // before the switch, so the model slot ends up holding that byte
                                // on either path. The same line opens every case in both switches.
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // The byte becomes the list position, so a reply byte of 2 selects
                                // the third item. A change of SelectedIndex raises
                                // SelectedIndexChanged, which means any handler attached to this
                                // combo box runs during the reply handling.
                                comboBox_int_01_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                // Resetting BackColor to Window marks the control as confirmed by
                                // the device. On failure the colour is left as it was, so the user
                                // can see which values were not accepted.
                                comboBox_int_01_value.BackColor = System.Drawing.SystemColors.Window;
                                // Every case ends in break because C# does not allow one case to
                                // fall through into the next.
                                break;
                            // Index 1 is the first text box case in this set. Its control name
                            // carries the number 02 because the names count from 01 while the
                            // index counts from 0.
                            case 1:
                                // This is the same store as before the switch. The text box then
                                // shows the byte from the model slot, not directly from the
                                // buffer.
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // "D2" pads to at least two digits: 5 shows as "05", and 123 shows
                                // as "123" without being cut.
                                textBox_int_02_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                // Only the background is reset here. The text has already been
                                // replaced by the device's value, so whatever the user typed is
                                // overwritten even if it differed.
                                textBox_int_02_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Indices 2 to 7 follow the same pattern as index 1, and each writes
                            // to the text box whose number is one higher than the index.
                            case 2:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // A reply byte of 0 shows as "00", and the largest byte, 255,
                                // shows as "255".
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
                                // Index 4 is shown in textBox_int_05_value. A reply byte of 12
                                // shows as "12" because it already has two digits.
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
                            // Index 7 is the last text box in the first run; the next index
                            // switches back to a combo box.
                            case 7:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_08_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_08_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Index 8 goes to comboBox_int_09_value rather than a text box, so the
                            // byte is used here as a list position instead of being shown as
                            // digits.
                            case 8:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // A reply byte of 0 here selects the first list item of
                                // comboBox_int_09_value.
                                comboBox_int_09_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_09_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Index 9 is the only text box between the combo boxes at indices 8
                            // and 10.
                            case 9:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_10_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_10_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Indices 10, 11 and 12 are three combo boxes in a row. Each selects
                            // the list item whose position equals the echoed byte.
                            case 10:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_11_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_11_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 11:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 11 uses comboBox_int_12_value, where an echoed 1 selects
                                // its second item.
                                comboBox_int_12_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_12_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 12:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_13_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_13_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Index 13 is the last text box in this set; the two indices after it
                            // are combo boxes again.
                            case 13:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_14_value.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_14_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 14:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // comboBox_int_15_value shows index 14. As in every combo box
                                // case, the position comes straight from reply byte 16.
                                comboBox_int_15_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_15_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Index 15 is the last case in this set and updates
                            // comboBox_int_16_value.
                            case 15:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                comboBox_int_16_value.SelectedIndex = hart.data_pulse.extend_var_int[index];
                                comboBox_int_16_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    else
                    {
                        // Each case shows the same echoed byte as the value stored above. Only the
                        // target text box differs.
                        switch (index)
                        {
                            // In this set even index 0 is a text box, so the byte that the other
                            // set would use as a list position is shown here as a two-digit number
                            // such as "03".
                            case 0:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Control names in this set drop the "_value" suffix but keep the
                                // same numbering of index plus one, so index 0 writes to
                                // textBox_int_01.
                                textBox_int_01.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                // Resetting the colour here marks index 0 as confirmed, just as in
                                // the other set.
                                textBox_int_01.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                // Index 1 is shown in textBox_int_02, the plain counterpart of
                                // textBox_int_02_value in the other set.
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
                            // Index 8 is a combo box in the other set but a text box here. The
                            // same echoed byte of 3 would select the fourth item there and show as
                            // "03" here.
                            case 8:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_09.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_09.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 9:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_10.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_10.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            // Likewise, indices 10, 11, 12, 14 and 15 are all text boxes in this
                            // set.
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
                            // Index 12 is a combo box in the other set, but here the byte appears
                            // as digits in textBox_int_13.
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
                            // From index 16 on, every case belongs to this set alone and still
                            // follows the index-plus-one naming, so index 16 writes to
                            // textBox_int_17.
                            case 16:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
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
                            // Index 24 writes to textBox_int_25, where a reply byte of 100 shows
                            // as "100".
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
                            // Index 29 writes to textBox_int_30, and the two-digit format still
                            // pads a value of 7 to "07".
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
                            // Index 39, the last case, writes to textBox_int_40. An index of 40 or
                            // more matches nothing here, and because the index is a byte, values
                            // up to 255 can reach this switch.
                            case 39:
                                hart.data_pulse.extend_var_int[index] = serialconnect.currentReciveBuffer[16];
                                textBox_int_40.Text = hart.data_pulse.extend_var_int[index].ToString("D2");
                                textBox_int_40.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    // True means the device echoed this command. It does not mean the echoed value
                    // equals byte_data, because the screen shows what the device returned, not
                    // what was sent.
                    return true;
                }

            }
            // Reached when the send fails or the reply carries another command code or too few
            // bytes. SEND_CMD_index has already been incremented in that case.
            return false;
        }

        //拓展变量定义写入
        public bool Hart_WriteFunction_CMD148(byte index, float float_data)
        {
            // Declared here and filled below with the index followed by the float's four bytes.
            byte[] byte_senddata;
            //发送标志位
            SEND_CMD_index++;
            // Code 148 is both sent in the frame and compared with reply byte 11 below.
            SEND_CMD_code = 148;
            SEND_CMD_show = "写入缆长、界面低位、界面高位：";
            // The payload is five bytes: the index, then the four bytes of the float.
            byte_senddata = new byte[5];
            // As with command 146, the reply handling uses this parameter, not a field of the
            // reply, to choose the model slot and the control.
            byte_senddata[0] = index;             //数据序号
            // The four bytes from FloatToHex are sent in reverse order, index 3 first and index 0
            // last. Keep this order in step with Hart_ByteArrayToFloat, which decodes the reply.
            byte_senddata[1] = BT.FloatToHex(float_data)[3];
            // Each byte is taken from its own FloatToHex call on the same float_data. If
            // FloatToHex returns the bytes a, b, c, d, the payload is index, d, c, b, a.
            byte_senddata[2] = BT.FloatToHex(float_data)[2];
            byte_senddata[3] = BT.FloatToHex(float_data)[1];
            // The last payload byte is FloatToHex index 0, which completes the five bytes the
            // frame carries.
            byte_senddata[4] = BT.FloatToHex(float_data)[0];

            //CMD和数据发送
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, byte_senddata))
            {
                // The reply check is the same as for command 146: byte 11 must echo the code and
                // byte 12 must be greater than 2.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {

                    // The value decoded from the four reply bytes starting at offset 16 replaces
                    // the model value, even when the index has no control below.
                    hart.data_pulse.extend_var_float[index] = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16);
                    // When radar_type_flag is 1, only float indices 0 to 7 have controls.
                    // Otherwise indices 0 to 19 do.
                    if (radar_type_flag == 1)
                    {
                        // Only eight float controls exist in this set, textBox_float_01_value to
                        // textBox_float_08_value, and each is numbered one above its index.
                        switch (index)
                        {
                            // Unlike command 146, these cases do not store the value again. The
                            // only store is the decoded float above the switch.
                            case 0:
                                // floatDisplayLength is the shared format string for every float
                                // shown by these commands. Changing it changes all of them.
                                textBox_float_01_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                // The colour is reset after the text is set, so the field is
                                // marked confirmed only once it holds the device's value.
                                textBox_float_01_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                // Index 1 shows the decoded float in textBox_float_02_value.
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
                            // Index 7 writes to textBox_float_08_value and closes this set.
                            case 7:
                                textBox_float_08_value.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_08_value.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    else
                    {
                        // This set covers twenty float indices, and each writes to the plain
                        // textBox_float control numbered one above the index.
                        switch (index)
                        {
                            // Index 0 writes to textBox_float_01. The shown text comes from the
                            // decoded reply, so if 1.5 is sent and the device echoes 1.25, the box
                            // shows 1.25 in the shared format.
                            case 0:
                                textBox_float_01.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_01.BackColor = System.Drawing.SystemColors.Window;
                                break;
                            case 1:
                                // Index 1 writes to textBox_float_02, the plain counterpart of
                                // textBox_float_02_value.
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
                            // From index 8 on, the float cases exist only in this set.
                            case 8:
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
                                // Index 11 writes to textBox_float_12. The text always comes from
                                // extend_var_float, so it matches what the model now holds.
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
                            // Index 19 writes to textBox_float_20, the last float control.
                            case 19:
                                textBox_float_20.Text = hart.data_pulse.extend_var_float[index].ToString(floatDisplayLength);
                                textBox_float_20.BackColor = System.Drawing.SystemColors.Window;
                                break;
                        }
                    }
                    // True only after the device has echoed command 148. The displayed value is
                    // the echoed one.
                    return true;
                }

            }
            // Reached when the send fails or the reply does not pass the check. The model float
            // and the controls keep their previous values, but SEND_CMD_index has still been
            // incremented.
            return false;
        }

        //写线性点是否使用以及线性点个数指令
        public bool Hart_WriteFunction_CMD151(byte[] data)
        {
            // SEND_CMD_index is incremented before anything is sent, so it also counts attempts
            // that fail.
            SEND_CMD_index++;
            // The code is set before the send because the frame is built from it and the reply is
            // compared with it below.
            SEND_CMD_code = 151;
            // This label is passed with the frame to Hart_ByteFrameArraySend.
            SEND_CMD_show = "写线性点是否使用以及线性点个数指令:";
            // The caller's data array is sent exactly as given. The layout and length of its bytes
            // are up to the caller.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
            {
                // The echo check is the same as for the other commands, and the four line_set
                // fields below are read only after it passes.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // Reply bytes 15 to 18 hold, in order: the distance enable flag, the
                    // calibration point count, the ratio enable flag and the ratio count.
                    hart.data_pulse.line_set.distance_adj_en = serialconnect.currentReciveBuffer[15];
                    // Unlike command 146, the reply fields here start at byte 15. The point count
                    // is stored as the raw byte, so it can range from 0 to 255.
                    hart.data_pulse.line_set.calibration_number = serialconnect.currentReciveBuffer[16];
                    // Byte 17 is stored as the ratio enable flag but, unlike byte 15, it does not
                    // change any control.
                    hart.data_pulse.line_set.ratio_adj_en = serialconnect.currentReciveBuffer[17];
                    // Byte 18, the ratio count, is also stored without being shown here.
                    hart.data_pulse.line_set.ratio_adj_cnt = serialconnect.currentReciveBuffer[18];
                    // Only a reply byte 15 equal to 1 locks the linearization group and checks the
                    // "disable" radio button. Every other value, including 0, unlocks the group
                    // and checks "enable".
                    if (serialconnect.currentReciveBuffer[15] == 1)
                    {
                        // In Windows Forms, disabling the group box also disables every control
                        // inside it, so none of the linearization inputs can be edited while the
                        // flag is 1.
                        groupBox4_linearization.Enabled = false;
                        // Both radio buttons are set explicitly so the pair always agrees with the
                        // device's reply. Setting one alone would not change the other.
                        button_lines_disable.Checked = true;
                        button_lines_enable.Checked = false;
                    }
                    else
                    {
                        // Re-enabling the group restores editing of the linearization controls
                        // inside it.
                        groupBox4_linearization.Enabled = true;
                        button_lines_disable.Checked = false;
                        button_lines_enable.Checked = true;
                    }
                    // True means the device echoed command 151 and its values are now in line_set
                    // and on the form. Those values may differ from the bytes that were in data.
                    return true;
                }
            }
            // On failure the stored line settings and the radio buttons keep their previous state.
            return false;
        }

        //写入距离线性参数指令
        public bool Hart_WriteFunction_CMD153(int index, TextBox textbox1, TextBox textbox2)
        {
            // Filled below with the point index and two floats read from the caller's text boxes.
            byte[] byte_senddata;
            //发送标志位
            SEND_CMD_index++;
            // Code 153 is set before the floats are parsed and the frame is sent, because the send
            // uses it and the reply is checked against it.
            SEND_CMD_code = 153;
            // This label is sent with the frame.
            SEND_CMD_show = "写入距离线性参数:";
            // The payload is nine bytes: the point index, then the displayed distance and the
            // actual distance, each as four bytes.
            byte_senddata = new byte[9];
            // The index is cast to a byte, so values above 255 wrap around; for example, 256 is
            // sent as 0.
            byte_senddata[0] = (byte)index;                 //数据序号
            // Convert.ToSingle parses the text using the current culture. Empty or non-numeric
            // text throws a FormatException before anything is sent, and SEND_CMD_index has
            // already been incremented by then.
            byte_senddata[1] = BT.FloatToHex(Convert.ToSingle(textbox1.Text))[3];         //显示距离
            // Each payload byte parses textbox1.Text again. The text does not change between these
            // lines, so all four bytes come from the same float. As in command 148, the bytes are
            // placed in reverse, with FloatToHex index 3 going to byte 1.
            byte_senddata[2] = BT.FloatToHex(Convert.ToSingle(textbox1.Text))[2];         //显示距离
            byte_senddata[3] = BT.FloatToHex(Convert.ToSingle(textbox1.Text))[1];         //显示距离
            // The last byte of the displayed distance is FloatToHex index 0.
            byte_senddata[4] = BT.FloatToHex(Convert.ToSingle(textbox1.Text))[0];         //显示距离
            // The actual distance uses the same reversed byte order as the displayed distance.
            byte_senddata[5] = BT.FloatToHex(Convert.ToSingle(textbox2.Text))[3];         //距离实际值
            // The second float fills bytes 5 to 8. If textbox2 holds text that does not parse, the
            // exception is thrown after textbox1 has already been parsed, and nothing is sent in
            // either case.
            byte_senddata[6] = BT.FloatToHex(Convert.ToSingle(textbox2.Text))[2];         //距离实际值
            byte_senddata[7] = BT.FloatToHex(Convert.ToSingle(textbox2.Text))[1];         //距离实际值
            // Byte 8, the last payload byte, is FloatToHex index 0 of the actual distance.
            byte_senddata[8] = BT.FloatToHex(Convert.ToSingle(textbox2.Text))[0];         //距离实际值
            //CMD和数据发送
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, byte_senddata))
            {
                // The same echo check as the other write commands.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // The first echoed float starts at reply offset 16 and overwrites the caller's
                    // text box with the device's value.
                    textbox1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(floatDisplayLength);
                    // The background is reset only after the text holds the device's value.
                    textbox1.BackColor = System.Drawing.SystemColors.Window;
                    // The second float follows four bytes later, at offset 20.
                    textbox2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(floatDisplayLength);
                    // textbox2 is handled the same way as textbox1, so both boxes are marked as
                    // confirmed together.
                    textbox2.BackColor = System.Drawing.SystemColors.Window;
                    // Returns true once both echoed floats are shown. The numbers the caller typed
                    // have been replaced by the device's values in the floatDisplayLength format.
                    return true;
                }

            }
            // On failure both text boxes keep the user's typed text and their current colour.
            return false;
        }
    }
}
