/*
 * Writes the instrument information fields to the device and reads its extended integer and float
 * values back into forty integer and twenty float text boxes. Every action runs its body on the
 * form's thread through Invoke inside Task.Run and follows one frame: page-choice buttons and the
 * page's own buttons are disabled, timer1 is stopped and MultiReadFlag is raised, and on the
 * open-port path all of that is undone in reverse once the exchange ends. com_port_flag picks the
 * route: when it is 1, values move one at a time through the Hart_ command methods; otherwise one
 * block request per group is sent and the reply left in serialconnect.currentReciveBuffer is
 * parsed at fixed byte offsets. progressBarDisplay gets a step total and index and is closed with
 * DisplayStatus.NotDisplay. KeyUp handlers hold the information boxes to the same lengths the
 * write uses.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorvoLor

{
    public partial class Form1 : Form
    {
 
        /// <summary>
        /// Sends the tag, date of manufacture, serial number and model boxes to the device. With
        /// com_port_flag == 1 it uses two HART write commands; otherwise it makes one buffer write
        /// per field, with the fields chosen by the user check. Nothing happens on the device when
        /// the port is closed, but the page buttons are still re-enabled and the page colour is
        /// still set.
        /// </summary>
        private void button_groupbox8_downLoad_ModifyFunction()
        {
            // Task.Run returns at once and the task is not awaited. The lambda goes straight back
            // to the form's thread through Invoke, so the controls, the delays and the serial
            // calls below all run on the UI thread, one after another.
            Task task = Task.Run(() =>
            {
                this.Invoke((EventHandler)delegate
                {
                    // Page switching stays blocked for the whole exchange and is re-enabled at the
                    // end of the delegate, outside the port check, so a closed port still leaves
                    // the page buttons usable.
                    buttonPageChooseEnableFunction(false);

                    // When the port is closed, the timer, the flag, the log and the progress bar
                    // are left alone; only the page-choice buttons and colour at the end run.
                    if (serialConnect.COM.IsOpen)
                    {
                        // This button is re-enabled only after the last write and log line, so it
                        // cannot start a second run until this one is done.
                        button_groupbox8_upload.Enabled = false;
                        // timer1 is stopped before the 500 ms pause and the first command, and it
                        // is started again only on this open-port path, after MultiReadFlag is
                        // cleared.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        // Stays true for the whole run of write commands and is cleared just
                        // before timer1 restarts.
                        MultiReadFlag = true;
                        // The separator lines bracket the log entries of one exchange; the
                        // matching closing separator is written after either route finishes.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set information data!");
                        if (com_port_flag == 1)
                        {
                            // SEND_CMD_CNT matches the two write commands below. The code here
                            // only resets SEND_CMD_index to 0, so the bar moves after each command
                            // only if the write calls change SEND_CMD_index.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // CMD18 is sent before CMD243, and the bar is redrawn after each one
                            // with the current SEND_CMD_CNT and SEND_CMD_index.
                            Hart_WriteFunction_CMD18();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            Hart_WriteFunction_CMD243();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // A last 500 ms pause comes before the bar is hidden, so the final
                            // step stays visible for a moment.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                        }
                        else
                        {
                            // On the block path, the tag is always written. The date, serial
                            // number and model are skipped when the active user is USER.
                            // In that case the bar jumps from step 2 straight to its closing call.
                            progressBarDisplay(5, 1, DisplayStatus.Display);
                            // The length 8 here is the same limit textBox_instrumenttag_KeyUp
                            // applies. If one of them changes, the other has to change with it, or
                            // the box can hold text longer than what is sent.
                            serialconnect.bufferSendAndReadAnalysisFunction(0x3000, textBox_instrumenttag, 8);
                            progressBarDisplay(5, 2, DisplayStatus.Display);
                            if (runningParameter.currentActiveUser != RunningParameter.User.USER)
                            {
                                progressBarDisplay(5, 3, DisplayStatus.Display);
                                // Sent with length 8, the same limit the date box's KeyUp check
                                // uses.
                                serialconnect.bufferSendAndReadAnalysisFunction(0x19, textBox_dateofmanufacture, 8);

                                progressBarDisplay(5, 4, DisplayStatus.Display);
                                // Sent with length 10, matching the serial number box's KeyUp
                                // check.
                                serialconnect.bufferSendAndReadAnalysisFunction(0x1D, textBox_serialnumber, 10);

                                progressBarDisplay(5, 5, DisplayStatus.Display);
                                // Sent with length 15, matching the model box's KeyUp check; the
                                // bar shows step 5 of 5 before this last write.
                                serialconnect.bufferSendAndReadAnalysisFunction(0x22, textBox_instumentmodel, 15);
                            }
                            // Both branches of the user check reach this closing call with step 5
                            // of 5, so the bar is hidden at full count even when only the tag was
                            // written.
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        }

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared before timer1 restarts, so the timer's next tick
                        // sees it false.
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox8_upload.Enabled = true;

                    }
                    // Reached whether the port was open or not, so page switching always comes
                    // back.
                    buttonPageChooseEnableFunction(true);
                    // The argument matches this page's group box number (8), just as the read
                    // methods below pass 9.
                    buttonColorChangeFunction(8);

                });

            }
            );

        }

        /// <summary>
        /// Each KeyUp handler passes its box and a length to ASCIIInput_TextCheck_Function after
        /// every key release. The lengths 8, 10, 15 and 8 equal those the write uses for the same
        /// box.
        /// </summary>
        private void textBox_dateofmanufacture_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ASCIIInput_TextCheck_Function(textBox_dateofmanufacture, 8);
        }

        private void textBox_serialnumber_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ASCIIInput_TextCheck_Function(textBox_serialnumber, 10);

        }

        private void textBox_instumentmodel_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ASCIIInput_TextCheck_Function(textBox_instumentmodel, 15);
        }

        private void textBox_instrumenttag_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ASCIIInput_TextCheck_Function(textBox_instrumenttag, 8);
        }

        /// <summary>
        /// A refresh always runs the full read of both groups, integers then floats, and never the
        /// integer-only read.
        /// </summary>
        private void groupbox9_pageDisplay_Refresh()
        {
            groupbox9_pageDisplay_readFunction();
        }
        /// <summary>
        /// Reads both groups of extended values. On HART it sends one CMD145 per integer index and
        /// one CMD147 per float index. Otherwise it sends two 40-register block reads, the integers
        /// first and then the floats, each followed by a fixed one-second wait and a length-guarded
        /// parse into the text boxes.
        /// </summary>
        private void groupbox9_pageDisplay_readFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke((EventHandler)delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen)  ///串口打开后才能读取
                    {
                        // Used only on the block route. It holds each request frame before it is
                        // sent, first the integer request and then the float one.
                        byte[] buffer = null;
                        // All four group-9 buttons are disabled, because this read fills both the
                        // integer and the float boxes. All four are re-enabled together after the
                        // closing log line.
                        button_groupbox9_1_upload.Enabled = false;
                        button_groupbox9_1_download.Enabled = false;
                        button_groupbox9_2_upload.Enabled = false;
                        button_groupbox9_2_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read extern variable data!");
                        if (com_port_flag == 1)
                        {
                            byte extIntCount, extFloatCount;
                            // SEND_CMD_CNT and SEND_CMD_index are reset here, but the bar on this
                            // route takes its total and index from the loop counts below instead.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            // radar_type_flag == 1 gives 16 integers and 8 floats; any other value
                            // gives 40 and 20, the full set of text boxes. The HART route reads
                            // only as many indices as these counts.
                            if (radar_type_flag == 1)
                            {
                                extIntCount = 16;
                                extFloatCount = 8;
                            }
                            else
                            {
                                extIntCount = 40;
                                extFloatCount = 20;
                            }

                            // The byte counts are added as int. For example 16 + 8 gives a bar of
                            // 24 steps, and 40 + 20 gives 60.
                            progressBarDisplay(extIntCount + extFloatCount, 0, DisplayStatus.Display);

                            for (byte i = 0; i < extIntCount; i++)
                            {
                                Hart_ReadFunction_CMD145(i);
                                // The index shown is i after command i finishes, so the bar trails
                                // by one step. With 16 integers the last pass shows 15 of 24, and
                                // the float loop goes on from 16.
                                progressBarDisplay(extIntCount + extFloatCount, i, DisplayStatus.Display);
                            }

                            for (byte i = 0; i < extFloatCount; i++)
                            {
                                Hart_ReadFunction_CMD147(i);
                                // Floats continue the same bar after the integers: with 16 + 8,
                                // float i is shown at 16 + i, so the last pass shows 23 of 24
                                // before the closing call at 24.
                                progressBarDisplay(extIntCount + extFloatCount, extIntCount + i, DisplayStatus.Display);
                            }

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(extIntCount + extFloatCount, extIntCount + extFloatCount, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The integer request is built from (4096, 40) and written to the
                            // console as hex before it is sent, so the exact frame can be checked
                            // against the device log.
                            buffer = serialconnect.readByteArrayGenerate(4096, 40);
                            Console.WriteLine("\r\n读取备份整型参数，(4096, 40):" + BT.ByteArrayToHexString(buffer));
                            // The code waits up to 10 times 100 ms, about one second, and then
                            // parses currentReciveBuffer only if a checked reply of all 40
                            // registers (3 + 80 + 2 bytes) came in; otherwise the boxes keep their
                            // values.
                            serialconnect.ReadBufferSendFunction(buffer);
                            // The wait is always the full 10 passes of 100 ms, even if the reply
                            // comes sooner; the reply is checked only after the loop ends.
                            for (int i = 0; i < 10; i++)
                            {
                                // The block route uses one 20-step bar for both reads: the integer
                                // wait fills steps 0 to 9 and the float wait fills steps 10 to 19.
                                progressBarDisplay(10 + 10, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }

                            if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 85)
                            {
                                // Integer box n is read at offset 3 + 2 × (n − 1), so box 1 starts
                                // at byte 3 and box 40 at byte 81, using bytes 81 and 82. Format
                                // D2 pads to at least two digits: 5 becomes "05", while 123 stays
                                // "123".
                                textBox_int_01.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3)).ToString("D2");
                                textBox_int_02.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 5)).ToString("D2");
                                textBox_int_03.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 7)).ToString("D2");
                                textBox_int_04.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 9)).ToString("D2");
                                textBox_int_05.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 11)).ToString("D2");
                                textBox_int_06.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 13)).ToString("D2");
                                textBox_int_07.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 15)).ToString("D2");
                                textBox_int_08.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 17)).ToString("D2");
                                textBox_int_09.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 19)).ToString("D2");
                                textBox_int_10.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 21)).ToString("D2");
                                textBox_int_11.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 23)).ToString("D2");
                                textBox_int_12.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 25)).ToString("D2");
                                textBox_int_13.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 27)).ToString("D2");
                                textBox_int_14.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 29)).ToString("D2");
                                textBox_int_15.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 31)).ToString("D2");
                                textBox_int_16.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 33)).ToString("D2");
                                textBox_int_17.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 35)).ToString("D2");
                                textBox_int_18.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 37)).ToString("D2");
                                textBox_int_19.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 39)).ToString("D2");
                                textBox_int_20.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 41)).ToString("D2");
                                textBox_int_21.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 43)).ToString("D2");
                                textBox_int_22.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 45)).ToString("D2");
                                textBox_int_23.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 47)).ToString("D2");
                                textBox_int_24.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 49)).ToString("D2");
                                textBox_int_25.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 51)).ToString("D2");
                                textBox_int_26.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 53)).ToString("D2");
                                textBox_int_27.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 55)).ToString("D2");
                                textBox_int_28.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 57)).ToString("D2");
                                textBox_int_29.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 59)).ToString("D2");
                                textBox_int_30.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 61)).ToString("D2");
                                textBox_int_31.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 63)).ToString("D2");
                                textBox_int_32.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 65)).ToString("D2");
                                textBox_int_33.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 67)).ToString("D2");
                                textBox_int_34.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 69)).ToString("D2");
                                textBox_int_35.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 71)).ToString("D2");
                                textBox_int_36.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 73)).ToString("D2");
                                textBox_int_37.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 75)).ToString("D2");
                                textBox_int_38.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 77)).ToString("D2");
                                textBox_int_39.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 79)).ToString("D2");
                                textBox_int_40.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 81)).ToString("D2");

                                // Each box gets the standard window background only after a fresh
                                // value has been written into it, so a missing or short reply
                                // leaves both the text and any other colour unchanged.
                                textBox_int_01.BackColor = SystemColors.Window;
                                textBox_int_02.BackColor = SystemColors.Window;
                                textBox_int_03.BackColor = SystemColors.Window;
                                textBox_int_04.BackColor = SystemColors.Window;
                                textBox_int_05.BackColor = SystemColors.Window;
                                textBox_int_06.BackColor = SystemColors.Window;
                                textBox_int_07.BackColor = SystemColors.Window;
                                textBox_int_08.BackColor = SystemColors.Window;
                                textBox_int_09.BackColor = SystemColors.Window;
                                textBox_int_10.BackColor = SystemColors.Window;
                                textBox_int_11.BackColor = SystemColors.Window;
                                textBox_int_12.BackColor = SystemColors.Window;
                                textBox_int_13.BackColor = SystemColors.Window;
                                textBox_int_14.BackColor = SystemColors.Window;
                                textBox_int_15.BackColor = SystemColors.Window;
                                textBox_int_16.BackColor = SystemColors.Window;
                                textBox_int_17.BackColor = SystemColors.Window;
                                textBox_int_18.BackColor = SystemColors.Window;
                                textBox_int_19.BackColor = SystemColors.Window;
                                textBox_int_20.BackColor = SystemColors.Window;
                                textBox_int_21.BackColor = SystemColors.Window;
                                textBox_int_22.BackColor = SystemColors.Window;
                                textBox_int_23.BackColor = SystemColors.Window;
                                textBox_int_24.BackColor = SystemColors.Window;
                                textBox_int_25.BackColor = SystemColors.Window;
                                textBox_int_26.BackColor = SystemColors.Window;
                                textBox_int_27.BackColor = SystemColors.Window;
                                textBox_int_28.BackColor = SystemColors.Window;
                                textBox_int_29.BackColor = SystemColors.Window;
                                textBox_int_30.BackColor = SystemColors.Window;
                                textBox_int_31.BackColor = SystemColors.Window;
                                textBox_int_32.BackColor = SystemColors.Window;
                                textBox_int_33.BackColor = SystemColors.Window;
                                textBox_int_34.BackColor = SystemColors.Window;
                                textBox_int_35.BackColor = SystemColors.Window;
                                textBox_int_36.BackColor = SystemColors.Window;
                                textBox_int_37.BackColor = SystemColors.Window;
                                textBox_int_38.BackColor = SystemColors.Window;
                                textBox_int_39.BackColor = SystemColors.Window;
                                textBox_int_40.BackColor = SystemColors.Window;
                            }

                            // The float request is sent only after the integer reply has been
                            // parsed or skipped, because both replies come back through the same
                            // currentReciveBuffer.
                            buffer = serialconnect.readByteArrayGenerate(8192, 40);
                            Console.WriteLine("\r\n读取备份浮点型参数，(8192, 40):" + BT.ByteArrayToHexString(buffer));
                            // Same wait and the same reply check as for the integers, so a float
                            // reply that is late or missing does not leave the integer reply to be
                            // shown as floats.
                            serialconnect.ReadBufferSendFunction(buffer);
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(10 + 10, 10 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }

                            if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 85)
                            {
                                // Float box n is read at offset 3 + 4 × (n − 1), so box 20 starts
                                // at byte 79 and uses bytes 79 to 82. The 20 four-byte floats fill
                                // the same 80 data bytes as the 40 integers. BitConverter.ToSingle
                                // takes those bytes in the machine's byte order, and
                                // floatDisplayLength is used as the format string.
                                textBox_float_01.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                textBox_float_02.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                textBox_float_03.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);
                                textBox_float_04.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                                textBox_float_05.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                                textBox_float_06.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                                textBox_float_07.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                                textBox_float_08.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                                textBox_float_09.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                                textBox_float_10.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                                textBox_float_11.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                                textBox_float_12.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                                textBox_float_13.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                                textBox_float_14.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
                                textBox_float_15.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
                                textBox_float_16.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
                                textBox_float_17.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 67).ToString(floatDisplayLength);
                                textBox_float_18.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 71).ToString(floatDisplayLength);
                                textBox_float_19.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 75).ToString(floatDisplayLength);
                                textBox_float_20.Text = BitConverter.ToSingle(serialconnect.currentReciveBuffer, 79).ToString(floatDisplayLength);

                                // As with the integers, the background is reset only for boxes
                                // that were just filled from a reply that passed the guard.
                                textBox_float_01.BackColor = SystemColors.Window;
                                textBox_float_02.BackColor = SystemColors.Window;
                                textBox_float_03.BackColor = SystemColors.Window;
                                textBox_float_04.BackColor = SystemColors.Window;
                                textBox_float_05.BackColor = SystemColors.Window;
                                textBox_float_06.BackColor = SystemColors.Window;
                                textBox_float_07.BackColor = SystemColors.Window;
                                textBox_float_08.BackColor = SystemColors.Window;
                                textBox_float_09.BackColor = SystemColors.Window;
                                textBox_float_10.BackColor = SystemColors.Window;
                                textBox_float_11.BackColor = SystemColors.Window;
                                textBox_float_12.BackColor = SystemColors.Window;
                                textBox_float_13.BackColor = SystemColors.Window;
                                textBox_float_14.BackColor = SystemColors.Window;
                                textBox_float_15.BackColor = SystemColors.Window;
                                textBox_float_16.BackColor = SystemColors.Window;
                                textBox_float_17.BackColor = SystemColors.Window;
                                textBox_float_18.BackColor = SystemColors.Window;
                                textBox_float_19.BackColor = SystemColors.Window;
                                textBox_float_20.BackColor = SystemColors.Window;
                            }

                            // Closes the 20-step bar at full count, whether or not either reply
                            // passed its guard.
                            progressBarDisplay(10 + 10, 10 + 10, DisplayStatus.NotDisplay);
                        }
                        // The closing separator and the state restore run after both routes, the
                        // reverse of the setup: the flag is cleared, timer1 is started, and then
                        // the buttons are enabled.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox9_1_upload.Enabled = true;
                        button_groupbox9_1_download.Enabled = true;
                        button_groupbox9_2_upload.Enabled = true;
                        button_groupbox9_2_download.Enabled = true;

                    }
                    // Outside the port check, so page switching and the page-9 colour come back
                    // even when the port was closed and nothing was read.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(9);

                });

            }
            );
        }

        /// <summary>
        /// This click runs only the integer read, so the float boxes keep whatever they last
        /// showed.
        /// </summary>
        private void button_groupbox9_1_upload_Click(object sender, EventArgs e)
        {
            groupbox9_Int_Display_Function();
        }

        /// <summary>
        /// The integer half of the page read. It uses the same counts and commands on HART, and the
        /// same request, wait, guard and offsets on the block route, but it touches only the
        /// integer boxes.
        /// </summary>
        private void groupbox9_Int_Display_Function()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke((EventHandler)delegate
                {
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        byte[] buffer = null;
                        // Only the two group 9_1 buttons are disabled; the group 9_2 buttons stay
                        // usable while this runs.
                        button_groupbox9_1_upload.Enabled = false;
                        button_groupbox9_1_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read extern variable int data!");
                        if (com_port_flag == 1)
                        {
                            byte extIntCount;
                            // SEND_CMD_CNT is set to 1, but the bar on this route is driven
                            // directly by extIntCount and the loop index.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            // The same rule as in the full read: 16 integer indices when
                            // radar_type_flag is 1, and all 40 otherwise.
                            if (radar_type_flag == 1)
                            {
                                extIntCount = 16;
                            }
                            else
                            {
                                extIntCount = 40;
                            }

                            progressBarDisplay(extIntCount, 0, DisplayStatus.Display);

                            for (byte i = 0; i < extIntCount; i++)
                            {
                                Hart_ReadFunction_CMD145(i);
                                // As in the full read, the index shown is i after command i, so
                                // with 40 integers the last pass shows 39 of 40 until the closing
                                // call.
                                progressBarDisplay(extIntCount, i, DisplayStatus.Display);
                            }
                            // The bar stays up for 500 ms after the last read and is then closed
                            // at full count.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(extIntCount, extIntCount, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // This builds the same (4096, 40) request as the integer part of the
                            // full page read, so both paths fill the boxes from the same
                            // registers.
                            buffer = serialconnect.readByteArrayGenerate(4096, 40);
                            Console.WriteLine("\r\n读取备份整型参数，(4096, 40):" + BT.ByteArrayToHexString(buffer));
                            serialconnect.ReadBufferSendFunction(buffer);
                            for (int i = 0; i < 10; i++)
                            {
                                // Here the bar has only 10 steps, one for each 100 ms wait,
                                // because there is no float read after it.
                                progressBarDisplay(10, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }

                            // Only a checked reply of all 40 registers (3 + 80 + 2 bytes) is shown; a late,
                            // missing or short one leaves the boxes as they were.
                            if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 85)
                            {
                                // The same offsets as the full read: box n at 3 + 2 × (n − 1),
                                // from 3 up to 81.
                                textBox_int_01.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3)).ToString("D2");
                                textBox_int_02.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 5)).ToString("D2");
                                textBox_int_03.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 7)).ToString("D2");
                                textBox_int_04.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 9)).ToString("D2");
                                textBox_int_05.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 11)).ToString("D2");
                                textBox_int_06.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 13)).ToString("D2");
                                textBox_int_07.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 15)).ToString("D2");
                                textBox_int_08.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 17)).ToString("D2");
                                textBox_int_09.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 19)).ToString("D2");
                                textBox_int_10.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 21)).ToString("D2");
                                textBox_int_11.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 23)).ToString("D2");
                                textBox_int_12.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 25)).ToString("D2");
                                textBox_int_13.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 27)).ToString("D2");
                                textBox_int_14.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 29)).ToString("D2");
                                textBox_int_15.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 31)).ToString("D2");
                                textBox_int_16.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 33)).ToString("D2");
                                textBox_int_17.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 35)).ToString("D2");
                                textBox_int_18.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 37)).ToString("D2");
                                textBox_int_19.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 39)).ToString("D2");
                                textBox_int_20.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 41)).ToString("D2");
                                textBox_int_21.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 43)).ToString("D2");
                                textBox_int_22.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 45)).ToString("D2");
                                textBox_int_23.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 47)).ToString("D2");
                                textBox_int_24.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 49)).ToString("D2");
                                textBox_int_25.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 51)).ToString("D2");
                                textBox_int_26.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 53)).ToString("D2");
                                textBox_int_27.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 55)).ToString("D2");
                                textBox_int_28.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 57)).ToString("D2");
                                textBox_int_29.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 59)).ToString("D2");
                                textBox_int_30.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 61)).ToString("D2");
                                textBox_int_31.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 63)).ToString("D2");
                                textBox_int_32.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 65)).ToString("D2");
                                textBox_int_33.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 67)).ToString("D2");
                                textBox_int_34.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 69)).ToString("D2");
                                textBox_int_35.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 71)).ToString("D2");
                                textBox_int_36.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 73)).ToString("D2");
                                textBox_int_37.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 75)).ToString("D2");
                                textBox_int_38.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 77)).ToString("D2");
                                textBox_int_39.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 79)).ToString("D2");
                                textBox_int_40.Text = (BT.byte2ToInt(serialconnect.currentReciveBuffer, 81)).ToString("D2");

                                textBox_int_01.BackColor = SystemColors.Window;
                                textBox_int_02.BackColor = SystemColors.Window;
                                textBox_int_03.BackColor = SystemColors.Window;
                                textBox_int_04.BackColor = SystemColors.Window;
                                textBox_int_05.BackColor = SystemColors.Window;
                                textBox_int_06.BackColor = SystemColors.Window;
                                textBox_int_07.BackColor = SystemColors.Window;
                                textBox_int_08.BackColor = SystemColors.Window;
                                textBox_int_09.BackColor = SystemColors.Window;
                                textBox_int_10.BackColor = SystemColors.Window;
                                textBox_int_11.BackColor = SystemColors.Window;
                                textBox_int_12.BackColor = SystemColors.Window;
                                textBox_int_13.BackColor = SystemColors.Window;
                                textBox_int_14.BackColor = SystemColors.Window;
                                textBox_int_15.BackColor = SystemColors.Window;
                                textBox_int_16.BackColor = SystemColors.Window;
                                textBox_int_17.BackColor = SystemColors.Window;
                                textBox_int_18.BackColor = SystemColors.Window;
                                textBox_int_19.BackColor = SystemColors.Window;
                                textBox_int_20.BackColor = SystemColors.Window;
                                textBox_int_21.BackColor = SystemColors.Window;
                                textBox_int_22.BackColor = SystemColors.Window;
                                textBox_int_23.BackColor = SystemColors.Window;
                                textBox_int_24.BackColor = SystemColors.Window;
                                textBox_int_25.BackColor = SystemColors.Window;
                                textBox_int_26.BackColor = SystemColors.Window;
                                textBox_int_27.BackColor = SystemColors.Window;
                                textBox_int_28.BackColor = SystemColors.Window;
                                textBox_int_29.BackColor = SystemColors.Window;
                                textBox_int_30.BackColor = SystemColors.Window;
                                textBox_int_31.BackColor = SystemColors.Window;
                                textBox_int_32.BackColor = SystemColors.Window;
                                textBox_int_33.BackColor = SystemColors.Window;
                                textBox_int_34.BackColor = SystemColors.Window;
                                textBox_int_35.BackColor = SystemColors.Window;
                                textBox_int_36.BackColor = SystemColors.Window;
                                textBox_int_37.BackColor = SystemColors.Window;
                                textBox_int_38.BackColor = SystemColors.Window;
                                textBox_int_39.BackColor = SystemColors.Window;
                                textBox_int_40.BackColor = SystemColors.Window;
                            }

                            // Closes the 10-step bar whether or not the reply passed the guard.
                            progressBarDisplay(10, 10, DisplayStatus.NotDisplay);

                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        // Only the two buttons disabled at the start are re-enabled, which leaves
                        // the group 9_2 buttons as they were.
                        button_groupbox9_1_upload.Enabled = true;
                        button_groupbox9_1_download.Enabled = true;

                    }
                    // Runs even when the port is closed, so the page buttons and the page-9 colour
                    // always come back.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(9);

                });

            }
            );
        }

        /// <summary>
        /// This button is disabled while groupbox9_Int_Display_Function or the full page read is
        /// running, so this click cannot run during either of them.
        /// </summary>
        private void button_groupbox9_1_download_Click(object sender, EventArgs e)
        {
            button_groupbox9_1_download_Function();
        }

    }
}
