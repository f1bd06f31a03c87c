/*
 * Reads the linearization table, a calibration count plus up to twenty pairs of floats, from the
 * connected device into the page's forty text boxes, over one of two paths chosen by
 * com_port_flag. With com_port_flag equal to 1 it calls Hart_ReadFunction_CMD150 once and
 * Hart_ReadFunction_CMD152 twenty times. Otherwise it builds register reads with
 * serialconnect.readByteArrayGenerate, sends each one, waits DELAY_500 and parses
 * serialconnect.currentReciveBuffer. All the work runs inside one Invoke on the UI thread, with
 * timer1 stopped, MultiReadFlag set and the group's three buttons disabled, and these are undone
 * at the end. The count must be read before the points, since it decides how many point requests
 * go out and which boxes are zeroed instead.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Text.RegularExpressions;//用于正则表达式

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /******************************Button6  group4  获取信息******************************/
        //group6读取功能函数
        private void groupbox4_ReadFunction()
        {
            // The background task does nothing but Invoke back to the form, so every statement
            // below runs on the UI thread. That is what lets the code set Text, Enabled and
            // BackColor directly, and it also means each wait is made on that thread.
            Task.Run(() =>
            {
                // Invoke does not return until the whole delegate has finished, so the pool thread
                // stays parked until the read and the button restore are complete.
                this.Invoke((EventHandler)(delegate
                {
                    // Page buttons are disabled before the port check and re-enabled after it on
                    // both paths, so with a closed port they are only switched off and back on,
                    // and buttonColorChangeFunction still runs.
                    buttonPageChooseEnableFunction(false);

                    // Everything that touches the device, the timer, MultiReadFlag and the group's
                    // buttons sits inside this check; with the port closed no request is sent and
                    // all forty text boxes keep their contents and colours.
                    if (serialConnect.COM.IsOpen == true)
                    {
                        // One request buffer, used only on the RS-485 path, is replaced by each
                        // readByteArrayGenerate call before it is sent, so no request carries
                        // bytes from the previous one.
                        byte[] SendBuffer = null;

                        // Upload, download and clear-all are disabled only inside the open-port
                        // branch, so they cannot be clicked to start another exchange on the same
                        // port while this read is sending requests.
                        button_groupbox4_upload.Enabled = false;
                        button_groupbox4_download.Enabled = false;
                        button_groupbox4_clearall.Enabled = false;

                        // The periodic timer is stopped so that its traffic cannot land in
                        // currentReciveBuffer between a request and the parse that follows it. The
                        // DELAY_500 wait lets any reply already in flight arrive first.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag stays true from here on both paths until it is cleared
                        // just before timer1 restarts.
                        MultiReadFlag = true;
                        // The dashed line and the heading mark the start of this read in the log;
                        // a matching dashed line closes it after the boxes are reset.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read Linearization data!");

                        // com_port_flag equal to 1 selects the HART command path and any other
                        // value takes the RS-485 register path; the same test is made again below
                        // for the points, so the count and the points are read over the same path.
                        if (com_port_flag == 1)
                        {
                            // Twenty-one commands are planned: one count read plus the twenty
                            // point reads made by the HART loop below, which are issued whatever
                            // the count turns out to be.
                            SEND_CMD_CNT = 21;
                            // SEND_CMD_index starts at zero and is not advanced by this method;
                            // the bar is redrawn here from whatever value it holds after each
                            // Hart_ReadFunction_ call returns.
                            SEND_CMD_index = 0;

                            // Draws the bar at 0 of 21 before the first HART command goes out.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // The count is read first on this path too; the log line after it
                            // reports calibration_number as it stands when the call returns,
                            // whether or not that call changed it.
                            Hart_ReadFunction_CMD150();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.LogRecordFunction("hart.data_pulse.line_set.calibration_number=" + hart.data_pulse.line_set.calibration_number.ToString());
                        }
                        else
                        {
                            //Calibration_number
                            SendBuffer = serialconnect.readByteArrayGenerate(0xE0F, 1);
                            // Echoes the raw request to the console in hex, with the start
                            // register 0xE0F (3599) and a length of one register in the text.
                            Console.WriteLine("\r\n读取校准个数，(3599, 1):" + BT.ByteArrayToHexString(SendBuffer));
                            // The request goes out before the delay, and currentReciveBuffer is
                            // looked at only after that delay has run out.
                            serialconnect.ReadBufferSendFunction(SendBuffer);
                            // The RS-485 path draws the bar against a fixed total of 35 rather
                            // than SEND_CMD_CNT; the count read and point 1 both show 0 of 35.
                            progressBarDisplay(35, 0, DisplayStatus.Display);

                            // Each reply is waited for up to DELAY_500 and taken only when a checked
                            // reply of the requested length (3 + 2 + 2 bytes here, 3 + 8 + 2 for
                            // a point) came in; otherwise the count and the boxes keep their
                            // values.
                            serialconnect.delay_ms(DELAY_500);
                            // Both conditions are needed: the receive flag alone would not stop a
                            // too-short buffer from being indexed at offsets 3 and 4 below.
                            if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 7)
                            {
                                // The count is the two bytes at offsets 3 and 4, right after the
                                // three header bytes, converted by BT.byte2ToInt in that helper's
                                // byte order.
                                hart.data_pulse.line_set.calibration_number = BT.byte2ToInt(serialconnect.currentReciveBuffer, 3);
                            }
                            // Logged whether or not the reply was taken, so after a failed read
                            // the log shows the count held from before, and that older count is
                            // what gates the point reads below.
                            serialconnect.LogRecordFunction("hart.data_pulse.line_set.calibration_number=" + hart.data_pulse.line_set.calibration_number.ToString());
                        }

                        // Same flag test as for the count, so a HART count read is followed by the
                        // HART point loop and an RS-485 count by the register reads.
                        if (com_port_flag == 1)
                        {
                            // Twenty HART point reads, i from 0 to 19, are made whatever
                            // calibration_number is; this branch writes no point text boxes, it
                            // only recolours them below.
                            for (byte i = 0; i < 20; i++)
                            {
                                // i is the zero-based point index passed to the command, and after
                                // each call the bar is redrawn from SEND_CMD_CNT and
                                // SEND_CMD_index.
                                Hart_ReadFunction_CMD152(i);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                        }
                        else
                        {
                            //Points 1~20
                            if (hart.data_pulse.line_set.calibration_number >= 1)
                            {
                                // Point n is read from register 0xE10 + 4 × (n − 1), four
                                // registers per point, so point 1 starts at 0xE10 (3600), right
                                // after the count at 0xE0F (3599). Each point is read only when
                                // calibration_number is at least n; with a count of 0 or below, no
                                // point request goes out and all twenty pairs are zeroed.
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE10, 4);
                                Console.WriteLine("\r\n读取距离线性参数1，(3600, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 0, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                // The length test guards the second float read at offset 7, which
                                // needs bytes 7 to 10 to be present in the buffer.
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    // The first float, at offset 3, goes to the real box and the
                                    // second, at offset 7, to the measure box; both are formatted
                                    // with floatDisplayLength.
                                    textBox_real1.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure1.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                // Points past the count are written as zero rather than left
                                // alone, so rows beyond the count do not keep text from an earlier
                                // read of a longer table.
                                textBox_real1.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure1.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 2 starts at 0xE10 + 4 × 1 = 0xE14 (3604) and is read only for
                            // a count of 2 or more; the bar shows 1 of 35.
                            if (hart.data_pulse.line_set.calibration_number >= 2)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE14, 4);
                                Console.WriteLine("\r\n读取距离线性参数2，(3604, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 1, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real2.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure2.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                // With a count of exactly 1, this and every later pair are zeroed
                                // here without any request being sent.
                                textBox_real2.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure2.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 3 starts at 0xE10 + 8 = 0xE18 (3608); for a count of 2 this
                            // request is skipped and the pair is set to zero instead.
                            if (hart.data_pulse.line_set.calibration_number >= 3)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE18, 4);
                                Console.WriteLine("\r\n读取距离线性参数3，(3608, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 2, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real3.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure3.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real3.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure3.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 4 starts at 0xE10 + 12 = 0xE1C (3612), the last register pair
                            // of its block before point 5.
                            if (hart.data_pulse.line_set.calibration_number >= 4)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE1C, 4);
                                Console.WriteLine("\r\n读取距离线性参数4，(3612, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 3, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real4.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure4.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real4.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure4.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 5 starts at 0xE10 + 16 = 0xE20 (3616); for a count of 5 this
                            // is the last point read and points 6 to 20 are zeroed.
                            if (hart.data_pulse.line_set.calibration_number >= 5)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE20, 4);
                                Console.WriteLine("\r\n读取距离线性参数5，(3616, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 4, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real5.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure5.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real5.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure5.Text = 0.0f.ToString(floatDisplayLength);
                            }


                            // Point 6 starts at 0xE10 + 20 = 0xE24 (3620); the bar shows 5 of 35.
                            if (hart.data_pulse.line_set.calibration_number >= 6)
                            {
                                //6~10
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE24, 4);
                                Console.WriteLine("\r\n读取距离线性参数6，(3620, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 5, DisplayStatus.Display);

                                // Every point waits the full DELAY_500 (about 250 ms over RS-485),
                                // so a table of twenty points takes at least about five seconds of
                                // blocked UI, plus the waits for the count.
                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real6.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure6.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real6.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure6.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 7 starts at 0xE10 + 24 = 0xE28 (3624) and is read only for a
                            // count of 7 or more.
                            if (hart.data_pulse.line_set.calibration_number >= 7)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE28, 4);
                                Console.WriteLine("\r\n读取距离线性参数7，(3624, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 6, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real7.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure7.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real7.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure7.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 8 starts at 0xE10 + 28 = 0xE2C (3628); the same receive-flag
                            // and 13-byte check decides whether its boxes change.
                            if (hart.data_pulse.line_set.calibration_number >= 8)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE2C, 4);
                                Console.WriteLine("\r\n读取距离线性参数8，(3628, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 7, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real8.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure8.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real8.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure8.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 9 starts at 0xE10 + 32 = 0xE30 (3632).
                            if (hart.data_pulse.line_set.calibration_number >= 9)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE30, 4);
                                Console.WriteLine("\r\n读取距离线性参数9，(3632, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 8, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real9.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure9.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real9.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure9.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 10 starts at 0xE10 + 36 = 0xE34 (3636); a count of 10 ends the
                            // reads here, leaving points 11 to 20 at zero.
                            if (hart.data_pulse.line_set.calibration_number >= 10)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE34, 4);
                                Console.WriteLine("\r\n读取距离线性参数10，(3636, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 9, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real10.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure10.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real10.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure10.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 11 starts at 0xE10 + 40 = 0xE38 (3640); the bar shows 10 of
                            // 35.
                            if (hart.data_pulse.line_set.calibration_number >= 11)
                            {
                                //11~15
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE38, 4);
                                Console.WriteLine("\r\n读取距离线性参数11，(3640, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 10, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real11.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure11.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real11.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure11.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 12 starts at 0xE10 + 44 = 0xE3C (3644).
                            if (hart.data_pulse.line_set.calibration_number >= 12)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE3C, 4);
                                Console.WriteLine("\r\n读取距离线性参数12，(3644, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 11, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real12.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure12.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real12.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure12.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 13 starts at 0xE10 + 48 = 0xE40 (3648) and is read only for a
                            // count of 13 or more.
                            if (hart.data_pulse.line_set.calibration_number >= 13)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE40, 4);
                                Console.WriteLine("\r\n读取距离线性参数13，(3648, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 12, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real13.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure13.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real13.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure13.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 14 starts at 0xE10 + 52 = 0xE44 (3652).
                            if (hart.data_pulse.line_set.calibration_number >= 14)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE44, 4);
                                Console.WriteLine("\r\n读取距离线性参数14，(3652, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 13, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real14.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure14.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real14.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure14.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 15 starts at 0xE10 + 56 = 0xE48 (3656); for a count of 15 this
                            // is the last point requested.
                            if (hart.data_pulse.line_set.calibration_number >= 15)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE48, 4);
                                Console.WriteLine("\r\n读取距离线性参数15，(3656, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 14, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real15.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure15.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real15.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure15.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 16 starts at 0xE10 + 60 = 0xE4C (3660); the bar shows 15 of
                            // 35.
                            if (hart.data_pulse.line_set.calibration_number >= 16)
                            {
                                //16~20
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE4C, 4);
                                Console.WriteLine("\r\n读取距离线性参数16，(3660, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 15, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real16.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure16.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real16.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure16.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 17 starts at 0xE10 + 64 = 0xE50 (3664).
                            if (hart.data_pulse.line_set.calibration_number >= 17)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE50, 4);
                                Console.WriteLine("\r\n读取距离线性参数17，(3664, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 16, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real17.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure17.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real17.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure17.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 18 starts at 0xE10 + 68 = 0xE54 (3668).
                            if (hart.data_pulse.line_set.calibration_number >= 18)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE54, 4);
                                Console.WriteLine("\r\n读取距离线性参数18，(3668, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 17, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real18.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure18.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real18.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure18.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 19 starts at 0xE10 + 72 = 0xE58 (3672).
                            if (hart.data_pulse.line_set.calibration_number >= 19)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE58, 4);
                                Console.WriteLine("\r\n读取距离线性参数19，(3672, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 18, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real19.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure19.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real19.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure19.Text = 0.0f.ToString(floatDisplayLength);
                            }

                            // Point 20 starts at 0xE10 + 76 = 0xE5C (3676) and covers registers up
                            // to 0xE5F; a count above 20 reads no further than this, and the bar
                            // reaches 19 of 35 before it is hidden.
                            if (hart.data_pulse.line_set.calibration_number >= 20)
                            {
                                SendBuffer = serialconnect.readByteArrayGenerate(0xE5C, 4);
                                Console.WriteLine("\r\n读取距离线性参数20，(3676, 4):" + BT.ByteArrayToHexString(SendBuffer));
                                serialconnect.ReadBufferSendFunction(SendBuffer);
                                progressBarDisplay(35, 19, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 13)
                                {
                                    textBox_real20.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    textBox_measure20.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                }
                            }
                            else
                            {
                                textBox_real20.Text = 0.0f.ToString(floatDisplayLength);
                                textBox_measure20.Text = 0.0f.ToString(floatDisplayLength);
                            }
                        }

                        // All forty boxes get the default window background after the read, on
                        // both paths and whether or not their values came from the device, so any
                        // other colour set on them earlier is cleared here.
                        textBox_real1.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real2.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real3.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real4.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real5.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real6.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real7.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real8.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real9.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real10.BackColor = System.Drawing.SystemColors.Window;

                        textBox_real11.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real12.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real13.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real14.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real15.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real16.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real17.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real18.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real19.BackColor = System.Drawing.SystemColors.Window;
                        textBox_real20.BackColor = System.Drawing.SystemColors.Window;

                        // The measure boxes get the same background reset as the real boxes above,
                        // again on both paths.
                        textBox_measure1.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure2.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure3.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure4.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure5.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure6.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure7.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure8.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure9.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure10.BackColor = System.Drawing.SystemColors.Window;

                        textBox_measure11.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure12.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure13.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure14.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure15.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure16.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure17.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure18.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure19.BackColor = System.Drawing.SystemColors.Window;
                        textBox_measure20.BackColor = System.Drawing.SystemColors.Window;

                        // Hides the bar; the 35 of 35 passed in is the RS-485 total, and the same
                        // call is used after the HART path.
                        progressBarDisplay(35, 35, DisplayStatus.NotDisplay);
                        // Closes the log block opened by the matching dashed line at the start of
                        // the read.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // MultiReadFlag, timer1 and the group's buttons are restored only on the
                        // open-port path, which is the only path that changed them.
                        MultiReadFlag = false;
                        // Periodic polling resumes only after the last request of this read has
                        // been sent and its reply handled, so timer traffic no longer competes
                        // with these reads for currentReciveBuffer.
                        timer1.Start();
                        // Upload, download and clear-all come back last, once the timer is running
                        // again.
                        button_groupbox4_upload.Enabled = true;
                        button_groupbox4_download.Enabled = true;
                        button_groupbox4_clearall.Enabled = true;
                    }

                    // Runs on both the open-port and the closed-port path, matching the disable at
                    // the start of the delegate.
                    buttonPageChooseEnableFunction(true);
                    // Called with 4, the same number as in groupbox4, on both paths and after the
                    // page buttons are enabled again.
                    buttonColorChangeFunction(4);
                }));
            });
        }

        //Box6下载按钮响应函数
        private void button_groupbox4_download_Click(object sender, EventArgs e)
        {
            // The download button runs groupbox4_SendFunction rather than the read above; this
            // handler adds no port, flag or button checks of its own.
            groupbox4_SendFunction();
        }

    }
}
