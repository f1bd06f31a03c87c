/*
 * Event handlers for two pages of a device settings form: a communication page (group box 5) and a
 * security page (group box 6). They read values from a device into combo boxes and text boxes, and
 * write them back. Each read or write routine is queued with Task.Run, but its whole body is
 * handed to the UI thread with Invoke, so requests, 100 ms waits and control updates run there one
 * after another. Every transfer routine uses the same bracket: disable page buttons, stop timer1,
 * wait DELAY_500, set MultiReadFlag, run the transfer, then clear the flag, restart timer1 and
 * re-enable buttons. com_port_flag == 1 selects the HART command path; other values use
 * address/count register requests, whose replies in serialconnect.currentReciveBuffer are used
 * only when rs485_com_rcv_sign is 1.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using System.Security.Policy;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing;
using System.Globalization;
using TorvoLor.Properties;
using static TorvoLor.Form1;
namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Checks the typed text of textBox_real20, then lifts needCalibrationNumbers to 20 when it
        /// is 20 or less, so after an edit here the field is never below 20; a value of 12 becomes
        /// 20, while 25 is left alone.
        /// </summary>
        private void textBox_real20_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real20);
            if (needCalibrationNumbers <= 20)
            {
                needCalibrationNumbers = 20;
            }
        }
        /// <summary>
        /// Same rule as the real-value box of pair 20: the text is checked and
        /// needCalibrationNumbers is lifted to 20 when it is at or below 20, so editing either box
        /// of the pair has the same effect on the count.
        /// </summary>
        private void textBox_measure20_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure20);
            if (needCalibrationNumbers <= 20)
            {
                needCalibrationNumbers = 20;
            }
        }
        /// <summary>
        /// Page refresh for group box 5 reuses the upload path, so showing the page reads the same
        /// settings as pressing the upload button.
        /// </summary>
        private void groupbox5_pageDisplay_Refresh()
        {
            groupbox5_pageanalysisFunction(button_groupbox5_upload);
        }
        private void button_groupbox5_upload_Click(object sender, EventArgs e)
        {
            groupbox5_pageanalysisFunction(button_groupbox5_upload);
        }
        /// <summary>
        /// Shared worker for both group-box-5 buttons. The button argument chooses the branch, read
        /// for upload or write for download, and it is also the button disabled while the transfer
        /// runs. If the port is closed nothing is sent, but the page buttons are still switched off
        /// and back on and the button colours refreshed.
        /// </summary>
        private void groupbox5_pageanalysisFunction(Button button)
        {
            // Task.Run only hands the body to Invoke, which blocks the pool thread until the UI
            // thread has run the whole delegate; every delay_ms inside therefore passes on the UI
            // thread.
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button.Enabled = false;
                        // timer1 stays stopped from here until the transfer ends, and the
                        // DELAY_500 pause comes after the stop and before the first request;
                        // MultiReadFlag is raised for the same span and cleared just before timer1
                        // restarts.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        if (button == button_groupbox5_upload)
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Read communication data!");
                            if (com_port_flag == 1)
                            {
                                // The HART-enable combo is locked on the HART path and unlocked on
                                // the register path.
                                comboBox_hartcom_value.Enabled = false;
                                // SEND_CMD_CNT and SEND_CMD_index are shared with the Hart_*
                                // command calls; the identical progressBarDisplay call repeated
                                // after each command shows whatever SEND_CMD_index holds by then,
                                // and the final NotDisplay call comes after a DELAY_500 pause.
                                SEND_CMD_CNT = 2;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_ReadFunction_CMD7();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_ReadFunction_CMD182();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                            }
                            else
                            {
                                // Register path: three reads share one progress scale of 15 steps,
                                // five per read, so the first read draws steps 0 to 4, the second
                                // 5 to 9 and the third 10 to 14; step 15 at the end hides the bar.
                                comboBox_hartcom_value.Enabled = true;
                                // A count of 2 starting at 14 spans registers 14 and 15, the same
                                // two addresses the download branch writes one at a time for the
                                // HART address and the baud rate.
                                byte[] sendBytes = serialconnect.readByteArrayGenerate(14, 2);  //读取Hart通信地址
                                Console.WriteLine("\r\n读取Hart通信地址、波特率，(14, 2):" + BT.ByteArrayToHexString(sendBytes));
                                serialconnect.ReadBufferSendFunction(sendBytes);
                                // The reply is given a fixed wait of five 100 ms steps, advancing
                                // the bar each step, before currentReciveBuffer is inspected.
                                for (int delayi = 0; delayi < 5; delayi++)
                                {
                                    progressBarDisplay(15, delayi, DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                // Reply bytes 4 and 6 are used as item indexes. They are used only
                                // when this reply arrived (rs485_com_rcv_sign) and each is below
                                // its combo's Items.Count; otherwise the combos keep their items.
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer[4] < comboBox_hartAddress_value.Items.Count && serialconnect.currentReciveBuffer[6] < comboBox_selectBaud.Items.Count)
                                {
                                    // BackColor goes back to SystemColors.Window only for combos
                                    // that actually received a value from this reply.
                                    comboBox_hartAddress_value.Text = comboBox_hartAddress_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                                    comboBox_selectBaud.Text = comboBox_selectBaud.Items[serialconnect.currentReciveBuffer[6]].ToString();
                                    comboBox_hartAddress_value.BackColor = SystemColors.Window;
                                    comboBox_selectBaud.BackColor = SystemColors.Window;
                                }

                                sendBytes = serialconnect.readByteArrayGenerate(45, 1);  //读取Hart使能标志
                                Console.WriteLine("\r\n读取Hart使能标志，(45, 1):" + BT.ByteArrayToHexString(sendBytes));
                                serialconnect.ReadBufferSendFunction(sendBytes);  
                                for (int delayi = 0; delayi < 5; delayi++)
                                {
                                    progressBarDisplay(15, 5+delayi, DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                // Register 45 is read alone; its reply byte 4 indexes
                                // comboBox_hartcom_value under the same received-and-in-range
                                // test.
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer[4] < comboBox_hartcom_value.Items.Count)
                                {
                                    comboBox_hartcom_value.Text = comboBox_hartcom_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                                    comboBox_hartcom_value.BackColor = SystemColors.Window;
                                }

                                // A count of 2 starting at 48 spans registers 48 and 49, which the
                                // download branch writes separately for the RS-485 address and the
                                // parity.
                                sendBytes = serialconnect.readByteArrayGenerate(48, 2);  //读取485通信地址、校验位
                                Console.WriteLine("\r\n读取485通信地址、校验位，(48, 2):" + BT.ByteArrayToHexString(sendBytes));
                                serialconnect.ReadBufferSendFunction(sendBytes);
                                for (int delayi = 0; delayi < 5; delayi++)
                                {
                                    progressBarDisplay(15, 10+delayi, DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                // Byte 4 selects the RS-485 address entry and byte 6 the parity
                                // entry; a byte 6 of 3 with only 3 parity items fails the test and
                                // leaves both combos unchanged.
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer[4] < comboBox_485address_value.Items.Count && serialconnect.currentReciveBuffer[6] < comboBox_selectParity.Items.Count)
                                {
                                    comboBox_485address_value.Text = comboBox_485address_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                                    comboBox_selectParity.Text = comboBox_selectParity.Items[serialconnect.currentReciveBuffer[6]].ToString();
                                    comboBox_485address_value.BackColor = SystemColors.Window;
                                    comboBox_selectParity.BackColor = SystemColors.Window;
                                }
                            }
                            // This NotDisplay call runs after both the HART and the register path
                            // of the upload branch.
                            progressBarDisplay(15, 15, DisplayStatus.NotDisplay);
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        }
                        else if (button == button_groupbox5_download)
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Set communication data!");
                            if (com_port_flag == 1)
                            {
                                // HART download sends CMD6 then CMD183, then resets the background
                                // of four combos; comboBox_hartAddress_value is not among them.
                                SEND_CMD_CNT = 2;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD6();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD183();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                comboBox_hartcom_value.BackColor = SystemColors.Window;
                                comboBox_485address_value.BackColor = SystemColors.Window;
                                comboBox_selectBaud.BackColor = SystemColors.Window;
                                comboBox_selectParity.BackColor = SystemColors.Window;
                                
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                            }
                            else
                            {
                                // Register path writes five settings, one call each, pairing a
                                // register address with a control: 48 RS-485 address, 14 HART
                                // address, 45 HART enable, 15 baud, 49 parity.
                                progressBarDisplay(5, 1, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(48, comboBox_485address_value);
                                progressBarDisplay(5, 2, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(14, comboBox_hartAddress_value);
                                progressBarDisplay(5, 3, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(45, comboBox_hartcom_value);
                                progressBarDisplay(5, 4, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(15, comboBox_selectBaud);
                                progressBarDisplay(5, 4, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(49, comboBox_selectParity);
                                progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                            }
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        }

                        // Flag, timer and button are restored in this order only when the port was
                        // open.
                        MultiReadFlag = false;
                        timer1.Start();
                        button.Enabled = true;
                    }
                    // Runs whether or not the port was open, so page buttons come back even when
                    // nothing was sent; 5 is the number this page passes, while the security
                    // routines pass 6.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(5);
                }));
            });

        }
        /// <summary>
        /// For radar_type_flag 1 the two hex boxes are validated before any write starts; other
        /// radar types go straight to the write routine.
        /// </summary>
        private void button_groupbox5_download_Click(object sender, EventArgs e)
        {
            if (radar_type_flag == 1)
            {
                // Each box must hold a 16-bit hex number. Empty or non-hex text, or a value above
                // FFFF, fails TryParse and is refused with the same message as a 0xFF byte.
                bool providerValid = ushort.TryParse(textBox_Manufacturer_code_value.Text, NumberStyles.HexNumber, null, out ushort providerInt);
                // The parsed value is split into high byte then low byte; "1234" gives 0x12 and
                // 0x34 and passes, while "12FF" gives 0x12 and 0xFF and is refused.
                byte providerByte1 = (byte)(providerInt >> 8);
                byte providerByte2 = (byte)(providerInt);

                bool extendtypeCodeValid = ushort.TryParse(textBox_Extende_device_type_code_value.Text, NumberStyles.HexNumber, null, out ushort extendtypeCodeInt);
                byte extendtypeCodeByte1 = (byte)(extendtypeCodeInt >> 8);
                byte extendtypeCodeByte2 = (byte)(extendtypeCodeInt);

                // The manufacturer code is checked first, so when both boxes are bad only its
                // message shows and no write starts.
                if (!providerValid || providerByte1 == 0xFF || providerByte2 == 0xFF)
                {
                    // Only the exact setting value 中文 selects the Chinese message; any other
                    // language value gets the English one.
                    if (Settings.Default.Language == "中文")
                    {
                        MessageBox.Show("厂商编码输入格式有误！");
                    }
                    else
                    {
                        MessageBox.Show("The input format of the manufacturer code is incorrect!");
                    }
                }
                else if (!extendtypeCodeValid || extendtypeCodeByte1 == 0xFF || extendtypeCodeByte2 == 0xFF)
                {
                    if (Settings.Default.Language == "中文")
                    {
                        MessageBox.Show("扩展设备类型编码输入格式有误！");
                    }
                    else
                    {
                        MessageBox.Show("The input format of the extended device type code is incorrect!");
                    }

                }
                else
                {
                    // Both codes passed, so the shared worker runs the download branch.
                    groupbox5_pageanalysisFunction(button_groupbox5_download);
                }
            }
            else
            {
                groupbox5_pageanalysisFunction(button_groupbox5_download);
            }
        }
        /// <summary>
        /// This KeyUp checks comboBox_485address_value; comboBox_address_value_DropDownClosed
        /// checks the same combo, so typing and picking go through one check.
        /// </summary>
        private void comboBox_address_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_485address_value);
        }
        /// <summary>
        /// Acts on comboBox_hartAddress_value, as does comboBox_method_value_DropDownClosed.
        /// </summary>
        private void comboBox_method_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_hartAddress_value);
        }
        private void comboBox_hartcom_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_hartcom_value);
        }
        /// <summary>
        /// The 4 is passed to the hex check for both code boxes; the download click parses each box
        /// into a ushort, which holds at most four hex digits.
        /// </summary>
        private void textBox_Manufacturer_code_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.HexInput_TextCheck_Function(textBox_Manufacturer_code_value, 4);
        }
        private void textBox_Extende_device_type_code_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.HexInput_TextCheck_Function(textBox_Extende_device_type_code_value, 4);
        }
        private void comboBox_selectBaud_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_selectBaud);
        }

        private void comboBox_selectParity_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_selectParity);
        }

        /// <summary>
        /// DropDownClosed handlers repeat the KeyUp check for the same combo, so a value picked
        /// from the list is checked like a typed one.
        /// </summary>
        private void comboBox_selectParity_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_selectParity);
        }

        private void comboBox_selectBaud_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_selectBaud);
        }
        private void comboBox_hartcom_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_hartcom_value);
        }

        private void comboBox_method_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_hartAddress_value);
        }

        private void comboBox_address_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_485address_value);
        }
        /// <summary>
        /// radar_type_flag 1 uses the security read with HART commands 135, 137, 139 and 175; other
        /// types use the group-box-6 read.
        /// </summary>
        private void groupbox6_pageDisplay_Refresh()
        {
            if (radar_type_flag == 1)
            {
                button_security_setting_readFunction();
            }
            else
            {
                groupbox6_dataupdateReadAndAnalysisFunction(button_groupbox6_dataupdate);
            }
        }
        /// <summary>
        /// The update button goes through the refresh, so it follows the same radar-type choice.
        /// </summary>
        private void button_groupbox6_dataupdate_Click(object sender, EventArgs e)
        {
            groupbox6_pageDisplay_Refresh();
        }
        /// <summary>
        /// Reads the security-page settings. On the register path, position i in sendBytes decides
        /// both the console label and the control groupbox6_recive_analysis_Function fills, so the
        /// array entries, the switch and the analysis cases must stay in the same order.
        /// </summary>
        private void groupbox6_dataupdateReadAndAnalysisFunction(Button button)
        {
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        // Here the button is the update button passed in by the refresh.
                        button.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read security data!");
                        if (com_port_flag == 1)
                        {
                            // HART read: three commands, matching a command count of 3.
                            SEND_CMD_CNT = 3;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD135();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD137();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD139();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // 405 is the bar total for nine register reads; each step draws i *
                            // RCV_DELAY_CNT + delayi, e.g. the fourth read (i = 3) at its third
                            // wait step (delayi = 2) draws 3 * RCV_DELAY_CNT + 2.
                            progressBarDisplay(405, 0, DisplayStatus.Display);
                            // Reads of one register (indexes 0, 2, 3, 4, 5) feed combos, and reads
                            // of two registers (indexes 1, 6, 7, 8) feed the float text boxes.
                            byte[][] sendBytes = {
                                serialconnect.readByteArrayGenerate(16, 1),
                                serialconnect.readByteArrayGenerate(78, 2),
                                serialconnect.readByteArrayGenerate(13, 1),
                                serialconnect.readByteArrayGenerate(20, 1),
                                serialconnect.readByteArrayGenerate(21, 1),
                                serialconnect.readByteArrayGenerate(17, 1),
                                serialconnect.readByteArrayGenerate(80, 2),
                                serialconnect.readByteArrayGenerate(82, 2),
                                serialconnect.readByteArrayGenerate(84, 2),
                            };  
                            
                            // The bound 9 equals the number of entries in sendBytes; adding a
                            // request needs this bound, a console case and an analysis case to
                            // grow together.
                            for (int i = 0; i < 9; i++)
                            {
                                serialconnect.ReadBufferSendFunction(sendBytes[i]);
                                // The switch only writes each request's bytes to the console,
                                // after the request has been handed to ReadBufferSendFunction.
                                switch (i)
                                {
                                    case 0:
                                        Console.WriteLine("\r\n失波设置，(16, 1):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 1:
                                        Console.WriteLine("\r\n指定距离，(78, 2):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 2:
                                        Console.WriteLine("\r\n电流方向，(13, 1):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 3:
                                        Console.WriteLine("\r\n报警电流，(20, 1):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 4:
                                        Console.WriteLine("\r\n启动电流，(21, 1):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 5:
                                        Console.WriteLine("\r\n跳变方式，(17, 1):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 6:
                                        Console.WriteLine("\r\n跳变距离，(80, 2):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 7:
                                        Console.WriteLine("\r\n等待时间，(82, 2):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;
                                    case 8:
                                        Console.WriteLine("\r\n跳变速度，(84, 2):" + BT.ByteArrayToHexString(sendBytes[i]));
                                        break;

                                }
                                
                                // Fixed wait of five 100 ms steps per request before its reply is
                                // inspected.
                                for (int delayi = 0; delayi < 5; delayi++)
                                {
                                    progressBarDisplay(405, i * RCV_DELAY_CNT + delayi, DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                // Each reply is parsed right after its own wait, and only when it
                                // arrived (rs485_com_rcv_sign); otherwise currentReciveBuffer still
                                // holds an earlier reply and the control keeps its value.
                                if (rs485_com_rcv_sign == 1)
                                {
                                    groupbox6_recive_analysis_Function(i);
                                }
                            }
                            // The last call hides the bar after all nine requests.
                            progressBarDisplay(405, 405, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }

        /// <summary>
        /// Maps the reply of read number input to its control. Cases 0, 2, 3, 4 and 5 take byte 4
        /// as a combo item index, when it is below the combo's item count. Cases 1, 6, 7 and 8
        /// decode a float starting at byte 3. Any other input changes nothing.
        /// </summary>
        private void groupbox6_recive_analysis_Function(int input)
        {
            // Called from the read loop's UI-thread delegate, where Control.Invoke runs this body
            // at once, so each reply is applied before the next request is sent.
            this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                switch (input)
                {
                    case 0:
                        // A byte at or above Items.Count leaves the combo untouched; e.g. byte 4 =
                        // 5 with 5 items changes nothing.
                        if (serialconnect.currentReciveBuffer[4] < comboBox_echolostaction_value.Items.Count)
                        {
                            comboBox_echolostaction_value.Text = comboBox_echolostaction_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_echolostaction_value.BackColor = SystemColors.Window;
                        }
                        break;
                    case 1:
                        // The number is shown in floatDisplayLength format; unlike the combo
                        // cases, no test gates this update.
                        textBox_assigndistance_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                        textBox_assigndistance_value.BackColor = SystemColors.Window;
                        break;
                    case 2:
                        if (serialconnect.currentReciveBuffer[4] < comboBox_currentdirection_value.Items.Count)
                        {
                            comboBox_currentdirection_value.Text = comboBox_currentdirection_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_currentdirection_value.BackColor = SystemColors.Window;
                        }
                        break;
                    case 3:
                        if (serialconnect.currentReciveBuffer[4] < comboBox_alarmoutput_value.Items.Count)
                        {
                            comboBox_alarmoutput_value.Text = comboBox_alarmoutput_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_alarmoutput_value.BackColor = SystemColors.Window;
                        }
                        break;
                    case 4:
                        if (serialconnect.currentReciveBuffer[4] < comboBox_bootcurrent_value.Items.Count)
                        {
                            comboBox_bootcurrent_value.Text = comboBox_bootcurrent_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_bootcurrent_value.BackColor = SystemColors.Window;
                        }
                        break;
                    case 5:
                        if (serialconnect.currentReciveBuffer[4] < comboBox_jumpmethod_value.Items.Count)
                        {
                            comboBox_jumpmethod_value.Text = comboBox_jumpmethod_value.Items[serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_jumpmethod_value.BackColor = SystemColors.Window;
                        }
                        break;
                    case 6:
                        textBox_gapdistance_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                        textBox_gapdistance_value.BackColor = SystemColors.Window;
                        break;
                    case 7:
                        textBox_waitingtime_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                        textBox_waitingtime_value.BackColor = SystemColors.Window;
                        break;
                    case 8:
                        textBox_speed_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                        textBox_speed_value.BackColor = SystemColors.Window;
                        break;
                }
            }));
        }
        /// <summary>
        /// The assign-distance button writes both echo-lost settings, the action and the distance.
        /// </summary>
        private void button_groupbox6_1_assigndistance_Click(object sender, EventArgs e)
        {
            groupBox6_1_echolostsettingFunction(button_groupbox6_1_assigndistance);
        }
        /// <summary>
        /// Writes the echo-lost action and the assign distance, then restores the page like the
        /// other routines.
        /// </summary>
        private void groupBox6_1_echolostsettingFunction(Button button)
        {
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(radar_type_flag == 1 ? textBox_assigndistance_value_guide : textBox_assigndistance_value))
                    {
                        // Reached only with the port open on the HART path and a failing box (the
                        // _guide box when radar_type_flag is 1); leaving here comes before
                        // buttonPageChooseEnableFunction(false), so the page stays usable and
                        // nothing is sent.
                        return;
                    }
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");                        
                        serialconnect.LogRecordFunction("Set echo lost setup data!");
                        if (com_port_flag == 1)
                        {
                            // HART path sends CMD136 alone, with a command count of 1.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD136();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // Register path: register 16 takes the action combo and 78 the
                            // distance box, the addresses the security read uses for them; the bar
                            // moves to 2, then 4, then hides at 5.
                            progressBarDisplay(5, 2, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(16, comboBox_echolostaction_value);
                            progressBarDisplay(5, 4, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(78, textBox_assigndistance_value);
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        private void button_groupbox6_2_bootcurrent_Click(object sender, EventArgs e)
        {
            groupBox6_2_currentoutputFunction(button_groupbox6_2_bootcurrent);
        }
        /// <summary>
        /// Writes current direction, alarm current and boot current on the same lock, transfer,
        /// unlock bracket as the other writes.
        /// </summary>
        private void groupBox6_2_currentoutputFunction(Button button)
        {
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------"); serialconnect.LogRecordFunction("Set current output data!");
                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            
                            // threshold_select is set to 1 on each press, so it holds 1 when
                            // Hart_WriteFunction_CMD140 runs, whatever it held before.
                            hart.data_pulse.safe_set.threshold_select = 1;

                            Hart_WriteFunction_CMD140();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // Register path: 13 direction, 20 alarm current, 21 boot current, the
                            // addresses the security read uses for those combos.
                            progressBarDisplay(5, 1, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(13, comboBox_currentdirection_value);
                            progressBarDisplay(5, 3, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(20, comboBox_alarmoutput_value);
                            progressBarDisplay(5, 4, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(21, comboBox_bootcurrent_value);
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        private void button_groupbox6_3_speed_Click(object sender, EventArgs e)
        {
            groupBox6_3_jumpsettingFunction(button_groupbox6_3_speed);
        }
        /// <summary>
        /// Writes jump method, gap distance, waiting time and jump speed. On the HART path all
        /// three float boxes are checked in one call before the page is locked; for radar_type_flag
        /// 1 the _guide boxes are checked instead.
        /// </summary>
        private void groupBox6_3_jumpsettingFunction(Button button)
        {
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c){
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(radar_type_flag == 1 ? new TextBox[] { textBox_gapdistance_value_guide, textBox_waitingtime_value_guide, textBox_speed_value_guide }
                                                                                                                     : new TextBox[] { textBox_gapdistance_value, textBox_waitingtime_value, textBox_speed_value }))
                    {
                        return;
                    }
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------"); serialconnect.LogRecordFunction("Set Jump setup data!");
                        if (com_port_flag == 1)
                        {
                            // HART path sends only CMD138.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD138();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // Register path: 17 jump method, 80 gap distance, 82 waiting time, 84
                            // speed, the addresses read as indexes 5 to 8 in the security read.
                            progressBarDisplay(5, 1, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(17, comboBox_jumpmethod_value);
                            progressBarDisplay(5, 2, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(80, textBox_gapdistance_value);
                            progressBarDisplay(5, 3, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(82, textBox_waitingtime_value);
                            progressBarDisplay(5, 4, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(84, textBox_speed_value);
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        /// <summary>
        /// Float check on each edit of the four security text boxes; the HART write routines run a
        /// separate value check before sending.
        /// </summary>
        private void textBox_assigndistance_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_assigndistance_value);
        }
        private void textBox_gapdistance_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_gapdistance_value);
        }
        private void textBox_waitingtime_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_waitingtime_value);
        }
        private void textBox_speed_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_speed_value);
        }
        private void comboBox_currentdirection_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_currentdirection_value);

        }
        private void comboBox_alarmoutput_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_alarmoutput_value);
        }
        private void comboBox_bootcurrent_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bootcurrent_value);
        }
        private void comboBox_echolostaction_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value);
        }
        /// <summary>
        /// The assign-distance label, box and unit are shown only while the second entry (index 1)
        /// is selected; index 0, 2 or -1 hides them. Setting this combo's Text from a device read
        /// can change SelectedIndex, so a read can show or hide them too.
        /// </summary>
        private void comboBox_echolostaction_value_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_echolostaction_value.SelectedIndex == 1)
            {
                label_assigndistance.Visible = true;
                textBox_assigndistance_value.Visible = true;
                groupbox6_label_unit1.Visible = true;
            }
            else
            {
                label_assigndistance.Visible = false;
                textBox_assigndistance_value.Visible = false;
                groupbox6_label_unit1.Visible = false;
            }
        }
        /// <summary>
        /// DropDownClosed runs the same check as KeyUp for this combo; the same pairing holds for
        /// the current-direction, alarm and boot combos below.
        /// </summary>
        private void comboBox_echolostaction_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value);
        }
        private void comboBox_currentdirection_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_currentdirection_value);
        }
        private void comboBox_alarmoutput_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_alarmoutput_value);
        }
        private void comboBox_bootcurrent_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bootcurrent_value);
        }
        /// <summary>
        /// Both _1 handlers for the jump method check comboBox_jumpmethod_value.
        /// </summary>
        private void comboBox_methodofjump_value_KeyUp_1(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value);
        }
        private void comboBox_methodofjump_value_DropDownClosed_1(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value);
        }

        /// <summary>
        /// The button runs the same read as the page refresh does for radar_type_flag 1.
        /// </summary>
        private void button_security_setting_Click(object sender, EventArgs e)
        {
            button_security_setting_readFunction();
        }
        /// <summary>
        /// Reads the security settings through four HART commands, 135, 137 and 139 as in the
        /// group-box-6 read plus 175. It locks the two echo-judgement buttons rather than a passed
        /// button. With com_port_flag other than 1 no request is sent, but logging, the timer
        /// restart and re-enabling still run.
        /// </summary>
        private void button_security_setting_readFunction()
        {
            Task.Run(() => {
                this.Invoke(new EventHandler(delegate (object a, EventArgs c)
                {
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_echo_judgement_upload.Enabled = false;
                        button_echo_judgement_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");
                        if (com_port_flag == 1)
                        {
                            // Count 4 matches the four commands sent below.
                            SEND_CMD_CNT = 4;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD135();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD137();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD139();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            
                            Hart_ReadFunction_CMD175();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_echo_judgement_upload.Enabled = true;
                        button_echo_judgement_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
    }

}
