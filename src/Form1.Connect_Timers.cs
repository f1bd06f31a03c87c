/*
 * Manages the serial link to a level gauge for the main form. The connect buttons start a search
 * that opens the port in one of two ways: by probing baud rate and parity combinations with a
 * register read checked by CRC16 Modbus, or, when com_port_flag is 1, by opening at a fixed HART
 * setting and running HART command helpers. After a successful open, the device's display unit,
 * linearization state and measuring range are read into the controls, mechineDeadCount is zeroed
 * and the polling timers start. timer1 sends at most one periodic request per tick, chosen by
 * regularDataRefreshStepFlag. timer2 drives the status strip, a delayed diagnostic refresh and a
 * watchdog that closes the port once mechineDeadCount passes 100. Replies to the register reads
 * are taken from serialconnect.currentReciveBuffer after a fixed delay, not from a returned value.
 */
namespace TorvoLor
{
    using System;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.IO.Ports;
    using System.Resources;

    public partial class Form1 : Form
    {
        /// <summary>
        /// 设置曲线显示范围
        /// </summary>
        private void chart_display_limit()
        {
            // The X axis runs from curveStart to curveXMax with three major intervals. Each bound
            // is formatted with floatDisplayLength and parsed back, so the axis is rounded the
            // same way as the text boxes. For example, curveStart 0 and curveXMax 30.5 give an
            // interval of 30.5 / 3 before that rounding.
            ChartArea myChartArea = chart1.ChartAreas[0];
            myChartArea.AxisX.Minimum = double.Parse(curveStart.ToString(floatDisplayLength));
            // 0.0001 is added before formatting, so the maximum lands just past curveXMax only
            // when floatDisplayLength keeps enough decimals to show it.
            myChartArea.AxisX.Maximum = double.Parse((curveXMax + 0.0001).ToString(floatDisplayLength));
            myChartArea.AxisX.Interval = double.Parse(((curveXMax - curveStart) / 3).ToString(floatDisplayLength));
            // The Y axis is fixed at 0 to 3.3 in steps of 1.1, which gives three gridline
            // intervals whatever the data.
            myChartArea.AxisY.Minimum = 0.0;
            myChartArea.AxisY.Maximum = 3.3;
            myChartArea.AxisY.Interval = 1.1;
        }
        /// <summary>
        /// Toggles the connection. A closed port brings the search panel to the front and starts
        /// the full automatic search on a new thread. An open port is closed, the controls that
        /// need a device are disabled and the port selector is re-enabled.
        /// </summary>
        private void Button_connect_Click(object sender, EventArgs e)
        {
            if (serialConnect.COM.IsOpen != true)
            {
                groupBox_COMAutoConnect.BringToFront();
                groupBox_NotDisplay();
                groupBox_COMAutoConnect.Location = new System.Drawing.Point(138, 30);
                // The thread only calls this.Invoke, so the search itself runs on the UI thread
                // and this worker waits until it ends.
                thread = new Thread(COMAutoCOnnectFunction);
                thread.Start();
            }
            else
            {
                button_changeLanguage.Enabled = false;
                button_changeUnit.Enabled = false;
                Button_restore.Enabled = false;
                Button_Unlock.Enabled = false;
                button_lines.Enabled = false;

                Button_port.Enabled = true;

                COMPortClose();
            }
        }

        /// <summary>
        /// Same toggle as Button_connect_Click, but it connects to the port named in COM_ComboBox
        /// through COMConnectFunction. The search starts only if a port name is entered and the
        /// system reports at least one serial port.
        /// </summary>
        private void Button_connect_Click_1(object sender, EventArgs e)
        {
            if (serialConnect.COM.IsOpen != true)
            {
                if ((COM_ComboBox.Text.Length > 0) && (SerialPort.GetPortNames().Length != 0))
                {
                    groupBox_COMAutoConnect.BringToFront();
                    groupBox_NotDisplay();
                    groupBox_COMAutoConnect.Location = new System.Drawing.Point(138, 30);
                    thread_connect = new Thread(COMConnectFunction);
                    thread_connect.Start();

                }
                else
                {
                    // The button is turned back on at the end of COMAutoCOnnectFunction or
                    // COMConnectFunction.
                    Button_connect.Enabled = false;
                }
            }
            else
            {
                button_changeLanguage.Enabled = false;
                button_changeUnit.Enabled = false;
                Button_restore.Enabled = false;
                Button_Unlock.Enabled = false;
                button_lines.Enabled = false;

                Button_port.Enabled = true;

                COMPortClose();
            }
        }

