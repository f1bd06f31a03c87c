/*
 * Two calibration buttons each take two pairs of real and measured distances and solve a new scale
 * and zero from them. The results go into that button's zero and scale boxes, and then
 * Hart_WriteFunction_CMD144 or Hart_WriteFunction_CMD165 is called. The calculation first undoes
 * the correction already shown in the boxes to get raw readings, then fits real = scale × raw −
 * zero through point 1, replacing out-of-range results with fixed values. Each write routine hands
 * its work from a task back to the UI thread. When the port is open it pauses timer1, raises
 * MultiReadFlag and disables its button, and it sends only when com_port_flag is 1. The remaining
 * handlers pass one text box or combo box to the serialconnect check routines on key release or
 * drop-down close, and two methods just call groupbox4_ReadFunction.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Data.SqlTypes;


namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /*******************************************************副标签3_5_6标定系统距离校准数据子函数***************************************************/
        /*子函数:按键_系统距离校准*/
        private void button_distance_correction_position_Click(object sender, EventArgs e)
        {
            // Empty or non-numeric text in a point box, or in the zero or scale box read below,
            // shows the format message and nothing happens.
            if (!serialconnect.FloatInput_ValueCheck_Function(textBox_real_data_1, textBox_real_data_2, textBox_measure_data_1, textBox_measure_data_2, textBox_zero_correction_value, textBox_scale_correction_value))
            {
                // Returning here skips both the calculation and the device write, so a failed
                // check causes no serial traffic and leaves the zero and scale text as it was.
                return;
            }
            // The four parses below run only after the check above has passed, so they read text
            // it accepted; float.Parse and Convert.ToSingle both follow the current culture's
            // decimal separator.
            float real_data_1 = float.Parse(textBox_real_data_1.Text);
            float real_data_2 = float.Parse(textBox_real_data_2.Text);
            float measure_data_1 = float.Parse(textBox_measure_data_1.Text);
            float measure_data_2 = float.Parse(textBox_measure_data_2.Text);
            // These starting values are replaced only inside the branch below; when the branch is
            // skipped they are never shown or sent.
            float zero = 0;
            float k = 1;


            // Calibration only goes ahead when both pairs run the same way: the measured values
            // must fall or rise from point 1 to point 2, and the real values must not run the
            // other way. A pair that runs opposite ways would give a negative scale, and two
            // equal measured values leave no span to divide by (zero over zero gives NaN), so the
            // handler does nothing and the boxes keep their values.
            if (((measure_data_1 > measure_data_2) && (real_data_1 >= real_data_2)) || ((measure_data_1 < measure_data_2) && (real_data_1 < real_data_2)))
            {
                // k1 and k2 turn each measured reading back into the raw reading by undoing the
                // correction now shown in the boxes. For example, with zero 0, scale 1 and
                // measure_data_1 10, k1 is 10.
                float k1 = (measure_data_1 + Convert.ToSingle(textBox_zero_correction_value.Text)) / Convert.ToSingle(textBox_scale_correction_value.Text);
                // Both raw readings use the zero and scale text as it stands before this click,
                // which after an earlier calibration is that run's rounded output, so repeated
                // runs build on the last displayed values rather than on the exact floats that
                // were sent.
                float k2 = (measure_data_2 + Convert.ToSingle(textBox_zero_correction_value.Text)) / Convert.ToSingle(textBox_scale_correction_value.Text);

                // The scale is the real span over the raw span. Worked: raw 10 and 5 with reals 12
                // and 6 gives (12 - 6) / (10 - 5) = 1.2. With a positive scale in the box, the
                // branch test makes both differences share a sign, so k is positive, or 0 when
                // both reals are equal.
                k = (real_data_1 - real_data_2) / (k1 - k2);
                // The bounds 0.5 and 10 themselves pass; anything else, including the 0 from equal
                // reals and any negative scale, is replaced by 1.
                if (k < 0.5 || 10.0 < k)
                {
                    // Worked: raw 10 and 5 with reals 12 and 11 gives k = 1 / 5 = 0.2, replaced
                    // here by 1. The zero below is then 1 * 10 - 12 = -2, so point 2 comes out as
                    // 1 * 5 + 2 = 7 instead of 11.
                    k = 1;
                }

                // The new zero makes real = k * raw - zero hold at point 1. With the numbers
                // above, zero = 1.2 * 10 - 12 = 0, and 1.2 * 10 - 0 = 12. With reals 11 and 6, k
                // = 1 and zero = -1, so 10 - (-1) = 11. The zero uses the stored k, so when k has
                // fallen back to 1 the pair still reproduces point 1.
                zero = k * k1 - real_data_1;
                // A zero outside -20 to 20 is replaced by 1, not by 0, and the scale is not
                // recomputed, so after this replacement point 1 is no longer reproduced either.
                // Worked: raw 10 and 5 with reals 30 and 5 gives k = 5 and zero = 50 - 30 = 20,
                // which passes; reals 29 and 4 give k = 5 and zero = 21, which becomes 1.
                if (zero < -20.0 || 20.0 < zero)
                {
                    zero = 1;
                }
                // The boxes show the clamped values formatted with floatDisplayLength, while the
                // full-precision floats go to the write call; the next click reads these rounded
                // strings back as the current correction.
                textBox_zero_correction_value.Text = zero.ToString(floatDisplayLength);           // 显示的位数
                textBox_scale_correction_value.Text = k.ToString(floatDisplayLength);           // 显示的位数


                /************************************** 执行写并读 ***************************************/
                button_tabControl3_6_1_calibrationFunction(k, zero);

            }

        }

        /************************************************************子函数1**********************************************************/
        private void button_tabControl3_6_1_calibrationFunction(float k, float zero)
        {

            // The task is started and not awaited, so the click handler returns at once. The
            // task's only work is to pass the whole body to the UI thread with Invoke, which
            // blocks the pool thread until the body finishes, so every control access below
            // happens on the UI thread.
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((object sender, EventArgs e) =>
                {
                    // Page buttons are disabled first and re-enabled at the end of the body
                    // whether or not the port is open, so each path that reaches the end leaves
                    // them enabled.
                    buttonPageChooseEnableFunction(false);

                    // With the port closed nothing is logged, stopped or sent; only the page
                    // buttons go off and back on.
                    if (serialConnect.COM.IsOpen == true)
                    {
                        // The calibration button is disabled for the duration, so it raises no
                        // further Click while this write runs. It is re-enabled only inside this
                        // open-port branch, the same branch that disabled it.
                        button_distance_correction_position.Enabled = false;

                        // timer1 is stopped before the delay and the write and is restarted only
                        // after the closing log line, so its periodic reads are paused for the
                        // whole exchange on this path.
                        timer1.Stop();      // 关闭循环读寄存器的定时器
                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag is form-wide state. It stays true from here until just
                        // before timer1 restarts, so any code that checks it in that window sees a
                        // write in progress.
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Calibrate system distance calibration data!");             // 串口日志信息打印



                        // A command is sent, the progress bar is shown and the point boxes are
                        // reset only when com_port_flag is 1. For any other value the body still
                        // logs both separator lines and pauses and resumes timer1.
                        if (com_port_flag == 1)
                        {
                            // The progress bar is set up for a single command at index 0 before
                            // the write runs.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);



                            /************************************** 发送命令向量1 *****************************************/
                            Hart_WriteFunction_CMD144();         /* 发送第144个数据 */
                            // This second progress call uses SEND_CMD_CNT and SEND_CMD_index as
                            // they stand after the write, and the bar is hidden after the
                            // delay_ms(200) call below.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // The four point boxes return to the default window background after
                            // the write, whatever colour they had before; the zero and scale boxes
                            // are left as they are.
                            textBox_real_data_1.BackColor = System.Drawing.SystemColors.Window;
                            textBox_measure_data_1.BackColor = System.Drawing.SystemColors.Window;
                            textBox_real_data_2.BackColor = System.Drawing.SystemColors.Window;
                            textBox_measure_data_2.BackColor = System.Drawing.SystemColors.Window;


                            // The pause comes after the boxes are reset and before the bar is
                            // hidden.
                            serialconnect.delay_ms(200);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);


                        }
                        else
                        {

                        }



                        // The closing separator is logged whatever com_port_flag held, so it
                        // always pairs with the opening one on the open-port path.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared before timer1 restarts, so the first tick after the
                        // write sees it false.
                        MultiReadFlag = false;

                        timer1.Start();     // 打开循环读寄存器的定时器
                        // Re-enabling here rather than at the end keeps the enable and disable of
                        // this button on the same open-port path.
                        button_distance_correction_position.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);

                })
                );
            });


        }



        /*子函数:按键_系统距离校准（界面）*/
        private void button_distance_correction_interface_Click(object sender, EventArgs e)
        {
            // This is the same calculation as the handler above, applied to the second set of
            // point and correction boxes, with the same check of those boxes.
            if (!serialconnect.FloatInput_ValueCheck_Function(textBox_real_data_1_interface, textBox_real_data_2_interface, textBox_measure_data_1_interface, textBox_measure_data_2_interface, textBox_zero_correction_value_interface, textBox_scale_correction_value_interface))
            {
                // A failed check stops the interface calibration before any parse; no interface
                // box is rewritten and nothing is sent.
                return;
            }
            // Only the _interface boxes are read and written here, so this calculation and the
            // first one share no inputs or outputs.
            float real_data_1_interface = float.Parse(textBox_real_data_1_interface.Text);
            float real_data_2_interface = float.Parse(textBox_real_data_2_interface.Text);
            float measure_data_1_interface = float.Parse(textBox_measure_data_1_interface.Text);
            float measure_data_2_interface = float.Parse(textBox_measure_data_2_interface.Text);
            float zero_interface = 0;
            float k_interface = 1;


            // Both pairs must run the same way (both falling or both rising), and the measured
            // values must differ, or nothing happens.
            if (((measure_data_1_interface > measure_data_2_interface) && (real_data_1_interface >= real_data_2_interface)) || ((measure_data_1_interface < measure_data_2_interface) && (real_data_1_interface < real_data_2_interface)))
            {
                // Raw readings come from undoing the interface zero and scale by the same rule as
                // the first handler. With zero 2, scale 1.5 and measured 13, the raw reading is
                // (13 + 2) / 1.5 = 10.
                float k1_interface = (measure_data_1_interface + Convert.ToSingle(textBox_zero_correction_value_interface.Text)) / Convert.ToSingle(textBox_scale_correction_value_interface.Text);
                float k2_interface = (measure_data_2_interface + Convert.ToSingle(textBox_zero_correction_value_interface.Text)) / Convert.ToSingle(textBox_scale_correction_value_interface.Text);

                // Worked: raw 10 and 4 with reals 20 and 8 gives (20 - 8) / (10 - 4) = 2, which
                // lies inside the 0.5 to 10 band and is kept.
                k_interface = (real_data_1_interface - real_data_2_interface) / (k1_interface - k2_interface);
                if (k_interface < 0.5 || 10.0 < k_interface)
                {
                    k_interface = 1;
                }

                // The zero is solved at point 1 from the stored scale. When it falls outside -20 to
                // 20, it is replaced by 1.
                zero_interface = k_interface * k1_interface - real_data_1_interface;
                // Continuing the example, zero = 2 * 10 - 20 = 0, which is kept; point 2 then
                // checks out as 2 * 4 - 0 = 8.
                if (zero_interface < -20.0 || 20.0 < zero_interface)
                {
                    zero_interface = 1;
                }
                // These two boxes are what the next interface calibration reads as its current
                // zero and scale, so they must keep parsing as floats; the write receives the
                // unrounded values.
                textBox_zero_correction_value_interface.Text = zero_interface.ToString(floatDisplayLength);           // 显示的位数
                textBox_scale_correction_value_interface.Text = k_interface.ToString(floatDisplayLength);           // 显示的位数


                /************************************** 执行写并读 ***************************************/
                button_tabControl3_6_2_calibrationFunction(k_interface, zero_interface);

            }
        }

        /***********************************************子函数2*************************************************/
        private void button_tabControl3_6_2_calibrationFunction(float k, float zero)
        {

            // Like the first write routine, the task only hands the body to the UI thread through
            // Invoke and is not awaited. It differs in the command it sends and in which button
            // and boxes it touches.
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((object sender, EventArgs e) =>
                {
                    // Page buttons are off for the whole body and back on at the end, whether or
                    // not the port is open.
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen == true)
                    {
                        /**********************************控件判定************************************/
                        button_distance_correction_interface.Enabled = false;

                        // This is the same timer1 the first routine pauses, so both calibrations
                        // suspend the same periodic reads.
                        timer1.Stop();      // 关闭循环读寄存器的定时器

                        /********************************
                         *			载入命令
                         ********************************/
                        serialconnect.delay_ms(DELAY_500);

                        // The same MultiReadFlag the first routine uses is raised here and lowered
                        // before timer1 restarts.
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Calibrate system distance calibration data!");             // 串口日志信息打印



                        // As in the first routine, the command, the progress bar and the box reset
                        // happen only when com_port_flag is 1.
                        if (com_port_flag == 1)
                        {
                            // This routine sends Hart_WriteFunction_CMD165 in place of
                            // Hart_WriteFunction_CMD144; the single-command progress set-up and
                            // the steps around the send match the first routine.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            /************************************** 发送命令向量1 *****************************************/
                            Hart_WriteFunction_CMD165();         /* 发送第165个数据 */
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // Only the interface point boxes are reset to the window background;
                            // the first set keeps its colours.
                            textBox_real_data_1_interface.BackColor = System.Drawing.SystemColors.Window;
                            textBox_measure_data_1_interface.BackColor = System.Drawing.SystemColors.Window;
                            textBox_real_data_2_interface.BackColor = System.Drawing.SystemColors.Window;
                            textBox_measure_data_2_interface.BackColor = System.Drawing.SystemColors.Window;

                            // As above, the delay_ms(200) pause separates the box reset from
                            // hiding the progress bar.
                            serialconnect.delay_ms(200);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {

                        }


                        // The closing separator is logged even when com_port_flag is not 1.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // Clearing the flag before restarting timer1 follows the same order as the
                        // first routine.
                        MultiReadFlag = false;
                        timer1.Start();     // 打开循环读寄存器的定时器
                        // The interface button is re-enabled only on the open-port path that
                        // disabled it.
                        button_distance_correction_interface.Enabled = true;

                    }

                    buttonPageChooseEnableFunction(true);

                })
                );
            });


        }




        /*****************************副标签3_5_16主机扩展配置副标签响应函数******************************/

        /*************3_5_16_1****************/
        /* ------------------------------------------- 对话框_逻辑选择(指南) ---------------------------------------------*/
        private void comboBox_logicselect_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            // The combo box check runs on key release and again when the drop-down closes, so both
            // typed text and a picked list item go through the same call.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_logicselect_value_guide);
        }

        /// <summary>
        /// Closing the drop-down is the path a mouse selection takes, and it raises no KeyUp in the
        /// box.
        /// </summary>
        private void comboBox_logicselect_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_logicselect_value_guide);
        }

        /* ------------------------------------------   对话框_优势值(指南) -------------------------------------------*/
        private void textBox_superiority_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            // Each float text box on this page passes only itself to FloatInput_TextCheck_Function
            // on key release; the handler neither reads nor stores the text.
            serialconnect.FloatInput_TextCheck_Function(textBox_superiority_value_guide);
        }

        /* ------------------------------------------- 对话框_确认时间(指南) ---------------------------------------------*/
        private void textBox_confirmtime_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_confirmtime_value_guide);
        }

        /* -------------------------------------------- 对话框_跟随(指南) ------------------------------------------------*/
        private void textBox_following_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_following_value_guide);
        }

        /* ------------------------------------------------ 对话框_上限 ------------------------------------------------*/
        private void textBox_amplitude_upper_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The upper and lower amplitude boxes are checked one at a time; nothing here compares
            // one with the other.
            serialconnect.FloatInput_TextCheck_Function(textBox_amplitude_upper_value);
        }

        /* ------------------------------------------------ 对话框_下限 ------------------------------------------------*/
        private void textBox_amplitude_lower_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_amplitude_lower_value);
        }

        /* --------------------------------------- 对话框_最大分辨率(指南) ---------------------------------------*/
        private void textBox_maxresolution_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_maxresolution_value_guide);
        }

        /* --------------------------------------- 对话框_最小分辨率(指南) ---------------------------------------*/
        private void textBox_minresolution_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_minresolution_value_guide);
        }

        /* ----------------------------------------- 对话框_最大宽度 -----------------------------------------*/
        private void textBox_max_with_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Maximum and minimum width are likewise checked each on its own.
            serialconnect.FloatInput_TextCheck_Function(textBox_max_with_value);
        }

        /* ----------------------------------------- 对话框_最小宽度 -----------------------------------------*/
        private void textBox_min_with_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_min_with_value);
        }

        /*************3_5_16_2****************/
        /* ------------------------------------------- 对话框_回波次数 ---------------------------------------------*/
        private void comboBox_echo_number_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The echo-number box uses the combo check from both events, like the other combo
            // boxes on this page.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echo_number_value);
        }

        private void comboBox_echo_number_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echo_number_value);
        }

        /* ------------------------------------------- 对话框_前后波选择 ---------------------------------------------*/
        private void comboBox_front_back_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_front_back_value);
        }

        private void comboBox_front_back_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_front_back_value);
        }

        /* -------------------------------------- 对话框_变量1 --------------------------------------*/
        private void textBox_variable_one_value_KeyUp(object sender, KeyEventArgs e)
        {
            // This box uses the integer check rather than the float check and passes 255 as the
            // check's second argument; the float checks take no such argument.
            serialconnect.IntInput_TextCheck_Function(textBox_variable_one_value, 255);
        }

        /* --------------------------------------- 对话框_分辨率选择 ---------------------------------------*/
        private void comboBox_resolution_selection_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_resolution_selection_value);
        }

        private void comboBox_resolution_selection_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_resolution_selection_value);
        }

        /* --------------------------------------- 对话框_最大分辨率(指南) ---------------------------------------*/
        private void textBox_front_max_resolution_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_front_max_resolution_value);
        }

        /* --------------------------------------- 对话框_最小分辨率(指南) ---------------------------------------*/
        private void textBox_front_min_resolution_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_front_min_resolution_value);
        }

        /*************3_5_16_3****************/
        private void textBox_start_position_value_trigger_KeyUp(object sender, KeyEventArgs e)
        {
            // The start, end and normal boxes of the trigger, object, first, second and third
            // groups are each checked alone, so no order between start and end is enforced here.
            serialconnect.FloatInput_TextCheck_Function(textBox_start_position_value_trigger);
        }

        private void textBox_end_position_value_trigger_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_position_value_trigger);
        }

        private void textBox_normal_position_value_trigger_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_normal_position_value_trigger);
        }

        private void textBox_start_position_value_object_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_start_position_value_object);
        }

        private void textBox_end_position_value_object_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_position_value_object);
        }

        private void textBox_normal_position_value_object_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_normal_position_value_object);
        }

        private void textBox_start_position_value_first_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_start_position_value_first);
        }

        private void textBox_end_position_value_first_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_position_value_first);
        }

        private void textBox_normal_position_value_first_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_normal_position_value_first);
        }

        private void textBox_start_position_value_second_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_start_position_value_second);
        }

        private void textBox_end_position_value_second_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_position_value_second);
        }

        private void textBox_normal_position_value_second_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_normal_position_value_second);
        }

        private void textBox_start_position_value_third_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_start_position_value_third);
        }

        private void textBox_end_position_value_third_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_position_value_third);
        }

        private void textBox_normal_position_value_third_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_normal_position_value_third);
        }

        /*************3_5_16_4****************/
        /* ------------------------------------------- 对话框_尾部控制 ---------------------------------------------*/
        private void comboBox_tail_control_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The tail-control, judgement-method and bottom-settings combo boxes follow the same
            // two-event pattern.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_tail_control_value);
        }

        private void comboBox_tail_control_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_tail_control_value);
        }

        /* ------------------------------------------- 对话框_判断方式 ---------------------------------------------*/
        private void comboBox_judgement_method_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_judgement_method_value);
        }

        private void comboBox_judgement_method_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_judgement_method_value);
        }


        /* ------------------------------------------- 对话框_底部设置 ---------------------------------------------*/
        private void comboBox_bottom_settings_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bottom_settings_value);
        }

        private void comboBox_bottom_settings_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bottom_settings_value);
        }

        /* --------------------------------------- 对话框_末部波形警告_左边界 ---------------------------------------*/
        private void textBox_end_wave_left_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The left and right boundary boxes are each checked on their own.
            serialconnect.FloatInput_TextCheck_Function(textBox_end_wave_left_value);
        }

        /* ---------------------------------------- 对话框_末部波形警告_右边界 ----------------------------------------*/
        private void textBox_end_wave_right_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_wave_right_value);
        }

        /* ------------------------------------------ 对话框_末端波位置 ----------------------------------------------*/
        private void textBox_end_wave_position_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_end_wave_position_value);
        }


        /* -------------------------------------- - 对话框_参数1 --------------------------------------*/
        private void textBox_parameter_1_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Parameter boxes 1 to 5 share one pattern: a key release runs the float check on that
            // box alone.
            serialconnect.FloatInput_TextCheck_Function(textBox_parameter_1_value);
        }

        /* -------------------------------------- 对话框_参数2 --------------------------------------*/
        private void textBox_parameter_2_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_parameter_2_value);
        }

        /* ---------------------------------------- 对话框_参数3 ---------------------------------------*/
        private void textBox_parameter_3_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_parameter_3_value);
        }

        /* ---------------------------------------- 对话框_参数4 ---------------------------------------*/
        private void textBox_parameter_4_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_parameter_4_value);
        }

        /* ------------------------------------ 对话框_参数5 -----------------------------------*/
        private void textBox_parameter_5_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_parameter_5_value);
        }

        private void textBox_zero_correction_value_KeyUp(object sender, KeyEventArgs e)
        {
            // These two boxes feed the calibration directly. Their text is parsed as the current
            // zero and scale, so a non-numeric value makes the calibration show the format message.
            serialconnect.FloatInput_TextCheck_Function(textBox_zero_correction_value);
        }

        private void textBox_scale_correction_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_scale_correction_value);
        }

        /// <summary>
        /// The factory bias box and the scale, phase and position compensation boxes are checked
        /// the same way; neither calibration handler here reads them.
        /// </summary>
        private void textBox_factory_bias_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_factory_bias_value);
        }

        private void textBox_scale_compensation_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_scale_compensation_value);
        }

        private void textBox_phase_compensation_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_phase_compensation_value);
        }

        private void textBox_position_compensation_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_position_compensation_value);
        }

        /// <summary>
        /// The interface zero and scale boxes feed the interface calibration as the plain ones feed
        /// the first: their text is added to and divided into the measured values, so text that
        /// fails here also stops that calibration at its own check.
        /// </summary>
        private void textBox_zero_correction_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_zero_correction_value_interface);
        }

        private void textBox_scale_correction_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_scale_correction_value_interface);
        }

        private void textBox_factory_bias_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_factory_bias_value_interface);
        }

        private void textBox_scale_compensation_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_scale_compensation_value_interface);
        }

        private void textBox_phase_compensation_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_phase_compensation_value_interface);
        }

        private void textBox_position_compensation_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_position_compensation_value_interface);
        }

        /// <summary>
        /// The compensation-method combo box is checked both on key release and when its drop-down
        /// closes.
        /// </summary>
        private void comboBox_compensation_method_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_compensation_method_value);
        }

        private void comboBox_compensation_method_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_compensation_method_value);
        }


        /* -----------------------------------2022-06-07-------3_5_11变量设置界面设置------------------------------------------------------*/
        /* ------------------------------------ 系统中下部参数设置界面 ----------------------------------*/

        /* ----------------------------------------- 对话框_手动标定标度 -----------------------------------------*/
        private void textBox_manual_scale_KeyUp(object sender, KeyEventArgs e)
        {
            // The manual and automatic scale and zero boxes, the automatic correction box and the
            // six variable boxes below are each float-checked on key release.
            serialconnect.FloatInput_TextCheck_Function(textBox_manual_scale);
        }

        /* ------------------------------------------ 对话框_手动标定零点 -----------------------------------------*/
        private void textBox_manual_zero_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_manual_zero);
        }

        /* ------------------------------------------ 对话框_自动标定标度 ------------------------------------------*/
        private void textBox_auto_scale_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_auto_scale);
        }

        /* ------------------------------------------ 对话框_自动标定零点 ------------------------------------------*/
        private void textBox_auto_zero_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_auto_zero);
        }

        /* ------------------------------------------ 对话框_自动校正 ------------------------------------------*/
        private void textBox_auto_correction_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_auto_correction);
        }

        /* --------------------------------------------- 对话框_变量1 ---------------------------------------------*/
        private void textBox_variable_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_1);
        }

        /* --------------------------------------------- 对话框_变量2 ---------------------------------------------*/
        private void textBox_variable_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_2);
        }

        /* --------------------------------------------- 对话框_变量3 ---------------------------------------------*/
        private void textBox_variable_3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_3);
        }

        /* --------------------------------------------- 对话框_变量4 ---------------------------------------------*/
        private void textBox_variable_4_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_4);
        }

        /* ---------------------------------------------- 对话框_变量5 ---------------------------------------------------*/
        private void textBox_variable_5_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_5);
        }

        /* ---------------------------------------------- 对话框_变量6 ----------------------------------------------*/
        private void textBox_variable_6_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_variable_6);
        }

        /* ------------------------------------ 系统顶部参数设置界面 -----------------------------------*/
        private void textBoxdistance_calibration_trigger_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The distance calibration, safe distance, redundancy and installed distance boxes use
            // the same float check, one box per handler.
            serialconnect.FloatInput_TextCheck_Function(textBoxdistance_calibration_trigger_value);
        }

        /* ------------------------------------------ 对话框_距离校正1 -------------------------------------------*/
        private void textBox_distance_calibration_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distance_calibration_1);
        }

        /* ------------------------------------------ 对话框_距离校正2 ------------------------------------------*/
        private void textBox_distance_calibration_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distance_calibration_2);
        }

        /* ------------------------------------------ 对话框_距离校正3 -------------------------------------------*/
        private void textBox_distance_calibration_3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distance_calibration_3);
        }

        /* ------------------------------------ 对话框_安全距离1 -----------------------------------*/
        private void textBox_safe_distance_1_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_safe_distance_1_value);
        }

        /* ------------------------------------ 对话框_安全距离2 -----------------------------------*/
        private void textBox_safe_distance_2_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_safe_distance_2_value);
        }

        /* ------------------------------------ 对话框_安全距离3 -----------------------------------*/
        private void textBox_safe_distance_3_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_safe_distance_3_value);
        }

        /* ------------------------------------ 对话框_安全冗余 -----------------------------------*/
        private void textBox_safety_redundancy_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_safety_redundancy_value);
        }

        /* ------------------------------------ 对话框_实际安装尺寸----------------------------------*/
        private void textBox_actual_distance_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_actual_distance_value);
        }

        /* ----------------------------------------  对话框_测量目标通数 ---------------------------------------*/
        private void comboBox_calculation_number_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The calculation-number combo box uses the same two-event check as the other combo
            // boxes.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_calculation_number_value);
        }

        private void comboBox_calculation_number_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_calculation_number_value);
        }

        /* ------------------------------------------ 对话框_判断计算1 ------------------------------------------*/
        private void textBox_determine_calculation_1_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The three determine-calculation boxes are float-checked one at a time.
            serialconnect.FloatInput_TextCheck_Function(textBox_determine_calculation_1_value);
        }

        /* ------------------------------------------ 对话框_判断计算2 ------------------------------------------*/
        private void textBox_determine_calculation_2_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_determine_calculation_2_value);
        }

        /* ------------------------------------------ 对话框_判断计算3 ------------------------------------------*/
        private void textBox_determine_calculation_3_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_determine_calculation_3_value);
        }

        /* ------------------------------------ 对话框_-  4mA对应1级 -----------------------------------*/
        private void textBox_4mA_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The 4 mA, 18 mA and forced-current boxes and their _interface counterparts are
            // float-checked; among these, only the damping box further down gets the integer check
            // with 255.
            serialconnect.FloatInput_TextCheck_Function(textBox_4mA_value);
        }

        /* ------------------------------------ 对话框_- 18mA对应1级 -----------------------------------*/
        private void textBox_18mA_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_18mA_value);
        }

        /* ------------------------------------ 对话框_- 强制电流1 -----------------------------------*/
        private void textBox_force_current_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_force_current_value);
        }

        /* ------------------------------------ 对话框_-  4mA对应2级 -----------------------------------*/
        private void textBox_4mA_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_4mA_value_interface);
        }

        /* ------------------------------------ 对话框_- 18mA对应2级 -----------------------------------*/
        private void textBox_18mA_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_18mA_value_interface);
        }

        /* ------------------------------------ 对话框_- 强制电流2 -----------------------------------*/
        private void textBox_force_current_value_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_force_current_value_interface);
        }

        /*  ------------------------------------- 对话框_- 4-20mA强制电流阻尼  ----------------------------------*/
        private void textBox_forced_current_damping_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_forced_current_damping_value, 255);
        }

        private void textBox_real_data_1_KeyUp(object sender, KeyEventArgs e)
        {
            // The four point boxes below are parsed with float.Parse when calibration runs. This
            // check runs only on key release, so text pasted without a key release is checked
            // only by the calibration handler before it parses.
            serialconnect.FloatInput_TextCheck_Function(textBox_real_data_1);
        }

        private void textBox_measure_data_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure_data_1);
        }

        private void textBox_real_data_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real_data_2);
        }

        private void textBox_measure_data_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure_data_2);
        }

        private void textBox_real_data_1_interface_KeyUp(object sender, KeyEventArgs e)
        {
            // The interface point boxes get the same key-release check as the first set, and the
            // interface calibration runs its own check again before parsing.
            serialconnect.FloatInput_TextCheck_Function(textBox_real_data_1_interface);
        }

        private void textBox_measure_data_1_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure_data_1_interface);
        }

        private void textBox_real_data_2_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_real_data_2_interface);
        }

        private void textBox_measure_data_2_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_measure_data_2_interface);
        }


        /// <summary>
        /// Refreshing and uploading do the same work here: both only call groupbox4_ReadFunction,
        /// so any change to what gets loaded belongs in that method.
        /// </summary>
        private void groupbox4_pageDisplay_Refresh()
        {
            groupbox4_ReadFunction();           // 显示本界面的数据
        }
        #region 7感知设置
        /* 功能2022-06-10: 12_30_7传感器感知设置，上传按钮的响应函数 */
        private void button_groupbox4_upload_Click(object sender, EventArgs e)
        {
            // The upload click runs exactly the refresh method's single call and nothing more.
            groupbox4_ReadFunction();           // 显示本界面的数据
        }

        #endregion
    }
}
