/*
 * Switches the main window between its settings pages and draws the echo chart. The pages are
 * panels of one shared size. buttonColorChangeFunction highlights one menu button, parks every
 * panel at x 1200 through groupBox_NotDisplay, then moves the chosen panel back to (138, 30); for
 * some buttons, radar_type_flag or the diagnostic interface selection chooses between two panels.
 * Form1_Load sizes and places the panels, starts timer3, runs start-up initialisation, opens page
 * 1, fills the serial port list, applies the saved language and hides several controls. Each
 * Chart* method appends points to one fixed series of chart1, so a redraw needs ChartDisplayClear
 * first or the points pile up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;
using System.Drawing;


namespace TorvoLor
{
    partial class Form1
    {
        /// <summary>
        /// Moves every settings panel, including the serial connection panel, to (1200, 30), at the
        /// right edge of the 1214-pixel-wide form set in Form1_Load, which is outside the content
        /// area that starts at x 138. The progress bar panel is not moved here. Callers then bring
        /// just one panel back.
        /// </summary>
        private void groupBox_NotDisplay()
        {
            groupBox1_quickset.Location         = new System.Drawing.Point(1200, 30);                     //组1
            groupBox2_basicSet.Location         = new System.Drawing.Point(1200, 30);                     //组2   
            groupBox2_basicSet_guide.Location   = new System.Drawing.Point(1200, 30);
            groupBox3_system.Location           = new System.Drawing.Point(1200, 30);                     //组3
            tabControl3_system.Location         = new System.Drawing.Point(1200, 30);
            groupBox4_linearization.Location    = new System.Drawing.Point(1200, 30);                     //组4
            groupBox5_communication.Location    = new System.Drawing.Point(1200, 30);                     //组5
            groupBox6_security.Location         = new System.Drawing.Point(1200, 30);                     //组6
            groupBox6_security_guide.Location   = new System.Drawing.Point(1200, 30);
            groupBox8_info.Location             = new System.Drawing.Point(1200, 30);                     //组8
            groupBox9_externVariable.Location   = new System.Drawing.Point(1200, 30);                     //组9
            groupBox9_externVariable_guide.Location = new System.Drawing.Point(1200, 30);
            groupBox7_diagnosis.Location        = new System.Drawing.Point(1200, 30);                     //组7
            groupBox7_echo.Location             = new System.Drawing.Point(1200, 30);
            groupBox10_messageRecord.Location   = new System.Drawing.Point(1200, 30);
            groupBox_COMAutoConnect.Location    = new System.Drawing.Point(1200, 30); 
        }

        /// <summary>
        /// Opens the page for buttonNumber. First every menu button is reset to light grey with
        /// black text; then only the chosen button gets the blue-grey background and white text, so
        /// exactly one button looks selected after each call. The number is stored in
        /// runningParameter.currentDisplayGroupboxNumber before the switch, even when it lies
        /// outside 1 to 10 and falls to the default case.
        /// </summary>
        private void buttonColorChangeFunction(int buttonNumber)
        {
            Color ButtonUnselectedBackcolor     = Color.LightGray;
            Color ButtonUnselectedForeColor     = Color.Black;
            
            // The same 114, 140, 164 colour is used for the echo curve in ChartRealDisplay.
            Color ButtonSelectedBackcolor1      = Color.FromArgb(114, 140, 164);    //陶蓝色值 #728CA4
            Color ButtonSelectedForeColor1      = Color.White;

            button1_quickSet.BackColor          = ButtonUnselectedBackcolor;        //背景色
            button2_basicSet.BackColor          = ButtonUnselectedBackcolor;
            button3_System.BackColor            = ButtonUnselectedBackcolor;
            button4_linearization.BackColor     = ButtonUnselectedBackcolor;
            button5_communication.BackColor     = ButtonUnselectedBackcolor;
            button6_security.BackColor          = ButtonUnselectedBackcolor;
            button7_diagnosis.BackColor         = ButtonUnselectedBackcolor;
            button8_info.BackColor              = ButtonUnselectedBackcolor;
            button9_externVariable.BackColor    = ButtonUnselectedBackcolor;
            button10_messageRecord.BackColor    = ButtonUnselectedBackcolor;


            button1_quickSet.ForeColor          = ButtonUnselectedForeColor;        //前景色
            button2_basicSet.ForeColor          = ButtonUnselectedForeColor;
            button3_System.ForeColor            = ButtonUnselectedForeColor;
            button4_linearization.ForeColor     = ButtonUnselectedForeColor;
            button5_communication.ForeColor     = ButtonUnselectedForeColor;
            button6_security.ForeColor          = ButtonUnselectedForeColor;
            button7_diagnosis.ForeColor         = ButtonUnselectedForeColor;
            button8_info.ForeColor              = ButtonUnselectedForeColor;
            button9_externVariable.ForeColor    = ButtonUnselectedForeColor;
            button10_messageRecord.ForeColor    = ButtonUnselectedForeColor;

            runningParameter.currentDisplayGroupboxNumber = buttonNumber;
            // Every case follows the same order: BringToFront, then groupBox_NotDisplay, then the
            // chosen panel's Location set back to (138, 30). groupBox_NotDisplay has to run before
            // the new Location is set, because it moves every panel, including the chosen one.
            // Called afterwards, it would leave no page in view.
            switch (buttonNumber)
            {
                
                case 1: 
                    button1_quickSet.BackColor  = ButtonSelectedBackcolor1;         //背景色
                    button1_quickSet.ForeColor  = ButtonSelectedForeColor1;         //前景色
                    groupBox1_quickset.BringToFront();
                    groupBox_NotDisplay();
                    groupBox1_quickset.Location = new System.Drawing.Point(138, 30);
                    button1_quickSet.Focus();
                    break;                          
                case 2:
                    button2_basicSet.BackColor  = ButtonSelectedBackcolor1;
                    button2_basicSet.ForeColor  = ButtonSelectedForeColor1;

                    // When radar_type_flag is 1, pages 2, 3, 6 and 9 show their guide variant; any
                    // other value shows the normal panel. Both variants share one button and the
                    // flag is read when the button is handled, so it has to be set beforehand for
                    // the intended panel to appear.
                    if (radar_type_flag==1)
                    {
                        //向导界面
                        groupBox2_basicSet_guide.BringToFront();
                        groupBox_NotDisplay();
                        groupBox2_basicSet_guide.Location = new System.Drawing.Point(138, 30);
                    }
                    else
                    {
                        groupBox2_basicSet.BringToFront();
                        groupBox_NotDisplay();
                        groupBox2_basicSet.Location = new System.Drawing.Point(138, 30);
                    }
                    button2_basicSet.Focus();
                    break;                          
                case 3:
                    button3_System.BackColor    = ButtonSelectedBackcolor1;
                    button3_System.ForeColor    = ButtonSelectedForeColor1;

                    if (radar_type_flag == 1)
                    {
                        //向导界面
                        tabControl3_system.BringToFront();
                        groupBox_NotDisplay();
                        tabControl3_system.Location = new System.Drawing.Point(138, 30);
                    }
                    else
                    {
                        groupBox3_system.BringToFront();
                        groupBox_NotDisplay();
                        groupBox3_system.Location = new System.Drawing.Point(138, 30);
                    }
                    button3_System.Focus();
                    break;                          
                case 4: 
                    button4_linearization.BackColor = ButtonSelectedBackcolor1;
                    button4_linearization.ForeColor = ButtonSelectedForeColor1;
                    groupBox4_linearization.BringToFront();
                    groupBox_NotDisplay();
                    groupBox4_linearization.Location = new System.Drawing.Point(138, 30);
                    button4_linearization.Focus();
                    break;                          
                case 5: 
                    button5_communication.BackColor = ButtonSelectedBackcolor1;
                    button5_communication.ForeColor = ButtonSelectedForeColor1;
                    groupBox5_communication.BringToFront();
                    groupBox_NotDisplay();
                    groupBox5_communication.Location = new System.Drawing.Point(138, 30);
                    button5_communication.Focus();
                    break;                          
                case 6:
                    button6_security.BackColor      = ButtonSelectedBackcolor1;
                    button6_security.ForeColor      = ButtonSelectedForeColor1;

                    if (radar_type_flag == 1)
                    {
                        //向导界面
                        groupBox6_security_guide.BringToFront();
                        groupBox_NotDisplay();
                        groupBox6_security_guide.Location = new System.Drawing.Point(138, 30);
                    }
                    else
                    {
                        groupBox6_security.BringToFront();
                        groupBox_NotDisplay();
                        groupBox6_security.Location = new System.Drawing.Point(138, 30);
                    }
                    button6_security.Focus();
                    break;                          
                case 7: 
                    button7_diagnosis.BackColor = ButtonSelectedBackcolor1;
                    button7_diagnosis.ForeColor = ButtonSelectedForeColor1;                    
                    // For page 7 the choice comes from
                    // hart.data_guide.system_diagnostic.interface_selection, not from
                    // radar_type_flag: 1 shows groupBox7_echo, and any other value shows
                    // groupBox7_diagnosis.
                    if (hart.data_guide.system_diagnostic.interface_selection == 1)
                    {
                        //回波界面
                        groupBox7_echo.BringToFront();
                        groupBox_NotDisplay();
                        groupBox7_echo.Location = new System.Drawing.Point(138, 30);
                    }
                    else
                    {
                        groupBox7_diagnosis.BringToFront();
                        groupBox_NotDisplay();
                        groupBox7_diagnosis.Location = new System.Drawing.Point(138, 30);
                    }
                    button7_diagnosis.Focus();
                    break;                          
                case 8:
                    button8_info.BackColor      = ButtonSelectedBackcolor1;
                    button8_info.ForeColor      = ButtonSelectedForeColor1;
                    groupBox8_info.BringToFront();
                    groupBox_NotDisplay();
                    groupBox8_info.Location = new System.Drawing.Point(138, 30);
                    button8_info.Focus();
                    break;                          
                case 9: 
                    button9_externVariable.BackColor = ButtonSelectedBackcolor1;
                    button9_externVariable.ForeColor = ButtonSelectedForeColor1;
                    if (radar_type_flag == 1)
                    {
                        //向导界面
                        groupBox9_externVariable_guide.BringToFront();
                        groupBox_NotDisplay();
                        groupBox9_externVariable_guide.Location = new System.Drawing.Point(138, 30);
                    }
                    else
                    {
                        groupBox9_externVariable.BringToFront();
                        groupBox_NotDisplay();
                        groupBox9_externVariable.Location = new System.Drawing.Point(138, 30);
                    }
                    button9_externVariable.Focus();
                    break;                          
                case 10: 
                    button10_messageRecord.BackColor = ButtonSelectedBackcolor1;
                    button10_messageRecord.ForeColor = ButtonSelectedForeColor1;
                    groupBox10_messageRecord.BringToFront();
                    groupBox_NotDisplay();
                    groupBox10_messageRecord.Location = new System.Drawing.Point(138, 30);
                    button10_messageRecord.Focus();
                    // Shows the current record index out of 5, for example "3/5". At index 1 the
                    // previous button is disabled, and at index 5 the next button is disabled.
                    // This method never sets Enabled back to true, so code that changes the index
                    // has to restore the buttons itself.
                    label_recordMessage_display.Text = runningParameter.arrayCurrentNumber_groupbox10.ToString() + "/5";
                    if (runningParameter.arrayCurrentNumber_groupbox10 == 1)
                    {
                        button_groupbox10_upper.Enabled = false;
                    }
                    if (runningParameter.arrayCurrentNumber_groupbox10 == 5)
                    {
                        button_groupbox10_next.Enabled = false;
                    }
                    break;
                // Any number other than 1 to 10 shows the quick setting page, as case 1 does.
                // Here, though, focus goes to the panel, not to button1_quickSet.
                default: 
                    button1_quickSet.BackColor = ButtonSelectedBackcolor1;      //背景色
                    button1_quickSet.ForeColor = ButtonSelectedForeColor1;      //前景色
                    groupBox1_quickset.BringToFront();
                    groupBox_NotDisplay();
                    groupBox1_quickset.Location = new System.Drawing.Point(138, 30);
                    groupBox1_quickset.Focus();
                    break;                                      
            }

           
        }

        /// <summary>
        /// Blanks the caption of each settings panel and of the system tab control;
        /// groupBox_COMAutoConnect keeps its text. Form1_Load calls this after the language setup,
        /// so any caption written before that point is cleared as well.
        /// </summary>
        private void groupbox_undisplay_text()
        {
            groupBox1_quickset.Text = "";           
            groupBox2_basicSet.Text = "";
            groupBox2_basicSet_guide.Text = "";
            groupBox3_system.Text = "";
            tabControl3_system.Text = "";
            groupBox4_linearization.Text = "";
            groupBox5_communication.Text = "";
            groupBox6_security.Text = "";
            groupBox6_security_guide.Text = "";
            groupBox7_diagnosis.Text = "";
            groupBox7_echo.Text = "";
            groupBox8_info.Text = "";
            groupBox9_externVariable.Text = "";
            groupBox9_externVariable_guide.Text = "";
            groupBox10_messageRecord.Text = "";
        }

        /// <summary>
        /// Runs when the form loads. Sizing and placing come first, so every panel already has its
        /// final size and position before buttonColorChangeFunction(1) parks all panels except the
        /// quick setting page. All panels start at (138, 30); the page switch then moves the others
        /// to x 1200.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            
            //主页面大小设置
            this.Width = 1214;//窗体宽度
            this.Height = 605;//窗体高度

            //二级菜单页面大小设置
            //组1
            groupBox1_quickset.Width = 1045;
            groupBox1_quickset.Height = 476;
            //组2
            groupBox2_basicSet.Width = 1045;
            groupBox2_basicSet.Height = 476;
            groupBox2_basicSet_guide.Width = 1045;
            groupBox2_basicSet_guide.Height = 476;
            //组3
            groupBox3_system.Width = 1045;
            groupBox3_system.Height = 476;
            tabControl3_system.Width = 1045;
            tabControl3_system.Height = 476;
            //组4
            groupBox4_linearization.Width = 1045;
            groupBox4_linearization.Height = 476;
            //组5
            groupBox5_communication.Width = 1045;
            groupBox5_communication.Height = 476;
            //组6
            groupBox6_security.Width = 1045;
            groupBox6_security.Height = 476;
            groupBox6_security_guide.Width = 1045;
            groupBox6_security_guide.Height = 476;
            //组2
            groupBox2_basicSet.Width = 1045;
            groupBox2_basicSet.Height = 476;
            groupBox2_basicSet_guide.Width = 1045;
            groupBox2_basicSet_guide.Height = 476;
            //组8
            groupBox8_info.Width = 1045;
            groupBox8_info.Height = 476;
            //组7
            groupBox7_diagnosis.Width = 1045;
            groupBox7_diagnosis.Height = 476;
            groupBox7_echo.Width = 1045;
            groupBox7_echo.Height = 476;
            //组9
            groupBox9_externVariable.Width = 1045;
            groupBox9_externVariable.Height = 476;
            groupBox9_externVariable_guide.Width = 1045;
            groupBox9_externVariable_guide.Height = 476;
            //组10
            groupBox10_messageRecord.Width = 1045;
            groupBox10_messageRecord.Height = 476;
            //串口连接
            groupBox_COMAutoConnect.Width = 1045;
            groupBox_COMAutoConnect.Height = 476;


            //等待窗体
            groupBox_progressBar_display.Location = new System.Drawing.Point(449, 188);

            //开机显示组1，其他组固定位置
            groupBox_COMAutoConnect.Location = new System.Drawing.Point(138, 30);           //COM端口连接
            groupBox1_quickset.Location = new System.Drawing.Point(138, 30);                //组1
            groupBox2_basicSet.Location = new System.Drawing.Point(138, 30);                //组2
            groupBox2_basicSet_guide.Location = new System.Drawing.Point(138, 30);          //向导组2
            groupBox3_system.Location = new System.Drawing.Point(138, 30);                  //组3
            tabControl3_system.Location = new System.Drawing.Point(138, 30);                //向导组3
            groupBox4_linearization.Location = new System.Drawing.Point(138, 30);           //组4
            groupBox5_communication.Location = new System.Drawing.Point(138, 30);           //组5
            groupBox6_security.Location = new System.Drawing.Point(138, 30);                //组6
            groupBox6_security_guide.Location = new System.Drawing.Point(138, 30);          //向导组6
            groupBox8_info.Location = new System.Drawing.Point(138, 30);                    //组8
            groupBox9_externVariable.Location = new System.Drawing.Point(138, 30);          //组9
            groupBox9_externVariable_guide.Location = new System.Drawing.Point(138, 30);    //向导组9
            groupBox7_diagnosis.Location = new System.Drawing.Point(138, 30);               //组7
            groupBox7_echo.Location = new System.Drawing.Point(138, 30);                    //回波组7
            groupBox10_messageRecord.Location = new System.Drawing.Point(138, 30);          //组10
            groupBox_COMAutoConnect.Location = new System.Drawing.Point(138, 30);           //串口连接

            
            timer3.Enabled = true;
            TurnOnInit();                           //程序开机初始化
            buttonColorChangeFunction(1);           //一级菜单，显示快速设置界面
            // Clearing has to come before drawing, because ChartRealDisplay only appends. Without
            // it, the 100 new points would be added after any points already in series 0.
            ChartDisplayClear(chart1);              //清除回波图数据
            ChartRealDisplay();                     //显示回波图
            //串口名获取
            string[] portList = SerialPort.GetPortNames();//串口列表获取 
            // GetPortNames lists only the ports present when the form loads; ports attached later
            // are not added here. With no ports, the connect button is disabled and the combo box
            // stays empty.
            if (portList.Length != 0)   //若端口不为零，将端口号添加到串口列表框中  
            {
                COM_ComboBox.Items.AddRange(portList);
                COM_ComboBox.Text = portList[0];                                                                        //默认显示第一个端口号
            }
            else
            {
                Button_connect.Enabled = false;   //若端口为零，按键不可操作
            }
            //语言初始化
            if (Properties.Settings.Default.Language=="中文")
            {
                Language_chinese_Display();
            }
            else if(Properties.Settings.Default.Language == "英语")
            {
                Language_english_display();
            }
            //groupbox显示文本清零
            groupbox_undisplay_text();
            controlDisplayChoose(RunningParameter.User.USER);

            //第二种显示方法                       
            toolStrip2.Visible = false;           

            //第三种显示方式
            tabPage2.Parent = null;               
            // Together with tabPage2 above, setting Parent to null removes tabPage2 to tabPage6
            // from their tab control, so only the remaining pages show. Showing one of them again
            // means giving it a Parent again.
            tabPage3.Parent = null;
            tabPage4.Parent = null;               
            tabPage5.Parent = null;
            tabPage6.Parent = null; 
            
        }

        //chart
        private void ChartDisplayClear(Chart chart)
        {
            // Empties the points of every series in the given chart but keeps the series and their
            // styles, so the Chart* methods can append a fresh set. It works on any Chart passed
            // in, not only chart1.
            foreach (var series in chart.Series)
            {
                series.Points.Clear();
            }
        }

        /// <summary>
        /// Draws the echo curve in series 0 as a spline from the first 100 entries of
        /// echoCurveBuffer. X spreads the samples evenly from curveStart towards curveXMax: with
        /// curveStart 0 and curveXMax 10, i = 50 lands at 5, and the last sample, i = 99, stops
        /// short of curveXMax. Y scales each entry by 3.3 / 255, so 255 maps to 3.3 and 128 to
        /// about 1.66.
        /// </summary>
        private void ChartRealDisplay()
        {
            // Any exception raised while filling the series, such as from a buffer shorter than
            // 100 entries or a missing series, is caught and discarded. Points added before the
            // failure stay in the series.
            try
            {
                Series series = this.chart1.Series[0];
                    series.ChartType = SeriesChartType.Spline;
                    series.BorderWidth = 2;
                    series.Color = Color.FromArgb(114, 140, 164);
                    int num = 100;
                    for (int i = 0; i < num; i ++)
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * i / num, echoCurveBuffer[i] * 3.3 / 255d);//回波曲线
                    }
                chart_display_limit();
            }
            catch { }       
        }

        /// <summary>
        /// Uses the same mapping as ChartRealDisplay, but reads falseEchoCurveBuffer into series 1
        /// and draws it in red, so the two curves share one x and y scale.
        /// </summary>
        private void ChartFalseDisplay()
        {
            try
            {

                Series series = this.chart1.Series[1];
                series.ChartType = SeriesChartType.Spline;
                series.BorderWidth =2;
                series.Color = Color.Red;
                int num = 100;
                for (int i = 0; i < num; i++)
                {
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * i / num, falseEchoCurveBuffer[i] * 3.3 / 255d);//虚假回波曲线
                }
                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws a vertical line in series 2 at x = line1, from y 3.3 down to 0, the full height of
        /// the echo scale. line1 is used as an x value directly, not mapped through curveStart and
        /// curveXMax. Repeated calls without clearing add more point pairs to the same series.
        /// </summary>
        private void ChartX1Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[2];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.DeepPink;
                series.Points.AddXY(line1, 3.3);
                series.Points.AddXY(line1, 0);
                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws the same vertical line as ChartX1Display, in series 3.
        /// </summary>
        private void ChartX2Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[3];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.DeepPink;
                series.Points.AddXY(line1, 3.3);
                series.Points.AddXY(line1, 0);
                chart_display_limit();

            }
            catch { }
        }

        /// <summary>
        /// Draws a horizontal line in series 4 at height line1, using 100 points at x 0 to 99.
        /// These x values are plain indices, unlike the echo curve, whose x runs from curveStart,
        /// so the line spans 0 to 99 whatever the curve range is.
        /// </summary>
        private void ChartY1Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[4];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 2;
                series.Color = Color.Green;
                int num = 100;
                for (int i = 0; i < num; i++)
                {
                    series.Points.AddXY(i, line1);
                }
                chart_display_limit();

            }
            catch { }
        }

        /// <summary>
        /// Draws a small triangle in series 5, placed by one byte of buffer read as a position out
        /// of 100 along the curveStart to curveXMax span. The byte is at index 23 when
        /// com_port_flag is 1 and at index 111 otherwise; a buffer too short for that index ends in
        /// the empty catch. Example with curveStart 0, curveXMax 20 and a byte of 50: the base
        /// points sit at 9.7 and 10.3 on y 0, and the tip at 10 on y 0.3.
        /// </summary>
        private void ChartDistanceDisplay(byte[] buffer)
        {
            try
            {

                Series series = this.chart1.Series[5];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 2;
                series.Color = Color.Green;

                if (com_port_flag == 1)
                {
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[23] - 1.5) / 100d, 0);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[23]) / 100f, 0.3);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[23] + 1.5) / 100d, 0);
                }
                else
                {
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[111] - 1.5) / 100d, 0);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[111]) / 100f, 0.3);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (buffer[111] + 1.5) / 100d, 0);
                }
 
                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws the same triangle as ChartDistanceDisplay in series 5, but from a position value
        /// passed in directly, and adds nothing unless com_port_flag is 1. Both methods write
        /// series 5, so their points mix unless the chart is cleared between calls.
        /// </summary>
        private void ChartDistanceDisplay_Guide(float line1)
        {
            try
            {

                Series series = this.chart1.Series[5];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 2;
                series.Color = Color.Green;
                
                if (com_port_flag == 1)
                {
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1) / 100f, 0.3);
                    series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                }

                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws an open red box in series 6, only when com_port_flag is 1. The box is 3 units of
        /// the 0 to 100 scale wide, centred on line1, and 0.3 high. When line1 is below 1.5, the
        /// left edge is held at curveStart (line1 - line1 is 0) so the box never starts left of the
        /// curve; for line1 = 1 it runs from curveStart to 2.5 hundredths of the span.
        /// </summary>
        private void ChartDistanceDisplay_Guide_Interface(float line1)
        {
            try
            {

                Series series = this.chart1.Series[6];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 2;
                series.Color = Color.Red;

                if (com_port_flag == 1)
                {
                    if (line1 >= 1.5f)
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                    else
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                }

                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws the same box as ChartDistanceDisplay_Guide_Interface, in black in series 12, with
        /// the same clamp on the left edge when line1 is below 1.5.
        /// </summary>
        private void ChartDistanceDisplay_Guide_Refer1(float line1)
        {
            try
            {

                Series series = this.chart1.Series[12];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth =2;
                series.Color = Color.Black;

                if (com_port_flag == 1)
                {
                    if (line1 >= 1.5f)
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                    else
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                }

                chart_display_limit();
            }
            catch { }
        }

        /// <summary>
        /// Draws the same box again, in fuchsia in series 13, so up to three boxes (series 6, 12
        /// and 13) can be shown at once.
        /// </summary>
        private void ChartDistanceDisplay_Guide_Refer2(float line1)
        {
            try
            {

                Series series = this.chart1.Series[13];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 2;
                series.Color = Color.Fuchsia;

                if (com_port_flag == 1)
                {
                    if (line1 >= 1.5f)
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                    else
                    {
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 - line1) / 100f, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0.3);
                        series.Points.AddXY(curveStart + (curveXMax - curveStart) * (line1 + 1.5) / 100d, 0);
                    }
                }

                chart_display_limit();
            }
            catch { }
        }
        /// <summary>
        /// Draws a horizontal line like ChartY1Display, thinner and in tomato, in series 7 at
        /// height line1 across x 0 to 99.
        /// </summary>
        private void ChartY2Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[7];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.Tomato;
                int num = 100;
                for (int i = 0; i < num; i++)
                {
                    series.Points.AddXY(i, line1);
                }
                chart_display_limit();
            }
            catch { }
        }
        /// <summary>
        /// Same as ChartY2Display, in series 8.
        /// </summary>
        private void ChartY3Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[8];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.Tomato;
                int num = 100;
                for (int i = 0; i < num; i++)
                {
                    series.Points.AddXY(i, line1);
                }
                chart_display_limit();
            }
            catch { }
        }
        /// <summary>
        /// Draws a dashed light blue vertical line in series 9 at x = line1, over the full 0 to 3.3
        /// height. The dash style is set on the series, so it applies to every point in it.
        /// </summary>
        private void ChartX3Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[9];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.LightSkyBlue;
                series.BorderDashStyle = ChartDashStyle.Dash;
                series.Points.AddXY(line1, 3.3);
                series.Points.AddXY(line1, 0);
                chart_display_limit();
            }
            catch { }
        }
        /// <summary>
        /// Same as ChartX3Display, in series 10.
        /// </summary>
        private void ChartX4Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[10];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.LightSkyBlue;
                series.BorderDashStyle = ChartDashStyle.Dash;
                series.Points.AddXY(line1, 3.3);
                series.Points.AddXY(line1, 0);
                chart_display_limit();
            }
            catch { }
        }
        /// <summary>
        /// Draws a vertical line in series 11 whose style depends on
        /// hart.data_guide.quick_set.echo_find_flag: 1 draws it solid, and any other value dashed.
        /// The style is set on the whole series on every call, so a change in the flag also
        /// restyles the points already there.
        /// </summary>
        private void ChartX5Display(float line1)
        {
            try
            {

                Series series = this.chart1.Series[11];
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                series.Color = Color.Blue;
                if (hart.data_guide.quick_set.echo_find_flag == 1)
                {
                    series.BorderDashStyle = ChartDashStyle.Solid;
                }
                else
                {
                    series.BorderDashStyle = ChartDashStyle.Dash;
                }
                series.Points.AddXY(line1, 3.3);
                series.Points.AddXY(line1, 0);
                chart_display_limit();
            }
            catch { }
        }
    }
}
