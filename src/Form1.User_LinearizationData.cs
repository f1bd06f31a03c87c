/*
 * Writes a table of up to 20 pairs of real and measured values from the page's text boxes to a
 * connected device, and clears that table, over either a HART path (com_port_flag 1) or a Modbus
 * register path. groupbox4_SendFunction reads the device's stored point count, takes the larger of
 * it and the highest row the user edited, writes that many rows, then writes the final count back.
 * groupbox4_clearFunction asks for confirmation, writes a count of zero and zeroes every box. The
 * KeyUp handlers check each typed value and raise the shared needCalibrationNumbers field to their
 * row number. Both routines stop the polling timers and set MultiReadFlag while they use the port,
 * then reset needCalibrationNumbers to 0, clear the flag and restart the timers.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs the whole upload on the UI thread. Task.Run only hands the work to Invoke, so the
        /// pool thread just waits while the delegate reads the text boxes and drives the port. If
        /// the port is closed, nothing is sent, but the page buttons are still restored at the end.
        /// </summary>
        private void groupbox4_SendFunction()
        {
            Task task = Task.Run(() =>
            {
                // Invoke blocks the pool thread until this delegate returns, so every delay_ms
                // call and every exchange below runs on the UI thread, one after another.
                this.Invoke(new EventHandler(delegate
                {
                    // Locks the page-choice buttons for the whole sequence so the page cannot be
                    // switched while several frames are in flight; they are unlocked
                    // unconditionally at the end of the delegate.
                    buttonPageChooseEnableFunction(false);


                    if (serialConnect.COM.IsOpen == true)
                    {
                        // Upload, download and clear are disabled together, so a second click
                        // cannot start an overlapping sequence on the same port; all three come
                        // back only after the count has been written.
                        button_groupbox4_upload.Enabled = false;
                        button_groupbox4_download.Enabled = false;
                        button_groupbox4_clearall.Enabled = false;

                        // timer1 is stopped so its periodic sends do not interleave with the
                        // frames below; it is started again only after MultiReadFlag and
                        // needCalibrationNumbers have been reset.
                        timer1.Stop();

                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag stays true from here until the end of the sequence, where
                        // it is cleared together with the reset of needCalibrationNumbers.
                        MultiReadFlag = true;
                        // The separator opens this upload's log section; the same line closes it
                        // at the end, so its entries sit between two separators.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set Linearization data!");

                        // Zeroing the cached device count first means that if the read below does
                        // not set it, the comparison further down uses 0 and only the rows the
                        // user edited are sent.
                        hart.data_pulse.line_set.calibration_number = 0;



                        // com_port_flag 1 selects the HART command path; any other value takes the
                        // Modbus register path. The same test is repeated later for writing the
                        // count.
                        if (com_port_flag == 1)
                        {
                            // The total of 2 + 20 gives 22, the same total that is hard-coded for
                            // the progress bar on the Modbus path and in the clear routine.
                            SEND_CMD_CNT = 2 + 20;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);


                            // Reads the device's stored point count; the log line that follows
                            // records whatever count is cached after this read.
                            Hart_ReadFunction_CMD150();
                            serialconnect.LogRecordFunction("hart.data_pulse.line_set.calibration_number=" + hart.data_pulse.line_set.calibration_number);
                            // Each progressBarDisplay call on this path uses SEND_CMD_index as it
                            // stands after the preceding exchange.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // The number of points sent is the larger of the device's count and
                            // the highest row the user typed in. For example, if the device holds
                            // 5 and the user edited row 3, rows 1 to 5 are all sent. This means
                            // shrinking the table here never lowers the count; only the clear
                            // function does that. The page has 20 rows, so at most 20 are sent
                            // and counted.
                            if (hart.data_pulse.line_set.calibration_number > needCalibrationNumbers)
                            {
                                needCalibrationNumbers = Math.Min(hart.data_pulse.line_set.calibration_number, 20);
                            }

                            // Rows are written as one block starting at row 1, because each is
                            // sent only once needCalibrationNumbers reaches its number. Example:
                            // with needCalibrationNumbers 3, rows 1 to 3 go out with indexes 0, 1
                            // and 2, and rows 4 to 20 are skipped.
                            if (needCalibrationNumbers >= 1)
                            {
                                // The first argument is the zero-based point index on the device,
                                // always the row number minus one, followed by that row's
                                // real-value and measured-value boxes.
                                Hart_WriteFunction_CMD153(0, textBox_real1, textBox_measure1);
                                // Refreshes the progress bar after each row so it advances as the
                                // rows go out.
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 2)
                            {
                                Hart_WriteFunction_CMD153(1, textBox_real2, textBox_measure2);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 3)
                            {
                                Hart_WriteFunction_CMD153(2, textBox_real3, textBox_measure3);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 4)
                            {
                                Hart_WriteFunction_CMD153(3, textBox_real4, textBox_measure4);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 5)
                            {
                                Hart_WriteFunction_CMD153(4, textBox_real5, textBox_measure5);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 6)
                            {
                                Hart_WriteFunction_CMD153(5, textBox_real6, textBox_measure6);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 7)
                            {
                                Hart_WriteFunction_CMD153(6, textBox_real7, textBox_measure7);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 8)
                            {
                                Hart_WriteFunction_CMD153(7, textBox_real8, textBox_measure8);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 9)
                            {
                                Hart_WriteFunction_CMD153(8, textBox_real9, textBox_measure9);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 10)
                            {
                                Hart_WriteFunction_CMD153(9, textBox_real10, textBox_measure10);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }

                            // Rows 11 to 20 follow the same pattern; index 10 is the eleventh
                            // point.
                            if (needCalibrationNumbers >= 11)
                            {
                                Hart_WriteFunction_CMD153(10, textBox_real11, textBox_measure11);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 12)
                            {
                                Hart_WriteFunction_CMD153(11, textBox_real12, textBox_measure12);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 13)
                            {
                                Hart_WriteFunction_CMD153(12, textBox_real13, textBox_measure13);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 14)
                            {
                                Hart_WriteFunction_CMD153(13, textBox_real14, textBox_measure14);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 15)
                            {
                                Hart_WriteFunction_CMD153(14, textBox_real15, textBox_measure15);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 16)
                            {
                                Hart_WriteFunction_CMD153(15, textBox_real16, textBox_measure16);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 17)
                            {
                                Hart_WriteFunction_CMD153(16, textBox_real17, textBox_measure17);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 18)
                            {
                                Hart_WriteFunction_CMD153(17, textBox_real18, textBox_measure18);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 19)
                            {
                                Hart_WriteFunction_CMD153(18, textBox_real19, textBox_measure19);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }
                            if (needCalibrationNumbers >= 20)
                            {
                                // Row 20 is the last box on the page, so index 19 is the highest
                                // point ever written, matching the cap of 20 applied to the device
                                // count above.
                                Hart_WriteFunction_CMD153(19, textBox_real20, textBox_measure20);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            }

                            // A DELAY_500 pause separates the last row from the count write that
                            // follows.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                        }
                        else
                        {
                            //modbus
                            //首先读取线性的数目
                            byte[] temp = serialconnect.readByteArrayGenerate(3599, 1);
                            // Logs the request for one register at address 3599, the same address
                            // the final count is written to at the end of the upload.
                            System.Console.WriteLine("\r\n读取校准个数，(3599, 1):" + BT.ByteArrayToHexString(temp));
                            // The reply is only checked after a fixed DELAY_500 wait;
                            // rs485_com_rcv_sign decides whether it counts.
                            serialconnect.ReadBufferSendFunction(temp);
                            serialconnect.delay_ms(DELAY_500);
                            // Takes the count from offset 3 of the reply buffer as a two-byte
                            // integer, only when this reply arrived (rs485_com_rcv_sign), and at
                            // most the 20 rows of the page. Without a reply the count stays 0, as
                            // on the HART path.
                            if (rs485_com_rcv_sign == 1)
                            {
                                hart.data_pulse.line_set.calibration_number = Math.Min(BT.byte2ToInt(serialconnect.currentReciveBuffer, 3), 20);
                            }
                            // Logs the cached count, which is 0 when no reply arrived.
                            serialconnect.LogRecordFunction("hart.data_pulse.line_set.calibration_number=" + hart.data_pulse.line_set.calibration_number);


                            // Same rule as on the HART path: the device count can only raise what
                            // the user typed, never lower it. The Min applied when reading keeps
                            // it at 20 or less.
                            if (hart.data_pulse.line_set.calibration_number > needCalibrationNumbers)
                            {
                                needCalibrationNumbers = hart.data_pulse.line_set.calibration_number;
                            }

                            // Row addresses start at 3600, right after the count register, and
                            // step by 4 per row: row n uses 3600 + 4 × (n − 1), so row 5 uses 3616
                            // and row 20 uses 3676.
                            if (needCalibrationNumbers >= 1)
                            {
                                // On this path the progress bar is set directly from the
                                // zero-based row index against a total of 22, not from
                                // SEND_CMD_index.
                                progressBarDisplay(22, 0, DisplayStatus.Display);
                                // Exchanges this row with the device starting at the given
                                // address, passing the row's real and measured boxes.
                                serialconnect.bufferSendAndReadAnalysisFunction(3600, textBox_real1, textBox_measure1);
                            }
                            if (needCalibrationNumbers >= 2)
                            {
                                progressBarDisplay(22, 1, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3604, textBox_real2, textBox_measure2);
                            }
                            if (needCalibrationNumbers >= 3)
                            {
                                progressBarDisplay(22, 2, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3608, textBox_real3, textBox_measure3);
                            }
                            if (needCalibrationNumbers >= 4)
                            {
                                progressBarDisplay(22, 3, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3612, textBox_real4, textBox_measure4);
                            }
                            if (needCalibrationNumbers >= 5)
                            {
                                progressBarDisplay(22, 4, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3616, textBox_real5, textBox_measure5);
                            }
                            if (needCalibrationNumbers >= 6)
                            {
                                progressBarDisplay(22, 5, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3620, textBox_real6, textBox_measure6);
                            }
                            if (needCalibrationNumbers >= 7)
                            {
                                progressBarDisplay(22, 6, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3624, textBox_real7, textBox_measure7);
                            }
                            if (needCalibrationNumbers >= 8)
                            {
                                progressBarDisplay(22, 7, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3628, textBox_real8, textBox_measure8);
                            }
                            if (needCalibrationNumbers >= 9)
                            {
                                progressBarDisplay(22, 8, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3632, textBox_real9, textBox_measure9);
                            }
                            if (needCalibrationNumbers >= 10)
                            {
                                progressBarDisplay(22, 9, DisplayStatus.Display);
                                // Row 10 sits at 3600 + 4 × 9 = 3636.
                                serialconnect.bufferSendAndReadAnalysisFunction(3636, textBox_real10, textBox_measure10);
                            }

                            if (needCalibrationNumbers >= 11)
                            {
                                progressBarDisplay(22, 10, DisplayStatus.Display);
                                // Row 11 sits at 3640, the first address past the first ten rows.
                                serialconnect.bufferSendAndReadAnalysisFunction(3640, textBox_real11, textBox_measure11);
                            }
                            if (needCalibrationNumbers >= 12)
                            {
                                progressBarDisplay(22, 11, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3644, textBox_real12, textBox_measure12);
                            }
                            if (needCalibrationNumbers >= 13)
                            {
                                progressBarDisplay(22, 12, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3648, textBox_real13, textBox_measure13);
                            }
                            if (needCalibrationNumbers >= 14)
                            {
                                progressBarDisplay(22, 13, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3652, textBox_real14, textBox_measure14);
                            }
                            if (needCalibrationNumbers >= 15)
                            {
                                progressBarDisplay(22, 14, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3656, textBox_real15, textBox_measure15);
                            }
                            if (needCalibrationNumbers >= 16)
                            {
                                progressBarDisplay(22, 15, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3660, textBox_real16, textBox_measure16);
                            }
                            if (needCalibrationNumbers >= 17)
                            {
                                progressBarDisplay(22, 16, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3664, textBox_real17, textBox_measure17);
                            }
                            if (needCalibrationNumbers >= 18)
                            {
                                progressBarDisplay(22, 17, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3668, textBox_real18, textBox_measure18);
                            }
                            if (needCalibrationNumbers >= 19)
                            {
                                progressBarDisplay(22, 18, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(3672, textBox_real19, textBox_measure19);
                            }
                            if (needCalibrationNumbers >= 20)
                            {
                                progressBarDisplay(22, 19, DisplayStatus.Display);
                                // Row 20 is the last, at 3600 + 4 × 19 = 3676.
                                serialconnect.bufferSendAndReadAnalysisFunction(3676, textBox_real20, textBox_measure20);
                            }
                        }
                        // After the rows, the final count is written back so the device's stored
                        // number covers the block just sent.
                        if (com_port_flag == 1)
                        {
                            // The command 151 payload is four bytes. Both flags are copied from
                            // the cached hart data, so of the values shown here only the count can
                            // differ from what is already cached.
                            byte[] temp = new byte[4];
                            temp[0] = hart.data_pulse.line_set.distance_adj_en;//是否使用距离线性
                            // Every value this file gives needCalibrationNumbers is at most 20, so
                            // this cast to byte does not truncate.
                            temp[1] = (byte)needCalibrationNumbers;           //距离线性的个数
                            temp[2] = hart.data_pulse.line_set.ratio_adj_en;  //是否使用比率的线性进行校准的
                            temp[3] = 0;//预留
                            Hart_WriteFunction_CMD151(temp);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // Gives the count write DELAY_500 before the progress bar is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                        }
                        else
                        {
                            // modbus
                            byte[] temp = serialconnect.ModifyByteArrayGenerate(3599, (byte)needCalibrationNumbers);
                            System.Console.WriteLine("\r\n设定校准个数,(3599,1)\r\n" + BT.ByteArrayToHexString(temp));
                            serialconnect.ModifyBufferSendFunction(temp);
                            serialconnect.delay_ms(DELAY_500);
                            // Hides the bar at 22 of 22 once the count write has had DELAY_500.
                            progressBarDisplay(22, 22, DisplayStatus.NotDisplay);
                        }


                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        //使能了背景读取后，应该页设置一个标志位，表示此时可以后台读取数据
                        MultiReadFlag = false;
                        needCalibrationNumbers = 0;//设置为0，此刻可以允许后台重新读取线性数据

                        // timer1 restarts only after both resets above, so polling resumes with
                        // MultiReadFlag false and the count at 0.
                        timer1.Start();
                        button_groupbox4_upload.Enabled = true;
                        button_groupbox4_download.Enabled = true;
                        button_groupbox4_clearall.Enabled = true;
                    }
                    // These run even when the port is closed, so the page buttons never stay
                    // locked after an attempt without a connection.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(4);
                }));
            });
        }

        /// <summary>
        /// All work, including the confirmation dialog, happens in groupbox4_clearFunction.
        /// </summary>
        private void button_groupbox4_clearall_Click(object sender, EventArgs e)
        {

            groupbox4_clearFunction();
        }


        /// <summary>
        /// Clears the device's table by writing a point count of zero after a yes/no confirmation,
        /// then zeroes all 40 boxes; the stored rows themselves are not rewritten. Like the upload,
        /// it runs on the UI thread through Invoke.
        /// </summary>
        private void groupbox4_clearFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    //多次bufferSend过程不能切换界面，并且关键是timer1和timer1与buffersend会冲突，所以这一过程中必须关闭timer1和timer1的定时发送过程，并且恢复后要重新开启。
                    //多次buffersend的过程统一函数进行处理
                    buttonPageChooseEnableFunction(false);


                    if (serialConnect.COM.IsOpen == true)
                    {
                        //防止频繁点击啊。
                        button_groupbox4_upload.Enabled = false;
                        button_groupbox4_download.Enabled = false;
                        button_groupbox4_clearall.Enabled = false;

                        timer1.Stop();
                        // Unlike the upload, timer2 is stopped here as well; both timers restart
                        // at the end whether or not the user confirmed.
                        timer2.Stop();

                        serialconnect.delay_ms(DELAY_500);

                        // Set before the dialog, so the flag is already raised while the user
                        // decides.
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("clear Linearization data!");


                        // The progress bar is shown at 0 of 22 before the confirmation dialog
                        // appears.
                        progressBarDisplay(22, 0, DisplayStatus.Display);




                        DialogResult result;


                        // Picks the dialog text from the saved language setting; any value other
                        // than the two checked falls back to the Chinese text.
                        if (Properties.Settings.Default.Language == "中文")//Chinese
                        {
                            result = MessageBox.Show("是否要清除所有筛选数据？", "警告", MessageBoxButtons.YesNo);
                        }
                        else if (Properties.Settings.Default.Language == "英语")
                        {
                            result = MessageBox.Show("Do you want to clear all the clibration data?", "Warning", MessageBoxButtons.YesNo);
                        }
                        else
                        {
                            result = MessageBox.Show("是否要清除所有筛选数据？", "警告", MessageBoxButtons.YesNo);

                        }



                        // Answering No skips every device write and leaves the boxes as they are,
                        // but the log, progress bar, flags, timers and buttons are still restored
                        // below.
                        if (result == DialogResult.Yes)
                        {
                            if (com_port_flag == 1)
                            {
                                // Same four-byte payload as the upload's command 151, with the
                                // count forced to 0 and both flags kept from the cached hart data.
                                byte[] temp = new byte[4];
                                temp[0] = hart.data_pulse.line_set.distance_adj_en;//是否使用距离线性
                                temp[1] = 0;           //距离线性的个数
                                temp[2] = hart.data_pulse.line_set.ratio_adj_en;  //是否使用比率的线性进行校准的
                                temp[3] = 0;//预留
                                // Unlike the upload, which calls Hart_WriteFunction_CMD151, this
                                // builds the command 151 frame here and sends it through
                                // ModifyBufferSendFunction.
                                byte[] Buffer = serialconnect.Hart_ByteFrameArrayGenerate(151, temp, temp.Length);
                                System.Console.WriteLine("\r\n151号指令，写线性点是否使用以及线性点个数指令:\r\n" + BT.ByteArrayToHexString(Buffer));
                                serialconnect.ModifyBufferSendFunction(Buffer);
                                // Polls every 100 ms and stops as soon as hart.com.rcv_sign
                                // becomes 1, so the wait lasts at most RCV_DELAY_CNT × 100 ms.
                                // Example: a reply arriving during the third poll ends the loop
                                // after about 300 ms. If no reply comes, the loop simply runs out
                                // and the clear carries on.
                                for (int i = 0; i < RCV_DELAY_CNT; i++)
                                {
                                    serialconnect.delay_ms(100);
                                    if (hart.com.rcv_sign == 1) break;
                                }
                            }
                            else
                            {
                                //modbus
                                byte[] temp = serialconnect.ModifyByteArrayGenerate(3599, (byte)0);
                                System.Console.WriteLine("\r\n设定校准个数,(3599,1)\r\n" + BT.ByteArrayToHexString(temp));
                                serialconnect.ModifyBufferSendFunction(temp);
                                // No reply flag is checked on this path; the fixed DELAY_500 is
                                // the only wait.
                                serialconnect.delay_ms(DELAY_500);
                            }



                            // The boxes are zeroed whenever the user confirmed, whether or not a
                            // reply came, each formatted with floatDisplayLength. Zeroing the
                            // boxes does not touch needCalibrationNumbers; that is reset further
                            // down.
                            textBox_real1.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure1.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real2.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure2.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real3.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure3.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real4.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure4.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real5.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure5.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real6.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure6.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real7.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure7.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real8.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure8.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real9.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure9.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real10.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure10.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real11.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure11.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real12.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure12.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real13.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure13.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real14.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure14.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real15.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure15.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real16.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure16.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real17.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure17.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real18.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure18.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_real19.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure19.Text = 0.0F.ToString(floatDisplayLength);
                            // Row 20 is cleared like every other row.
                            textBox_real20.Text = 0.0F.ToString(floatDisplayLength);
                            textBox_measure20.Text = 0.0F.ToString(floatDisplayLength);

                        }

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        // Fills the bar to 22 of 22, holds it for DELAY_500, then hides it; this
                        // also happens after a No.
                        progressBarDisplay(22, 22, DisplayStatus.Display);
                        serialconnect.delay_ms(DELAY_500);
                        progressBarDisplay(22, 22, DisplayStatus.NotDisplay);

                        //使能了背景读取后，应该页设置一个标志位，表示此时可以后台读取数据
                        MultiReadFlag = false;
                        needCalibrationNumbers = 0;//设置为0，此刻可以允许后台重新读取线性数据

                        // Both timers restart only after MultiReadFlag is false and the count is
                        // 0.
                        timer1.Start();
                        timer2.Start();

                        // Re-enables the three buttons that were disabled against repeated clicks.
                        button_groupbox4_upload.Enabled = true;
                        button_groupbox4_download.Enabled = true;
                        button_groupbox4_clearall.Enabled = true;
                    }

                    // Runs even when the port is closed, like the end of the upload.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(4);

                }));
            });
        }




        /// <summary>
        /// Every KeyUp handler does two things: it checks the box's text through
        /// FloatInput_TextCheck_Function, then raises needCalibrationNumbers to its row number if
        /// it is lower. The count only rises: typing in row 7 after row 3 gives 7, and typing in
        /// row 2 afterwards leaves 7. Any key released in the box raises it, whether or not the
        /// text changed.
        /// </summary>
        private void textBox_real1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real1);
            // The <= test reassigns an equal value with no effect; only a lower count is actually
            // raised.
            if (needCalibrationNumbers <= 1) needCalibrationNumbers = 1;
        }

        /// <summary>
        /// The measured box raises the count exactly as the real box does, so editing either value
        /// marks the row for sending.
        /// </summary>
        private void textBox_measure1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure1);
            if (needCalibrationNumbers <= 1) needCalibrationNumbers = 1;
        }

        /// <summary>
        /// Editing row 2 makes rows 1 and 2 part of the next upload, even if row 1 was never
        /// touched.
        /// </summary>
        private void textBox_real2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real2);
            if (needCalibrationNumbers <= 2) needCalibrationNumbers = 2;
        }

        private void textBox_measure2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure2);

            if (needCalibrationNumbers <= 2) needCalibrationNumbers = 2;
        }

        private void textBox_real3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real3);
            if (needCalibrationNumbers <= 3) needCalibrationNumbers = 3;
        }

        private void textBox_measure3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure3);
            if (needCalibrationNumbers <= 3) needCalibrationNumbers = 3;

        }

        private void textBox_real4_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real4);
            if (needCalibrationNumbers <= 4) needCalibrationNumbers = 4;
        }

        private void textBox_measure4_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure4);
            if (needCalibrationNumbers <= 4) needCalibrationNumbers = 4;

        }

        /// <summary>
        /// Row 5 raises the count to 5; on Modbus that row is written at 3616.
        /// </summary>
        private void textBox_real5_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real5);
            if (needCalibrationNumbers <= 5) needCalibrationNumbers = 5;
        }

        private void textBox_measure5_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure5);
            if (needCalibrationNumbers <= 5) needCalibrationNumbers = 5;

        }

        private void textBox_real6_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real6);
            if (needCalibrationNumbers <= 6) needCalibrationNumbers = 6;
        }

        private void textBox_measure6_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure6);
            if (needCalibrationNumbers <= 6) needCalibrationNumbers = 6;

        }

        private void textBox_real7_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real7);
            if (needCalibrationNumbers <= 7) needCalibrationNumbers = 7;
        }

        private void textBox_measure7_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure7);
            if (needCalibrationNumbers <= 7) needCalibrationNumbers = 7;

        }

        private void textBox_real8_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real8);
            if (needCalibrationNumbers <= 8) needCalibrationNumbers = 8;
        }

        private void textBox_measure8_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure8);
            if (needCalibrationNumbers <= 8) needCalibrationNumbers = 8;

        }

        private void textBox_real9_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real9);
            if (needCalibrationNumbers <= 9) needCalibrationNumbers = 9;
        }

        private void textBox_measure9_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure9);
            if (needCalibrationNumbers <= 9) needCalibrationNumbers = 9;

        }

        /// <summary>
        /// Row 10 raises the count to 10, so the upload writes rows 1 to 10: indexes 0 to 9 on
        /// HART, addresses 3600 to 3636 on Modbus.
        /// </summary>
        private void textBox_real10_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real10);
            if (needCalibrationNumbers <= 10) needCalibrationNumbers = 10;
        }

        private void textBox_measure10_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure10);
            if (needCalibrationNumbers <= 10) needCalibrationNumbers = 10;
        }

        /// <summary>
        /// Row 11 raises the count to 11; its Modbus address is 3640.
        /// </summary>
        private void textBox_real11_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real11);
            if (needCalibrationNumbers <= 11) needCalibrationNumbers = 11;
        }

        private void textBox_measure11_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure11);
            if (needCalibrationNumbers <= 11) needCalibrationNumbers = 11;
        }

        private void textBox_real12_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real12);
            if (needCalibrationNumbers <= 12) needCalibrationNumbers = 12;
        }

        private void textBox_measure12_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure12);
            if (needCalibrationNumbers <= 12) needCalibrationNumbers = 12;

        }

        private void textBox_real13_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real13);
            if (needCalibrationNumbers <= 13) needCalibrationNumbers = 13;
        }

        private void textBox_measure13_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure13);
            if (needCalibrationNumbers <= 13) needCalibrationNumbers = 13;

        }

        private void textBox_real14_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real14);
            if (needCalibrationNumbers <= 14) needCalibrationNumbers = 14;
        }

        private void textBox_measure14_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure14);
            if (needCalibrationNumbers <= 14) needCalibrationNumbers = 14;

        }

        private void textBox_real15_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real15);
            if (needCalibrationNumbers <= 15) needCalibrationNumbers = 15;
        }

        private void textBox_measure15_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure15);
            if (needCalibrationNumbers <= 15) needCalibrationNumbers = 15;
        }

        /// <summary>
        /// Row 16 raises the count to 16; on HART it is written as index 15.
        /// </summary>
        private void textBox_real16_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real16);
            if (needCalibrationNumbers <= 16) needCalibrationNumbers = 16;
        }

        private void textBox_measure16_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure16);
            if (needCalibrationNumbers <= 16) needCalibrationNumbers = 16;

        }

        private void textBox_real17_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real17);
            if (needCalibrationNumbers <= 17) needCalibrationNumbers = 17;
        }

        private void textBox_measure17_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure17);
            if (needCalibrationNumbers <= 17) needCalibrationNumbers = 17;

        }

        private void textBox_real18_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real18);
            if (needCalibrationNumbers <= 18) needCalibrationNumbers = 18;
        }

        private void textBox_measure18_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure18);
            if (needCalibrationNumbers <= 18) needCalibrationNumbers = 18;
        }

        /// <summary>
        /// Row 19 raises the count to 19; on Modbus its address is 3672 and on HART its index is
        /// 18.
        /// </summary>
        private void textBox_real19_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real19);
            if (needCalibrationNumbers <= 19) needCalibrationNumbers = 19;
        }

        private void textBox_measure19_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure19);
            if (needCalibrationNumbers <= 19) needCalibrationNumbers = 19;
        }


    }
}