        /// <summary>
        /// 自动连接函数
        /// </summary>
        private void COMAutoCOnnectFunction()
        {
            // Runs the whole automatic search inside one Invoke call on the UI thread. Every
            // serial port is tried with every listed baud rate and parity. The first combination
            // whose reply passes the CRC check stays open, and later combinations skip
            // reconfiguration because the port is no longer closed. Afterwards only
            // serialConnect.COM.IsOpen decides between the success branch and the failure branch.
            this.Invoke(new EventHandler(delegate (object ce, EventArgs eve)
            {
                // The receive buffer is emptied first, so the first CRC check does not read bytes
                // left over from an earlier session.
                serialconnect.currentReciveBuffer = new byte[0];
                byte[] data = null;
                textBox_autoconnect_content.Text = "";

                // Button texts follow the language radio buttons, while the log lines below follow
                // RunningParameter.LaguageName. If neither radio button is checked, the cancel
                // text keeps its previous value.
                if (button_languageChinese.Checked == true)
                {
                    button_connect_cancel.Text = "取消";
                }
                else if (button_languageEnglish.Checked == true)
                {
                    button_connect_cancel.Text = "Cancel";
                }

                // Both connect buttons and the page buttons stay locked while the search runs.
                // They are re-enabled at the end of this method on both the success and the
                // failure path.
                Button_Autoconnect.Enabled = false;
                Button_connect.Enabled = false;

                buttonPageChooseEnableFunction(false);

                // MultiReadFlag stays true for the whole search and is cleared at the end of the
                // method.
                MultiReadFlag = true;

                string[] str = SerialPort.GetPortNames();
                int[] boudrates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
                Parity[] parity_group = { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space };
                // The maximum allows one step per port, baud and parity combination, plus 10. That
                // is 8 baud rates × 5 parities = 40 per port, so two ports give 2 × 40 + 10 = 90.
                // The value starts at 1 and gains one per combination, reaching 81 in that case;
                // on failure it is forced to the maximum.
                progressBar_connnect.Maximum = (str.Length * boudrates.Length * parity_group.Length) + 10;

                if (str.Length != 0)
                {
                    progressBar_connnect.Value = 1;

                    try
                    {

                        // Ports are tried in the order GetPortNames returns them. Log text for an
                        // unrecognised language name falls back to Chinese.
                        foreach (string portName in str)
                        {
                            if (RunningParameter.LaguageName == "中文")
                            {
                                textBox_autoconnect_content.AppendText(portName + " 正在连接\r\n");
                            }
                            else if (RunningParameter.LaguageName == "英语")
                            {
                                textBox_autoconnect_content.AppendText(portName + " is connecting\r\n");
                            }
                            else
                            {
                                textBox_autoconnect_content.AppendText(portName + " 正在连接\r\n");
                            }




                            foreach (int boudrate_temp in boudrates)
                            {
                                if (RunningParameter.LaguageName == "中文")
                                {
                                    textBox_autoconnect_content.AppendText("波特率为 " + boudrate_temp.ToString() + ",");
                                    textBox_autoconnect_content.AppendText(" 正在连接");
                                }
                                else if (RunningParameter.LaguageName == "英语")
                                {
                                    textBox_autoconnect_content.AppendText("Baud is " + boudrate_temp.ToString() + ",");
                                    textBox_autoconnect_content.AppendText(" is connecting");
                                }
                                else
                                {
                                    textBox_autoconnect_content.AppendText("波特率为 " + boudrate_temp.ToString() + ",");
                                    textBox_autoconnect_content.AppendText(" 正在连接");
                                }



                                foreach (Parity parity_temp in parity_group)
                                {
                                    // A dot and a progress step are added for every combination,
                                    // even after the port is open, so the bar keeps moving until
                                    // the loops end or are cancelled.
                                    textBox_autoconnect_content.AppendText(" .");
                                    progressBar_connnect.Value++;

                                    // Settings change only while the port is closed. Once a
                                    // combination succeeds the port stays open, and the remaining
                                    // combinations must leave it alone.
                                    if (serialConnect.COM.IsOpen == false)
                                    {
                                        serialConnect.COM.PortName = portName;
                                        // The combo box shows each port as it is tried, so after a
                                        // successful scan it names the open port.
                                        COM_ComboBox.Text = portName;//改变combox的内容
                                        serialConnect.COM.BaudRate = boudrate_temp;         //改变波特率
                                        serialConnect.COM.DataBits = 8;
                                        serialConnect.COM.Parity = parity_temp;
                                        serialConnect.COM.StopBits = StopBits.One;
                                        // Every attempt uses 8 data bits and one stop bit; only
                                        // baud rate and parity vary.
                                        serialConnect.COM.Encoding = Encoding.GetEncoding("Unicode");


                                        try
                                        {
                                            serialConnect.COM.Open();
                                            // The handler is taken off before it is added, so each
                                            // open leaves exactly one on the shared port.
                                            serialConnect.COM.DataReceived -= new SerialDataReceivedEventHandler(Com_DataRecived);
                                            serialConnect.COM.DataReceived += new SerialDataReceivedEventHandler(Com_DataRecived);


                                            // The probe reads two registers starting at 42 (logged
                                            // as the version number). All the search needs is a
                                            // reply that passes the check within the wait.
                                            data = serialconnect.readByteArrayGenerate(42, 2);
                                            Console.WriteLine("\r\n读取设备版本号指令，(42, 2):" + BT.ByteArrayToHexString(data));
                                            serialconnect.ReadBufferSendFunction(data);

                                            Console.WriteLine("主函数发送的数据为：" + BT.ByteArrayToHexString(data));

                                            // This fixed 300 ms wait is the only time allowed for
                                            // the reply to arrive before the buffer is checked.
                                            serialconnect.delay_ms(300);

                                            // The reply counts as valid only when the CRC16 Modbus
                                            // check passes over
                                            // serialConnect.nextReciveBufferLength bytes of the
                                            // buffer. Otherwise the port is closed, so the next
                                            // combination can reconfigure and reopen it.
                                            if (serialconnect.CRC16_Modebus_Check(serialconnect.currentReciveBuffer, serialConnect.nextReciveBufferLength) == false)
                                            {
                                                Console.WriteLine("接收数据校验失败！" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                                serialConnect.COM.Close();
                                            }
                                            else
                                            {
                                                Console.WriteLine("接收数据校验成功！" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                            }
                                        }
                                        catch
                                        {
                                            // Any exception from opening or probing closes the
                                            // port and moves on to the next combination.
                                            serialConnect.COM.Close();
                                        }
                                    }


                                    // cancelConnectFlag is checked after each parity, each baud
                                    // rate and each port, so one cancel ends all three loops. The
                                    // flag is cleared at the end of the method.
                                    if (cancelConnectFlag == true)
                                    {
                                        break;
                                    }

                                }

                                if (cancelConnectFlag == true)
                                {
                                    break;
                                }

                                textBox_autoconnect_content.AppendText("\r\n");
                            }

                            if (cancelConnectFlag == true)
                            {
                                break;
                            }
                        }



                    }
                    catch
                    {
                    }

                }
                else
                {
                    // With no serial ports the search ends at once, and the failure branch runs
                    // because the port is still closed.
                    textBox_autoconnect_content.AppendText("Do not find the COM port!\r\n");
                    serialconnect.delay_ms(100);
                }
                // Success is judged from the port state alone: the port is open only if some
                // combination passed the CRC check.
                if (serialConnect.COM.IsOpen == true)
                {

                    // On success, language change stays disabled, the unit, restore, unlock and
                    // linearization controls become usable and the port selector is locked.
                    button_changeLanguage.Enabled = false;
                    button_changeUnit.Enabled = true;
                    Button_restore.Enabled = true;
                    Button_Unlock.Enabled = true;
                    button_lines.Enabled = true;
                    
                    Button_port.Enabled = false;




                    if (button_languageChinese.Checked == true)
                    {
                        textBox_autoconnect_content.AppendText("\r\n连接成功！\r\n");
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        textBox_autoconnect_content.AppendText("\r\nConnect OK!\r\n");
                    }

                    // Register 9 holds the display unit. The 16-bit value is taken at reply offset
                    // 3, just after the address, function and byte-count bytes of a Modbus read
                    // reply. A value of 1 selects metres; 0 and any other value select feet.
                    data = serialconnect.readByteArrayGenerate(9, 1);
                    Console.WriteLine("\r\n读取设备显示单位，(9, 1):" + BT.ByteArrayToHexString(data));
                    serialconnect.ReadBufferSendFunction(data);
                    serialconnect.delay_ms(300);



                    if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1)
                    {
                        runningParameter.DisplayUnit = "m";
                        button_Unit_m.Checked = true;
                        button_Unit_ft.Checked = false;
                    }
                    else if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 0)
                    {
                        runningParameter.DisplayUnit = "ft";
                        button_Unit_m.Checked = false;
                        button_Unit_ft.Checked = true;
                    }
                    else
                    {
                        runningParameter.DisplayUnit = "ft";
                        button_Unit_m.Checked = false;
                        button_Unit_ft.Checked = true;
                    }



                    // Register 18 holds the linearization switch. A value of 1 disables the
                    // linearization group and checks the disable button; any other value enables
                    // it.
                    data = serialconnect.readByteArrayGenerate(18, 1);
                    Console.WriteLine("\r\n读取设备距离线性化，(18, 1):" + BT.ByteArrayToHexString(data));
                    serialconnect.ReadBufferSendFunction(data);
                    serialconnect.delay_ms(300);



                    if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1)
                    {
                        groupBox4_linearization.Enabled = false;
                        button_lines_disable.Checked = true;
                        button_lines_enable.Checked = false;
                    }
                    else
                    {
                        groupBox4_linearization.Enabled = true;
                        button_lines_disable.Checked = false;
                        button_lines_enable.Checked = true;
                    }

                    // Runs only after runningParameter.DisplayUnit and the unit buttons have been
                    // set from the reply.
                    DisplayUnitChangeFunction();


                    groupBox_COMAutoConnect.SendToBack();


                    // Zeroed because timer2, started below, counts mechineDeadCount up and closes
                    // the port once it passes 100.
                    mechineDeadCount = 0;

                    if (button_languageChinese.Checked == true)
                    {
                        Button_Autoconnect.Text = "断开连接";
                        Button_connect.Text = "断开连接";
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        Button_Autoconnect.Text = "Disconnect";
                        Button_connect.Text = "Disconnect";
                    }

                    Label_statusLight.ForeColor = System.Drawing.Color.Green;
                    COM_ComboBox.Enabled = false;
                    buttonColorChangeFunction(1);


                    {
                        MultiReadFlag = true;

                        // Four registers are read from address 50. They hold two floats, read from
                        // reply offsets 3 and 7.
                        data = serialconnect.readByteArrayGenerate(50, 4);
                        Console.WriteLine("\r\n读取量程低位与量程高位，(50, 4):" + BT.ByteArrayToHexString(data));
                        serialconnect.ReadBufferSendFunction(data);

                        //显示进度条
                        for (int k = 0; k < 10; k++)
                        {
                            // The reply is not read until ten 300 ms waits have passed, about 3
                            // seconds, while the progress bar shows steps 10 to 19 of 25.
                            progressBarDisplay(25, k + 10, DisplayStatus.Display);
                            serialconnect.delay_ms(300);
                        }

                        // The float at offset 7 becomes curveStart, and the float at offset 3 plus
                        // 0.5 becomes curveXMax, the chart's right edge. The min box shows the
                        // offset-3 value again and the max box shows curveStart. For example,
                        // readings of 30 at offset 3 and 0.5 at offset 7 give curveXMax 30.5, min
                        // text 30 and max text 0.5, before floatDisplayLength formatting.
                        curveStart = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7);
                        curveXMax = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3) + 0.5f;

                        textBox_adjustmentmin_value.Text = (curveXMax - 0.5f).ToString(floatDisplayLength);
                        textBox_adjustmentmax_value.Text = curveStart.ToString(floatDisplayLength);
                        textBox_adjustmentmin_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_adjustmentmax_value.BackColor = System.Drawing.SystemColors.Window;


                        // The quick-set range is parsed back from the text boxes, so it carries
                        // the rounding of floatDisplayLength rather than the raw floats.
                        hart.data_pulse.quick_set.adjustment_min = Convert.ToSingle(textBox_adjustmentmin_value.Text);
                        hart.data_pulse.quick_set.adjustment_max = Convert.ToSingle(textBox_adjustmentmax_value.Text);

                        progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                        MultiReadFlag = false;
                    }


                    // Only timer1 and timer2 start here, with whatever intervals they already
                    // have. COMConnectFunction also sets the intervals and starts timer3.
                    timer1.Start();
                    timer2.Start();
                }
                else
                {
                    button_changeLanguage.Enabled = false;
                    button_changeUnit.Enabled = false;
                    Button_restore.Enabled = false;
                    Button_Unlock.Enabled = false;
                    button_lines.Enabled = false;
                    
                    Button_port.Enabled = true;

                    // On failure the bar is filled and the cancel button is relabelled. The next
                    // click on it therefore restarts a search through button_connect_cancel_Click.
                    progressBar_connnect.Value = progressBar_connnect.Maximum;
                    if (button_languageChinese.Checked == true)
                    {
                        Button_Autoconnect.Text = "自动连接";
                        Button_connect.Text = "连接设备";
                        textBox_autoconnect_content.AppendText("\r\n连接失败！\r\n");
                        button_connect_cancel.Text = "重新连接";
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        Button_Autoconnect.Text = "Autoconnect";
                        Button_connect.Text = "Connect";
                        textBox_autoconnect_content.AppendText("\r\nFail to connect!\r\n");
                        button_connect_cancel.Text = "Reconnect";
                    }
                }
                // These resets run on both outcomes, so a cancel affects only the search that just
                // ended.
                cancelConnectFlag = false;
                MultiReadFlag = false;

                Button_Autoconnect.Enabled = true;
                Button_connect.Enabled = true;

                buttonPageChooseEnableFunction(true);

            }));

        }


        /// <summary>
        /// Connects to the single port named in COM_ComboBox, again entirely inside an Invoke on
        /// the UI thread. With com_port_flag 1 it opens at a fixed HART setting and keeps the port
        /// only if Hart_ReadFunction_CMD0 succeeds. Otherwise it probes the same baud and parity
        /// grid as COMAutoCOnnectFunction, but on that one port. On success it reads settings
        /// through HART helpers or register reads, then sets the timer intervals and starts all
        /// three timers.
        /// </summary>
        private void COMConnectFunction()
        {
            this.Invoke(new EventHandler(delegate (object ce, EventArgs eve)
            {
                serialconnect.currentReciveBuffer = new byte[0];
                byte[] data = null;
                textBox_autoconnect_content.Text = "";

                if (button_languageChinese.Checked == true)
                {
                    button_connect_cancel.Text = "取消";
                }
                else if (button_languageEnglish.Checked == true)
                {
                    button_connect_cancel.Text = "Cancel";
                }

                Button_Autoconnect.Enabled = false;
                Button_connect.Enabled = false;

                buttonPageChooseEnableFunction(false);

                MultiReadFlag = true;

                try
                {
                    if (RunningParameter.LaguageName == "中文")
                    {
                        // The first log line names 1200 baud in both modes, although only the HART
                        // branch is fixed to that rate.
                        textBox_autoconnect_content.AppendText("波特率为 " + 1200 + ",");
                        textBox_autoconnect_content.AppendText(COM_ComboBox.Text + " 正在连接\r\n");
                    }
                    else if (RunningParameter.LaguageName == "英语")
                    {
                        textBox_autoconnect_content.AppendText("Baud is " + 1200 + ",");
                        textBox_autoconnect_content.AppendText(COM_ComboBox.Text + " is connecting\r\n");
                    }
                    else
                    {
                        textBox_autoconnect_content.AppendText("波特率为 " + 1200 + ",");
                        textBox_autoconnect_content.AppendText(COM_ComboBox.Text + " 正在连接\r\n");
                    }

                    // com_port_flag selects the protocol for this whole method: 1 means the HART
                    // command helpers, and any other value means the register-read probe.
                    if (com_port_flag == 1)
                    {
                        #region hart 通信方式
                        if (serialConnect.COM.IsOpen == false)
                        {
                            serialConnect.COM.PortName = COM_ComboBox.Text;
                            // HART settings are fixed at 1200 baud, odd parity, 8 data bits and
                            // one stop bit, with no search.
                            serialConnect.COM.BaudRate = 1200;         //改变波特率
                            serialConnect.COM.DataBits = 8;
                            serialConnect.COM.Parity = Parity.Odd;
                            serialConnect.COM.StopBits = StopBits.One;
                            serialConnect.COM.Encoding = Encoding.GetEncoding("Unicode");

                            try
                            {
                                serialConnect.COM.Open();
                                serialConnect.COM.DataReceived -= new SerialDataReceivedEventHandler(Com_DataRecived);
                                serialConnect.COM.DataReceived += new SerialDataReceivedEventHandler(Com_DataRecived);

                                // The progress bar is sized in commands: SEND_CMD_CNT is 8, and
                                // after each helper call the bar is set to SEND_CMD_index.
                                SEND_CMD_CNT = 8;
                                SEND_CMD_index = 0;
                                progressBar_connnect.Maximum = SEND_CMD_CNT;
                                progressBar_connnect.Value = SEND_CMD_index;
                                // The port stays open only if the CMD0 helper returns true. A
                                // false result or an exception closes it, which later selects the
                                // failure branch.
                                if (Hart_ReadFunction_CMD0() == false)
                                {
                                    serialConnect.COM.Close();
                                }
                                progressBar_connnect.Value = SEND_CMD_index;

                            }
                            catch
                            {
                                serialConnect.COM.Close();
                            }
                        #endregion
                        }
                    }
                    else
                    {
                        // Same grid as the automatic search, but on a single port: 8 × 5 = 40
                        // attempts plus 10 gives a progress maximum of 50, with the value starting
                        // at 1.
                        int[] boudrates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
                        Parity[] parity_group = { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space };
                        progressBar_connnect.Maximum = (boudrates.Length * parity_group.Length) + 10;
                        progressBar_connnect.Value = 1;

                        foreach (int boudrate_temp in boudrates)
                        {
                            if (RunningParameter.LaguageName == "中文")
                            {
                                textBox_autoconnect_content.AppendText("波特率为 " + boudrate_temp.ToString() + ",");
                                textBox_autoconnect_content.AppendText(" 正在连接");
                            }
                            else if (RunningParameter.LaguageName == "英语")
                            {
                                textBox_autoconnect_content.AppendText("Baud is " + boudrate_temp.ToString() + ",");
                                textBox_autoconnect_content.AppendText(" is connecting");
                            }
                            else
                            {
                                textBox_autoconnect_content.AppendText("波特率为 " + boudrate_temp.ToString() + ",");
                                textBox_autoconnect_content.AppendText(" 正在连接");
                            }



                            foreach (Parity parity_temp in parity_group)
                            {
                                textBox_autoconnect_content.AppendText(" .");
                                progressBar_connnect.Value++;
                                // As in the automatic search, once a probe succeeds the port stays
                                // open, and the remaining combinations only advance the log and
                                // the progress bar.
                                if (serialConnect.COM.IsOpen == false)
                                {
                                    serialConnect.COM.PortName = COM_ComboBox.Text;
                                    serialConnect.COM.BaudRate = boudrate_temp;         //改变波特率
                                    serialConnect.COM.DataBits = 8;
                                    serialConnect.COM.Parity = parity_temp;
                                    serialConnect.COM.StopBits = StopBits.One;
                                    serialConnect.COM.Encoding = Encoding.GetEncoding("Unicode");


                                    try
                                    {
                                        serialConnect.COM.Open();
                                        serialConnect.COM.DataReceived -= new SerialDataReceivedEventHandler(Com_DataRecived);
                                        serialConnect.COM.DataReceived += new SerialDataReceivedEventHandler(Com_DataRecived);

                                        data = serialconnect.readByteArrayGenerate(42, 2);
                                        Console.WriteLine("\r\n读取设备版本号，(42, 2)：" + BT.ByteArrayToHexString(data));
                                        serialconnect.ReadBufferSendFunction(data);

                                        serialconnect.delay_ms(300);

                                        // A failed CRC over nextReciveBufferLength bytes closes
                                        // the port, so the next parity or baud rate is tried.
                                        if (serialconnect.CRC16_Modebus_Check(serialconnect.currentReciveBuffer, serialConnect.nextReciveBufferLength) == false)
                                        {
                                            Console.WriteLine("接收数据校验失败！");
                                            serialConnect.COM.Close();
                                        }
                                        else
                                        {
                                            Console.WriteLine("接收数据校验成功！" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                        }
                                    }
                                    catch
                                    {
                                        serialConnect.COM.Close();
                                    }

                                }

                                if (cancelConnectFlag == true)
                                {
                                    break;
                                }
                            }

                            if (cancelConnectFlag == true)
                            {
                                break;
                            }

                            textBox_autoconnect_content.AppendText("\r\n");
                        }
                    }


                }
                catch
                {
                }



                // Success is again decided only by whether the port is open after the attempts.
                if (serialConnect.COM.IsOpen == true)
                {

                    button_changeLanguage.Enabled = false;
                    button_changeUnit.Enabled = true;
                    Button_restore.Enabled = true;
                    Button_Unlock.Enabled = true;
                    button_lines.Enabled = true;

                    Button_port.Enabled = false;



                    if (button_languageChinese.Checked == true)
                    {
                        textBox_autoconnect_content.AppendText("\r\n连接成功！\r\n");
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        textBox_autoconnect_content.AppendText("\r\nConnect OK!\r\n");
                    }


                    //保存txt文件
                    radar_cfg_data[1] = (byte)comboBox_hartAddress_value.SelectedIndex;
                    // radar_cfg_data is saved with byte 1 just set to the HART address index from
                    // the combo box. A SelectedIndex of -1 becomes 255 under C#'s default
                    // unchecked cast.
                    saveTxtParaMulti(radar_cfg_data);

                    serialconnect.delay_ms(300);

                    if (com_port_flag == 1)
                    {
                        // Only radar_type_flag 1 devices get the extra helpers 170, 14, 128 and
                        // 156. After each call the bar is moved to SEND_CMD_index.
                        if (radar_type_flag == 1)
                        {
                            Hart_ReadFunction_CMD170();
                            progressBar_connnect.Value = SEND_CMD_index;
                            Hart_ReadFunction_CMD14();
                            progressBar_connnect.Value = SEND_CMD_index;
                            Hart_ReadFunction_CMD128();
                            progressBar_connnect.Value = SEND_CMD_index;
                            Hart_ReadFunction_CMD156();
                            progressBar_connnect.Value = SEND_CMD_index;
                        }
                    }



                    // The HART path calls helper 15 where the register path reads register 9. The
                    // register path decodes the unit as in the automatic search: 1 gives metres,
                    // anything else gives feet.
                    if (com_port_flag == 1)
                    {
                        Hart_ReadFunction_CMD15();
                        progressBar_connnect.Value = SEND_CMD_index;
                    }
                    else
                    {
                        data = serialconnect.readByteArrayGenerate(9, 1);
                        Console.WriteLine("\r\n读取设备显示单位，(9, 1)：" + BT.ByteArrayToHexString(data));
                        serialconnect.ReadBufferSendFunction(data);
                        serialconnect.delay_ms(300);

                        if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1)
                        {
                            runningParameter.DisplayUnit = "m";
                            button_Unit_m.Checked = true;
                            button_Unit_ft.Checked = false;
                        }
                        else if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 0)
                        {
                            runningParameter.DisplayUnit = "ft";
                            button_Unit_m.Checked = false;
                            button_Unit_ft.Checked = true;
                        }
                        else
                        {
                            runningParameter.DisplayUnit = "ft";
                            button_Unit_m.Checked = false;
                            button_Unit_ft.Checked = true;
                        }
                    }
                    // The HART path calls helper 150 where the register path reads register 18. On
                    // the register path, 1 disables linearization and any other value enables it.
                    if (com_port_flag == 1)
                    {
                        Hart_ReadFunction_CMD150();
                        progressBar_connnect.Value = SEND_CMD_index;
                    }
                    else
                    {
                        data = serialconnect.readByteArrayGenerate(18, 1);
                        Console.WriteLine("\r\n读取设备距离线性化，(18, 1)：" + BT.ByteArrayToHexString(data));
                        serialconnect.ReadBufferSendFunction(data);
                        serialconnect.delay_ms(300);

                        if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1)
                        {
                            groupBox4_linearization.Enabled = false;
                            button_lines_disable.Checked = true;
                            button_lines_enable.Checked = false;
                        }
                        else
                        {
                            groupBox4_linearization.Enabled = true;
                            button_lines_disable.Checked = false;
                            button_lines_enable.Checked = true;
                        }
                    }
                    DisplayUnitChangeFunction();


                    groupBox_COMAutoConnect.SendToBack();


                    // Zeroed so the timer2 watchdog count starts fresh for the new connection.
                    mechineDeadCount = 0;

                    if (button_languageChinese.Checked == true)
                    {
                        Button_Autoconnect.Text = "断开连接";
                        Button_connect.Text = "断开连接";
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        Button_Autoconnect.Text = "Disconnect";
                        Button_connect.Text = "Disconnect";
                    }


                    Label_statusLight.ForeColor = System.Drawing.Color.Green;
                    COM_ComboBox.Enabled = false;
                    buttonColorChangeFunction(1);


                    MultiReadFlag = true;
                    // The HART path finishes with helper 139, a DELAY_500 wait and hiding the
                    // progress bar. The register path reads the range from address 50 as the
                    // automatic search does, but it does not copy the values into
                    // hart.data_pulse.quick_set.
                    if (com_port_flag == 1)
                    {
                        Hart_ReadFunction_CMD139();
                        progressBar_connnect.Value = SEND_CMD_index;

                        serialconnect.delay_ms(DELAY_500);

                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                    }
                    else
                    {
                        data = serialconnect.readByteArrayGenerate(50, 4);
                        Console.WriteLine("\r\n读取量程低位和量程高位，(50, 4):" + BT.ByteArrayToHexString(data));
                        serialconnect.ReadBufferSendFunction(data);

                        //显示进度条
                        for (int k = 0; k < 10; k++)
                        {
                            progressBarDisplay(25, k + 10, DisplayStatus.Display);
                            serialconnect.delay_ms(300);
                        }

                        curveStart = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7);
                        curveXMax = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3) + 0.5f;

                        textBox_adjustmentmin_value.Text = (curveXMax - 0.5f).ToString(floatDisplayLength);
                        textBox_adjustmentmax_value.Text = curveStart.ToString(floatDisplayLength);
                        textBox_adjustmentmin_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_adjustmentmax_value.BackColor = System.Drawing.SystemColors.Window;

                        progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                    }
                    MultiReadFlag = false;

                    // Polling starts with timer1 at 1 s, timer2 at 100 ms and timer3 at 10 ms.
                    // timer1_Tick later changes its own interval per step. At 100 ms per tick, the
                    // timer2 watchdog limit of 100 counts is about 10 seconds.
                    timer1.Interval = 1000;
                    timer2.Interval = 100;
                    timer3.Interval = 10;

                    timer1.Start();
                    timer2.Start();
                    timer3.Start();
                }
                else
                {
                    button_changeLanguage.Enabled = false;
                    button_changeUnit.Enabled = false;
                    Button_restore.Enabled = false;
                    Button_Unlock.Enabled = false;
                    button_lines.Enabled = false;

                    Button_port.Enabled = true;

                    progressBar_connnect.Value = progressBar_connnect.Maximum;
                    if (button_languageChinese.Checked == true)
                    {
                        Button_Autoconnect.Text = "自动连接";
                        Button_connect.Text = "连接设备";
                        textBox_autoconnect_content.AppendText("\r\n连接失败！\r\n");
                        button_connect_cancel.Text = "重新连接";
                    }
                    else if (button_languageEnglish.Checked == true)
                    {
                        Button_Autoconnect.Text = "Autoconnect";
                        Button_connect.Text = "Connect";
                        textBox_autoconnect_content.AppendText("\r\nFail to connect!\r\n");
                        button_connect_cancel.Text = "Reconnect";
                    }
                }
                // Flags are cleared on both outcomes, as in the automatic search.
                cancelConnectFlag = false;
                MultiReadFlag = false;
                // In HART mode the auto-connect button stays disabled after every attempt; in
                // other modes it is re-enabled.
                if (com_port_flag == 1)
                {
                    Button_Autoconnect.Enabled = false;
                }
                else
                {
                    Button_Autoconnect.Enabled = true;
                }

                Button_connect.Enabled = true;

                buttonPageChooseEnableFunction(true);

            }));

        }

        /// <summary>
        /// The button's label decides what a click does. Cancel (or 取消) sets cancelConnectFlag for
        /// the running search loops to see. Reconnect (or 重新连接) reruns a connect function directly
        /// on the UI thread, without a new thread. Any other label does nothing.
        /// </summary>
        private void button_connect_cancel_Click(object sender, EventArgs e)
        {
            if ((button_connect_cancel.Text == "Cancel") || (button_connect_cancel.Text == "取消"))
            {
                cancelConnectFlag = true;
            }
            else if ((button_connect_cancel.Text == "Reconnect") || (button_connect_cancel.Text == "重新连接"))
            {
                // HART mode goes back to the single-port COMConnectFunction. Other modes rerun the
                // full port scan, even if the last attempt came from the single-port connect
                // button.
                if (com_port_flag == 1)
                {
                    COMConnectFunction();
                }
                else
                {
                    COMAutoCOnnectFunction();
                }
            }
        }

        /// <summary>
        /// 与液位计通信的周期性函数
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            byte[] data;
            // Each tick sends at most one request, chosen by regularDataRefreshStepFlag, which
            // this handler reads but never changes. In HART mode nothing is sent unless
            // pageDisplayFlag is 1. Step values other than 0 to 3, and step 3 outside HART mode,
            // send nothing. The interval is set before each send, so it governs the wait until the
            // next tick.
            if (regularDataRefreshStepFlag == 0)
            {
                if (com_port_flag == 1)
                {
                    timer1.Interval = 1000;
                    if (pageDisplayFlag == 1)
                    {
                        // HART command 1 with no data bytes (logged as the primary variable, the
                        // level). It is logged only when debug_flag is 1.
                        data = (serialconnect.Hart_ByteFrameArrayGenerate(1, null, 0));
                        if (debug_flag == 1)
                        {
                            Console.WriteLine("\r\n1号指令，读主变量-料高：\r\n" + BT.ByteArrayToHexString(data));
                        }
                        serialconnect.ReadBufferSendFunction(data);
                    }
                }
                else
                {
                    timer1.Interval = 1000;
                    // Eight registers from address 500 hold the level, empty height, percentage
                    // and current.
                    data = serialconnect.readByteArrayGenerate(500, 8);
                    Console.WriteLine("\r\n读取料高、空高、百分比、电流，(500, 8)：\r\n" + BT.ByteArrayToHexString(data));
                    serialconnect.ReadBufferSendFunction(data);
                }
            }
            else if (regularDataRefreshStepFlag == 1)
            {
                if (com_port_flag == 1)
                {
                    timer1.Interval = 1000;
                    if (pageDisplayFlag == 1)
                    {
                        // HART command 2 with no data bytes (logged as loop current and percentage
                        // of range).
                        data = (serialconnect.Hart_ByteFrameArrayGenerate(2, null, 0));
                        if (debug_flag == 1)
                        {
                            Console.WriteLine("\r\n2号指令，读环路电流和量程百分数：\r\n" + BT.ByteArrayToHexString(data));
                        }

                        serialconnect.ReadBufferSendFunction(data);
                    }
                }
                else
                {
                    // The 56-register curve read at address 800 gets a 2 s interval, longer than
                    // the other register steps.
                    timer1.Interval = 2000;
                    data = serialconnect.readByteArrayGenerate(800, 56);
                    Console.WriteLine("\r\n读取曲线信息，(800, 56):" + BT.ByteArrayToHexString(data));
                    serialconnect.ReadBufferSendFunction(data);
                }
            }


            else if (regularDataRefreshStepFlag == 2)
            {
                if (com_port_flag == 1)
                {
                    timer1.Interval = 2000;
                    if (pageDisplayFlag == 1)
                    {


                        // HART command 191 (logged as the real echo curve) also uses a 2 s
                        // interval.
                        data = (serialconnect.Hart_ByteFrameArrayGenerate(191, null, 0));
                        if (debug_flag == 1)
                        {
                            Console.WriteLine("\r\n191号指令，读取真实回波曲线：\r\n" + BT.ByteArrayToHexString(data));
                        }


                        serialconnect.ReadBufferSendFunction(data);
                    }
                }
                else
                {
                    timer1.Interval = 1000;
                    // Twenty registers from address 13568 (logged as echo information), at a 1 s
                    // interval.
                    data = serialconnect.readByteArrayGenerate(13568, 20);
                    Console.WriteLine("\r\n读取回波信息，(13568, 20):" + BT.ByteArrayToHexString(data));
                    serialconnect.ReadBufferSendFunction(data);
                }
            }
            else if (regularDataRefreshStepFlag == 3)
            {
                if (com_port_flag == 1)
                {
                    timer1.Interval = 1000;

                    if (pageDisplayFlag == 1)
                    {
                        if (radar_type_flag == 1)
                        {
                            // For radar_type_flag 1, command 185 is sent with one data byte of 5
                            // and a 3 s interval when autoReadCurveBufferFlag is set, and with no
                            // data and a 1 s interval otherwise. Other radar types send command
                            // 186 without data.
                            if (autoReadCurveBufferFlag == true)
                            {
                                timer1.Interval = 3000;
                                byte[] data1 = new byte[1];
                                data1[0] = 5;
                                data = serialconnect.Hart_ByteFrameArrayGenerate(185, data1, data1.Length);
                            }
                            else
                            {
                                timer1.Interval = 1000;
                                data = (serialconnect.Hart_ByteFrameArrayGenerate(185, null, 0));
                            }

                            if (debug_flag == 1)
                            {
                                Console.WriteLine("\r\n185号指令，读取回波信息：\r\n" + BT.ByteArrayToHexString(data));
                            }
                        }
                        else
                        {
                            data = (serialconnect.Hart_ByteFrameArrayGenerate(186, null, 0));
                            if (debug_flag == 1)
                            {
                                Console.WriteLine("\r\n186号指令，读取回波信息：\r\n" + BT.ByteArrayToHexString(data));
                            }
                        }
                        serialconnect.ReadBufferSendFunction(data);
                    }
                }
                else
                {
                    ;
                }
            }
        }

        /// <summary>
        /// 与界面刷新相关的函数
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // timer2_cnt counts ticks up to 60000 and then restarts at 0. Both 60000 and 0 are
            // multiples of 10, so the ticks at the wrap both run the every-tenth-tick block: 59999
            // → 60000 runs it, and the next tick → 0 runs it again.
            if (timer2_cnt < 60000)
            {
                timer2_cnt++;
            }
            else
            {
                timer2_cnt = 0;
            }

            // On every tenth tick (1 s at the 100 ms interval set by COMConnectFunction), a
            // pending refresh on page 7 with interface_selection 0 is counted. After 5 counts,
            // about 5 s, the flag and count are cleared and pageValueRefreshFunction runs once.
            if (timer2_cnt % 10 == 0)
            {
                if (pageDisplayFlag == 7 && hart.data_guide.system_diagnostic.interface_selection == 0)
                {
                    if (hart.data_guide.system_diagnostic.refresh_flag == 1)
                    {
                        hart.data_guide.system_diagnostic.refresh_cnt++;
                        if (hart.data_guide.system_diagnostic.refresh_cnt >= 5)
                        {
                            hart.data_guide.system_diagnostic.refresh_flag = 0;
                            hart.data_guide.system_diagnostic.refresh_cnt = 0;
                            pageValueRefreshFunction();
                        }
                    }
                }
            }

            // When a HART connection is on page 1, or when com_port_flag is 0, the readout labels
            // are shown and the watchdog counts. Any other state hides the labels and resets
            // mechineDeadCount, so the watchdog cannot fire there.
            if ((com_port_flag == 1 && pageDisplayFlag == 1) || (com_port_flag == 0))
            {
                mechineDeadCount++;
                toolStripSeparator5.Visible = true;
                Label_level.Visible = true;
                Label_levelValue.Visible = true;
                toolStripSeparator3.Visible = true;
                Label_percent.Visible = true;
                Label_percentValue.Visible = true;
                toolStripSeparator4.Visible = true;
                Label_current.Visible = true;
                Label_currentValue.Visible = true;
                toolStripSeparator6.Visible = true;
                Label_distance.Visible = true;
                Label_diatanceValue.Visible = true;
                // toolStrip2 is toggled only for application_mode 6 or 7; for other modes its
                // visibility is left as it is.
                if (hart.data_guide.base_set.application_mode == 6 || hart.data_guide.base_set.application_mode == 7)
                {
                    toolStrip2.Visible = true;
                }
            }
            else
            {
                mechineDeadCount = 0;
                toolStripSeparator5.Visible = false;
                Label_level.Visible = false;
                Label_levelValue.Visible = false;
                toolStripSeparator3.Visible = false;
                Label_percent.Visible = false;
                Label_percentValue.Visible = false;
                toolStripSeparator4.Visible = false;
                Label_current.Visible = false;
                Label_currentValue.Visible = false;
                toolStripSeparator6.Visible = false;
                Label_distance.Visible = false;
                Label_diatanceValue.Visible = false;
                if (hart.data_guide.base_set.application_mode == 6 || hart.data_guide.base_set.application_mode == 7)
                {
                    toolStrip2.Visible = false;
                }
            }

            // After more than 100 counted ticks without a reset, the watchdog runs the same steps
            // as a manual disconnect. It disables the device controls, re-enables the port
            // selector and calls COMPortClose. In this file the count is zeroed only on connect
            // and while the readout is hidden.
            if (mechineDeadCount > 100)
            {
                button_changeLanguage.Enabled = false;
                button_changeUnit.Enabled = false;
                Button_restore.Enabled = false;
                Button_Unlock.Enabled = false;
                button_lines.Enabled = false;

                Button_port.Enabled = true;


                COMPortClose();
            }
        }
    }
}
