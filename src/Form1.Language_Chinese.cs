/*
 * Relabels the whole main form in Chinese and records that choice in user settings. One long
 * method walks the form region by region, mostly assigning fixed captions. Some captions depend on
 * live state read on the way: the port's open flag, the application-type selection, the
 * guided-wave application mode, the radar type flag, the active user role and the refresh button's
 * current text. Option lists are all rebuilt the same way: default an empty selection, read the
 * index, clear, refill with Chinese strings, then reselect by position. Order matters in one
 * place: the status captions read the application-type index before that box is rebuilt further
 * down.
 */
using System.IO.Ports;
using System.Media;
using System.Windows.Forms;
using System.Drawing;

using System.Windows.Forms.DataVisualization.Charting;
namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region 语言中文界面修改
        /// <summary>
        /// Switches every visible string on the form to Chinese and persists the choice. It never
        /// touches device values: it only rewrites captions and refills option lists. Each combo
        /// box keeps the index it showed before its list is rebuilt; only a box with no selection
        /// starts on a fixed entry.
        /// </summary>
        private void Language_chinese_Display()
        {
            // The two language menu items are kept as an exclusive pair by setting both
            // explicitly. Without the second line, the English item would stay checked alongside
            // the Chinese one.
            button_languageChinese.Checked = true;
            button_languageEnglish.Checked = false;
            // LaguageName is assigned through the type name, so it is a static member. Every
            // reader of RunningParameter sees 中文 from this point on, independent of any instance.
            RunningParameter.LaguageName = "中文";
            // Writes the language into user settings and saves immediately, so the choice survives
            // a restart even if the form is closed abnormally afterwards.
            Properties.Settings.Default.Language = "中文";
            Properties.Settings.Default.Save();
            #region 上面切换栏
            //文件
            button_file.Text = "文件";
            button_userChoose.Text = "用户";
            button_quit.Text = "退出";

            //设置
            button_setting.Text = "设置";
            // Only the unit captions change here. Which of 米 or 英尺 is active is not altered,
            // because no Checked state of the unit items is touched in this method.
            button_device.Text = "设备";
            button_changeLanguage.Text = "语言";
            button_changeUnit.Text = "单位";
            button_Unit_m.Text = "米";
            button_Unit_ft.Text = "英尺";

            Button_restore.Text = "恢复出厂";

            Button_Unlock.Text = "解锁";

            button_lines.Text = "线性化";
            button_lines_enable.Text = "启用";
            button_lines_disable.Text = "禁用";

            // RS485 and HART are reassigned as the same Latin strings, so among the interface
            // entries only the parent caption changes visibly.
            Button_port.Text = "通讯接口";
            button_rs485_enable.Text = "RS485";
            button_hart_enable.Text = "HART";

            //帮助
            button_help.Text = "帮助";
            button_about.Text = "关于";
            #endregion

            #region 左侧repeater设置栏
            // Only the three English role names are mapped. A label that already holds a Chinese
            // name, or any other text, falls through and is left unchanged, so calling this method
            // twice is harmless here.
            switch (label_userDisplayName.Text)
            {
                case "User":
                    label_userDisplayName.Text = "用户";
                    break;
                case "Engineer":
                    label_userDisplayName.Text = "工程师";
                    break;
                case "Master":
                    label_userDisplayName.Text = "专家";
                    break;
            }

            // The ten navigation buttons are labelled whatever role is active. This differs from
            // the system tabs further down, which are relabelled only for roles other than User.
            button1_quickSet.Text = "快速设置";
            button2_basicSet.Text = "基础设置";
            button3_System.Text = "系统设置";
            button4_linearization.Text = "线性化";
            button5_communication.Text = "通信设置";
            button6_security.Text = "安全设置";
            button7_diagnosis.Text = "系统诊断";
            button8_info.Text = "系统信息";
            button9_externVariable.Text = "扩展变量";
            button10_messageRecord.Text = "记录信息";

            #endregion

            #region 连接
            // The two connect buttons double as disconnect buttons, so their caption must follow
            // the current port state rather than a fixed string; otherwise the button would offer
            // the wrong action after a language switch.
            if (serialConnect.COM.IsOpen == false)
            {
                Button_Autoconnect.Text = "自动连接";
                Button_connect.Text = "连接设备";
            }
            else
            {
                // While the port is open, both buttons read 断开连接, so either one offers disconnect.
                // The open flag is read once per call, so a later change of port state is not
                // reflected until captions are set again.
                Button_Autoconnect.Text = "断开连接";
                Button_connect.Text = "断开连接";
            }

            #endregion

            #region 速览界面控件 
            // Each quick-view caption ends in a full-width colon, matching the status captions set
            // just below.
            Label_distance.Text = "回波距离：";
            Label_level.Text = "料位高度：";
            Label_percent.Text = "百分比：";
            Label_current.Text = "电流：";
            Label_response.Text = "响应码：";
            Label_status.Text = "状态码：";

            // 判断应用类型并设置 label_status_1.Text 和 label_status_2.Text
            if (comboBox_application_type_value.SelectedIndex == 6) // 如果应用类型为 6
            {
                label_status_1.Text = "界面距离："; // 在应用类型为 6 时显示
                label_status_2.Text = "界面高度："; // 在应用类型为 6 时显示
            }
            else if (comboBox_application_type_value.SelectedIndex == 7) // 如果应用类型为 7
            {
                // For 应用七, the first two status rows show the first and second reference-echo
                // distances instead of interface distance and height.
                label_status_1.Text = "第一参考回波距离："; // 在应用类型为 7 时显示
                label_status_2.Text = "第二参考回波距离："; // 在应用类型为 7 时显示
            }
            else // 其他类型
            {
                label_status_1.Text = "界面距离：";
                label_status_2.Text = "界面高度："; // 在其他情况下显示为 "界面高度："
            }

            // 始终设置 label_status_3.Text 为 "界面百分比："
            label_status_3.Text = "界面百分比：";


            // 赋值
            label_status_4.Text = "界面电流：";
            // Rows four to six keep one caption whatever the application type; only rows one and
            // two vary with it.
            label_status_5.Text = "界面厚度：";
            label_status_6.Text = "顶层介电常数：";

            #endregion

            #region 系统信息
            // The system-information captions and their upload and download buttons are fixed
            // strings. The values shown beside them are not touched here.
            label_dateofmanufacture.Text = "出厂日期";
            label_serialnumber.Text = "产品序列号";
            label_instrumentmodel.Text = "产品型号";
            label_instrumenttag.Text = "仪表Tag";
            label_softwareversion.Text = "版本号";
            button_groupbox8_upload.Text = "上传";
            button_groupbox8_download.Text = "下载";
            groupBox8_1_info.Text = "系统信息";
            #endregion

            #region 诊断
            // These are the diagnosis page's numbering, clearing and paging captions; 上一页 and 下一页
            // name the previous and next page.
            label_clearnumber.Text = "编号";

            button_groupbox7_clear.Text = "清除";
            button_groupbox7_clearall.Text = "全部清除";
            button_groupbox7_perpage.Text = "上一页";
            button_groupbox7_nextpage.Text = "下一页";
            button_groupbox7_refresh.Text = "刷新";

            #endregion

            #region 回波显示
            // Four spaces split the two characters of 切换 across the button. The performance switch
            // button below uses the same padded string.
            button_switch_echo.Text = "切    换";
            groupBox_distance_after_compensation.Text = "补偿后距离";
            label_distance_before_calibration_trigger.Text = "触发回波常校前距离";
            label_distance_after_calibration_trigger.Text = "触发回波常校后距离";
            label_distance_before_calibration_1.Text = "第一参考回波常校前距离";
            label_distance_after_calibration_1.Text = "第一参考回波常校后距离";
            label_distance_before_calibration_2.Text = "第二参考回波常校前距离";
            label_distance_after_calibration_2.Text = "第二参考回波常校后距离";
            label_distance_before_calibration_3.Text = "第三参考回波常校前距离";
            label_distance_after_calibration_3.Text = "第三参考回波常校后距离";

            // The five compensation labels pair row for row with the five text boxes placed in the
            // column at x 815 below.
            label_distance_before_compensation_positon.Text = "物位回波补偿前距离";
            label_distance_after_compensation_position.Text = "物位回波补偿后距离";
            label_distance_after_compensation_1.Text = "参考点1补偿后物位距离";
            label_distance_after_compensation_2.Text = "参考点2补偿后物位距离";
            label_distance_after_compensation_3.Text = "参考点3补偿后物位距离";


            // These absolute positions fix the text boxes to the right of the Chinese captions;
            // the caption widths differ per language, so each language routine has to set its own
            // coordinates.
            textBox_distance_before_calibration_trigger_value.Location = new Point(230, 74);
            // Calibration rows step by 30 pixels: 74, 104, 134 and so on up to 284 for the eighth
            // box. Adding a row means continuing the step at 314.
            textBox_distance_after_calibration_trigger.Location = new Point(230, 104);
            textBox_distance_before_calibration_1.Location = new Point(230, 134);
            textBox_distance_after_calibration_1.Location = new Point(230, 164);
            textBox_distance_before_calibration_2.Location = new Point(230, 194);
            textBox_distance_after_calibration_2.Location = new Point(230, 224);
            textBox_distance_before_calibration_3.Location = new Point(230, 254);
            textBox_distance_after_calibration_3.Location = new Point(230, 284);

            // The compensation column sits at a separate x of 815; the first row is at y 75 while
            // the calibration column starts at 74.
            textBox_distance_before_compensation_positon.Location = new Point(815, 75);
            // From the second row on, the compensation column shares the calibration rows' y
            // values, 104 to 194, so both columns line up except on the first row.
            textBox_distance_after_compensation_position.Location = new Point(815, 104);
            textBox_distance_after_compensation_1.Location = new Point(815, 134);
            textBox_distance_after_compensation_2.Location = new Point(815, 164);
            textBox_distance_after_compensation_3.Location = new Point(815, 194);

            button_switch_performance.Text = "切    换";
            button_Echo_upload.Text = "上传";

            // The two real and measured caption pairs receive identical Chinese strings. The
            // numeric entries next to them are left as they are.
            label_realMeasure1.Text = "实际距离";
            label_realMeasure2.Text = "实际距离";
            label_measure1.Text = "测量距离";
            label_measure2.Text = "测量距离";

            button_groupbox4_upload.Text = "上传";
            button_groupbox4_download.Text = "下载";
            button_groupbox4_clearall.Text = "清除所有";

            // label5 is the heading above the notice text set on the next line.
            label5.Text = "提示";
            // The notice states the ordering rule for the groups: group one's measured distance
            // must be the smallest, and each later group's measured value must exceed the one
            // before it. Only the wording is set here; nothing in this method checks the rule.
            textBox_NoticeContent.Text = "第一组中测量距离必须是所有组中最小的，并且后面组的测量值都必须比前面组的要大。";
            #endregion

            #region 失测设置

            groupBox6_1_echolostsetting.Text = "失波设置";
            label_echolostaction.Text = "失波设置";
            // The current selection is captured before the list is rebuilt; a box with no
            // selection starts on entry 0. That assignment requires the box to already hold at
            // least one item, or it throws.
            if (comboBox_echolostaction_value.SelectedIndex < 0) comboBox_echolostaction_value.SelectedIndex = 0;

            // The index is read only after the -1 case has been replaced, so it is never negative
            // when it indexes the array. Reading it before the default would throw on a box that
            // has no selection yet.
            int echolostaction_flag_temp;
            echolostaction_flag_temp = comboBox_echolostaction_value.SelectedIndex;
            
            // Entries in index order are: 0 hold unchanged, 1 specified position, 2 trend
            // movement, 3 alarm output. The captured index must be 0 to 3; a larger one would
            // throw IndexOutOfRangeException at the Text restore.
            string[] echolostaction = { "保持不变", "指定位置", "趋势移动", "报警输出" };
            // Clearing the items discards the selection, which is why the index was captured first
            // and the text is restored afterwards.
            comboBox_echolostaction_value.Items.Clear();
            comboBox_echolostaction_value.Items.AddRange(echolostaction);
            // Setting Text picks the matching item by its string; the index must stay within the
            // four entries of the new array.
            comboBox_echolostaction_value.Text = echolostaction[echolostaction_flag_temp];
            label_assigndistance.Text = "指定距离";
            button_groupbox6_1_assigndistance.Text = "下载";



            groupBox6_3_jumpsetting.Text = "跳变设置";
            label_methordofjump.Text = "跳变方式";
            // Same pattern as the lost-echo list: index captured (0 if none), list rebuilt, same
            // entry restored.
            if (comboBox_jumpmethod_value.SelectedIndex < 0) comboBox_jumpmethod_value.SelectedIndex = 0;

            // As above, the capture follows the default, so a fresh box yields 0 and restores
            // 直接跳变.
            int jumpmethod_flag_temp;
            jumpmethod_flag_temp = comboBox_jumpmethod_value.SelectedIndex;
            // Entries in index order are: 0 direct jump, 1 waiting jump, 2 speed jump, 3 trend
            // movement. The distance, waiting-time and speed captions that follow belong to the
            // same group.
            string[] jumpmethod = { "直接跳变", "等待跳变", "速度跳变", "趋势移动" };
            comboBox_jumpmethod_value.Items.Clear();
            comboBox_jumpmethod_value.Items.AddRange(jumpmethod);
            comboBox_jumpmethod_value.Text = jumpmethod[jumpmethod_flag_temp];
            label_gapdistance.Text = "跳变距离";
            label_waitingtime.Text = "等待时间";
            label_speed.Text = "跳变速度";
            button_groupbox6_3_speed.Text = "下载";

            groupBox6_2_currentoutput.Text = "电流输出";
            label_currentdirection.Text = "电流方向";
            label_alarmoutput.Text = "报警电流";
            if (comboBox_alarmoutput_value.SelectedIndex < 0) comboBox_alarmoutput_value.SelectedIndex = 0;
            
            int alarmoutput_flag_temp;
            alarmoutput_flag_temp = comboBox_alarmoutput_value.SelectedIndex;
            // The alarm list is restored by SelectedIndex rather than by Text; both end on the
            // same entry because the strings are unique.
            string[] alarmoutput = { "保持不变", "3.5mA", "20.5mA", "22mA" };
            comboBox_alarmoutput_value.Items.Clear();
            comboBox_alarmoutput_value.Items.AddRange(alarmoutput);
            // The restore here goes by SelectedIndex. If the captured index were beyond 3, this
            // would throw ArgumentOutOfRangeException, rather than the IndexOutOfRangeException
            // that the Text-based restores raise.
            comboBox_alarmoutput_value.SelectedIndex = alarmoutput_flag_temp;
            label_bootcurrent.Text = "启动电流";
            if (comboBox_bootcurrent_value.SelectedIndex < 0) comboBox_bootcurrent_value.SelectedIndex = 0;
            
            int bootcurrent_flag_temp;
            bootcurrent_flag_temp = comboBox_bootcurrent_value.SelectedIndex;
            // The boot-current list uses the same four strings as the alarm list but is built from
            // its own array. Each box therefore gets its own item collection.
            string[] bootcurrent = { "保持不变", "3.5mA", "20.5mA", "22mA" };
            comboBox_bootcurrent_value.Items.Clear();
            comboBox_bootcurrent_value.Items.AddRange(bootcurrent);
            comboBox_bootcurrent_value.SelectedIndex = bootcurrent_flag_temp;
            button_groupbox6_2_bootcurrent.Text = "下载";

            button_groupbox6_dataupdate.Text = "上传";

            #endregion

            #region 导波失波设置
            // The guided-wave page repeats the lost-echo, jump and current groups, once for the
            // level (物位) and once for the interface (界面), each with its own combo boxes.
            groupBox_wave_loss_setting.Text = "物位失波设置";
            label_wave_loss_operation.Text = "失波操作";
            // Worked case outside mode 6 with index 6 (输出界面) selected: the box is first moved to
            // index 0, so the rebuilt six-entry list shows 保持不变. In mode 6 the same index 6
            // survives, and the seven-entry list shows 输出界面.
            if (comboBox_echolostaction_value_guide.SelectedIndex < 0 || (hart.data_guide.base_set.application_mode != 6 && comboBox_echolostaction_value_guide.SelectedIndex > 5)) comboBox_echolostaction_value_guide.SelectedIndex = 0;
            int echolost_temp;
            echolost_temp = comboBox_echolostaction_value_guide.SelectedIndex;

            // In application mode 6 the lost-echo list gains a seventh option; outside mode 6 that
            // option falls back to entry 0, so the captured index exists in the list built below.
            if (hart.data_guide.base_set.application_mode == 6)
            {
                // Both branches share the first six strings in the same order. Indexes 0 to 5
                // therefore mean the same entry whichever branch runs.
                string[] echolost_guide = { "保持不变", "指定位置", "输出空", "输出满", "趋势移动", "报警输出", "输出界面" };
                comboBox_echolostaction_value_guide.Items.Clear();
                comboBox_echolostaction_value_guide.Items.AddRange(echolost_guide);
                comboBox_echolostaction_value_guide.Text = echolost_guide[echolost_temp];
            }
            else
            {
                string[] echolost_guide = { "保持不变", "指定位置", "输出空", "输出满", "趋势移动", "报警输出" };
                comboBox_echolostaction_value_guide.Items.Clear();
                comboBox_echolostaction_value_guide.Items.AddRange(echolost_guide);
                comboBox_echolostaction_value_guide.Text = echolost_guide[echolost_temp];
            }

            label_specify_distance.Text = "指定距离";
            button_wave_loss_download.Text = "下载";
            groupBox_jump_Settings.Text = "物位跳变设置";
            label_jump_mode.Text = "跳变方式";
            // The level and interface jump boxes receive identical four-entry lists, in the same
            // order as the radar page, each filled from its own array.
            if (comboBox_jumpmethod_value_guide.SelectedIndex < 0) comboBox_jumpmethod_value_guide.SelectedIndex = 0;
            int jump_temp;
            jump_temp = comboBox_jumpmethod_value_guide.SelectedIndex;
            string[] jumpmethod_guide = { "直接跳变", "等待跳变", "速度跳变", "趋势移动" };
            comboBox_jumpmethod_value_guide.Items.Clear();
            comboBox_jumpmethod_value_guide.Items.AddRange(jumpmethod_guide);
            comboBox_jumpmethod_value_guide.Text = jumpmethod_guide[jump_temp];
            label_jump_distance.Text = "跳变距离";
            label_waiting_time.Text = "等待时间";
            // On the guided-wave page the speed row reads 进料速度 (feed speed), where the radar page
            // above uses 跳变速度 for the matching row.
            label_jump_speed.Text = "进料速度";
            button_jump_settings.Text = "下载";

            groupBox_wave_loss_setting_interface.Text = "界面失波设置";
            label_wave_loss_operation_interface.Text = "失波操作";
            // Unlike the level list, the interface lost-echo list never offers 输出界面 and does not
            // depend on the application mode, so it always has six entries.
            if (comboBox_echolostaction_value_guide_interface.SelectedIndex < 0) comboBox_echolostaction_value_guide_interface.SelectedIndex = 0;
            int echolost_temp_interface;
            echolost_temp_interface = comboBox_echolostaction_value_guide_interface.SelectedIndex;
            string[] echolost_guide_interface = { "保持不变", "指定位置", "输出空", "输出满", "趋势移动", "报警输出" };
            comboBox_echolostaction_value_guide_interface.Items.Clear();
            comboBox_echolostaction_value_guide_interface.Items.AddRange(echolost_guide_interface);
            comboBox_echolostaction_value_guide_interface.Text = echolost_guide_interface[echolost_temp_interface];
            label_specify_distance_interface.Text = "指定距离";
            button_wave_loss_download_interface.Text = "下载";

            groupBox_jump_Settings_interface.Text = "界面跳变设置";
            label_jump_mode_interface.Text = "跳变方式";
            if (comboBox_jumpmethod_value_guide_interface.SelectedIndex < 0) comboBox_jumpmethod_value_guide_interface.SelectedIndex = 0;
            int jump_temp_interface;
            jump_temp_interface = comboBox_jumpmethod_value_guide_interface.SelectedIndex;
            string[] jumpmethod_guide_interface = { "直接跳变", "等待跳变", "速度跳变", "趋势移动" };
            comboBox_jumpmethod_value_guide_interface.Items.Clear();
            comboBox_jumpmethod_value_guide_interface.Items.AddRange(jumpmethod_guide_interface);
            comboBox_jumpmethod_value_guide_interface.Text = jumpmethod_guide_interface[jump_temp_interface];
            label_jump_distance_interface.Text = "跳变距离";
            label_waiting_time_interface.Text = "等待时间";
            label_jump_speed_interface.Text = "进料速度";
            button_jump_settings_interface.Text = "下载";

            groupBox_current_output.Text = "电流输出";
            label_current_direction.Text = "电流方向";
            label_warning_current.Text = "报警电流";
            // The guided-wave current lists carry seven entries, unlike the four on the radar
            // page, so index positions are not interchangeable between the two pages.
            if (comboBox_alarmoutput_value_guide.SelectedIndex < 0) comboBox_alarmoutput_value_guide.SelectedIndex = 0;
            int alarm_temp;
            alarm_temp = comboBox_alarmoutput_value_guide.SelectedIndex;
            // Entries in index order are: hold, then 3.5, 4, 12, 20, 20.5 and 22 mA. Index 2
            // therefore means 4mA here but 20.5mA on the radar page.
            string[] alarmoutput_guide = { "保持不变", "3.5mA", "4mA", "12mA", "20mA", "20.5mA", "22mA" };
            comboBox_alarmoutput_value_guide.Items.Clear();
            comboBox_alarmoutput_value_guide.Items.AddRange(alarmoutput_guide);
            comboBox_alarmoutput_value_guide.Text = alarmoutput_guide[alarm_temp];
            label_starting_current.Text = "启动电流";
            if (comboBox_bootcurrent_value_guide.SelectedIndex < 0) comboBox_bootcurrent_value_guide.SelectedIndex = 0;
            int bootcum_temp;
            bootcum_temp = comboBox_bootcurrent_value_guide.SelectedIndex;
            string[] bootcurrent_guide = { "保持不变", "3.5mA", "4mA", "12mA", "20mA", "20.5mA", "22mA" };
            comboBox_bootcurrent_value_guide.Items.Clear();
            comboBox_bootcurrent_value_guide.Items.AddRange(bootcurrent_guide);
            comboBox_bootcurrent_value_guide.Text = bootcurrent_guide[bootcum_temp];
            label_maximum_current.Text = "最大电流";
            label_minimum_current.Text = "最小电流";
            button_current_output_download.Text = "下载";



            #endregion

            #region 通信设置
            button_security_setting.Text = "上传";
            // The RS485 and HART addresses are separate fields; only their captions are set here.
            label_address.Text = "RS485通信地址";
            label_method.Text = "HART通信地址";

            label_HartCom.Text = "HART通信开关";
            label_Manufacturer_code.Text = "厂商编码";
            label_Extende_device_type_code.Text = "扩展设备类型编码";
            // Baud rate and parity get captions only. Their option lists are not rebuilt in this
            // method, so those boxes keep whatever items they already hold.
            label_selectBaud.Text = "波特率";
            label_selectParity.Text = "校验位";


            // The HART switch list has only two entries; the captured index maps to the same entry.
            if (comboBox_hartcom_value.SelectedIndex < 0) comboBox_hartcom_value.SelectedIndex = 0;

            int rscomtemp;
            rscomtemp = comboBox_hartcom_value.SelectedIndex;
            string[] rscom = { "使用", "不使用" };
            comboBox_hartcom_value.Items.Clear();
            comboBox_hartcom_value.Items.AddRange(rscom);
            // Index 0 is 使用 (in use) and index 1 is 不使用 (not in use).
            comboBox_hartcom_value.Text = rscom[rscomtemp];

            button_groupbox5_upload.Text = "上传";
            button_groupbox5_download.Text = "下载";
            groupBox5_1_communication.Text = "通信设置";


            #endregion

            #region 基础设置
            // The radar data group and groupBox_Customize23 are both captioned 数据信息. Their damping
            // labels differ: 阻尼时间 on the radar side, against 物位阻尼 plus 第二阻尼 on the guided side.
            groupBox2_1_datamessage.Text = "数据信息";
            label_damping.Text = "阻尼时间";
            label_dielectricconstant.Text = "介电常数";
            label_maxdeadzone.Text = "高位盲区";
            label_mindeadzone.Text = "低位盲区";
            label_changespeed.Text = "物位速度";
            label_falseechoinc.Text = "虚假回波加值";
            button_groupbox2_upload.Text = "上传";
            button_groupbox2_download.Text = "下载";

            groupBox_Customize23.Text = "数据信息";
            label_damping_guide.Text = "物位阻尼";
            label_sec_damping.Text = "第二阻尼";
            label_maxdeadzone_guide.Text = "高位盲区";
            label_mindeadzone_guide.Text = "低位盲区";
            label_changespeed_guide.Text = "物位速度";
            label_magnification_guide.Text = "放大倍数";
            label_application_mode.Text = "应用选择";
            label_dielectricconstant_guide.Text = "介电常数";
            // The two radio button captions read upper-liquid dielectric constant and actual
            // interface distance. Their checked state is not changed here.
            radioButton_dielectricconstant_set.Text = "上层液体介电常数";
            radioButton_dielectricconstant_cal.Text = "实际界面距离";
            // label353 and label354 receive the medium-type and gas-phase dielectric constant
            // captions.
            label353.Text = "介质类型";
            label354.Text = "气相介电常数";

            // The amplification levels run from six down to one, so index 0 is the highest level.
            if (comboBox_magnification_guide_value.SelectedIndex < 0) comboBox_magnification_guide_value.SelectedIndex = 0;
            int magnificationtemp;
            magnificationtemp = comboBox_magnification_guide_value.SelectedIndex;
            string[] magnification = { "六级", "五级", "四级", "三级", "二级", "一级" };
            comboBox_magnification_guide_value.Items.Clear();
            comboBox_magnification_guide_value.Items.AddRange(magnification);
            // Worked case: a captured index of 2 restores 四级, the third entry counting down from
            // 六级.
            comboBox_magnification_guide_value.Text = magnification[magnificationtemp];

            button_groupbox2_2_upload.Text = "上传";
            button_groupbox2_2_download.Text = "下载";
            #endregion

            #region 调校
            groupBox1_1_echocurve.Text = "回波曲线";
            // The refresh button toggles between start and stop, so its caption is translated from
            // whichever English state it currently shows. Any other text is left unchanged.
            if (button_groupbox1_1_refresh.Text == "Start") button_groupbox1_1_refresh.Text = "开始";
            // Because 开始 never equals Stop, the second test cannot undo the first. At most one of
            // the two rewrites happens per call.
            if (button_groupbox1_1_refresh.Text == "Stop") button_groupbox1_1_refresh.Text = "停止";

            label_adjustmentmin.Text = "量程低位";
            label_adjustmentmax.Text = "量程高位";
            button_groupbox1_1_upload.Text = "上传";
            button_groupbox1_1_download.Text = "下载";
            label_amplitude.Text = "幅度";
            label_resolution.Text = "分辨率";


            // This box is set to entry 0 unconditionally before the capture. The index read next
            // is therefore always 0, and the axis list reopens on 新建虚假回波 regardless of its earlier
            // selection. The assignment needs at least one item already in the list.
            comboBox_axisposition_value.SelectedIndex = 0;
            int axisposition_temp;
            axisposition_temp = comboBox_axisposition_value.SelectedIndex;
            string[] axisposition = { "新建虚假回波", "更改虚假回波", "阈值更改", "显示范围设定", "默认显示" };
            comboBox_axisposition_value.Items.Clear();
            comboBox_axisposition_value.Items.AddRange(axisposition);
            comboBox_axisposition_value.Text = axisposition[axisposition_temp];

            // For radar type flag 1 the axis list just filled is replaced with the
            // curve-simulation list and its first entry is selected; the earlier fill and Text
            // restore have no lasting effect in that case.
            if (radar_type_flag == 1)
            {
                // The simulation list has seven entries. 阈值更改, 显示范围设定 and 默认显示 appear in both
                // lists but at different indexes: 2 to 4 in the axis list and 4 to 6 here.
                string[] CurveSimulation = { "新建曲线", "增加曲线", "增加直线", "删除曲线", "阈值更改", "显示范围设定", "默认显示" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(CurveSimulation);
                comboBox_axisposition_value.SelectedIndex = 0;
            }

            groupBox1_1_axisposition.Text = "轴坐标";
            checkBox_modifyechoCurve.Text = "修改回波曲线";
            button_groupbox1_2_modify.Text = "修改";
            groupBox1_2_guide.Text = "导波参数";

            // A text box, not a label, carries the 应用选择 caption, so its Text is overwritten the
            // same way a label's is.
            textBox_appication_type.Text = "应用选择";
            // The spaces inside 缆长 pad the two-character caption out toward the length of the
            // four-character captions around it.
            label_cable_length.Text = "缆      长";
            label_interface_min.Text = "界面低位";
            label_interface_max.Text = "界面高位";
            button_groupbox1_2_upload.Text = "上传";
            button_groupbox1_2_download.Text = "下载";

            // This is the box whose earlier index chose the status captions near the top. The
            // rebuild restores the same index, so those captions remain consistent with the box.
            if (comboBox_application_type_value.SelectedIndex < 0) comboBox_application_type_value.SelectedIndex = 0;
            int applicationtypetemp;
            applicationtypetemp = comboBox_application_type_value.SelectedIndex;
            // The same nine-entry array feeds both application combo boxes, and both show the
            // entry at the index captured from the first box (0 if it had none).
            string[] applicationtype = { "标准", "应用一", "应用二", "应用三", "应用四", "应用五", "应用六", "应用七", "测试" };
            comboBox_application_type_value.Items.Clear();
            comboBox_application_type_value.Items.AddRange(applicationtype);
            comboBox_application_type_value.Text = applicationtype[applicationtypetemp];

            // The application-mode box is cleared and refilled without reading its own selection
            // first. It ends on the entry chosen by the type box, whatever it showed before.
            comboBox_application_mode_value.Items.Clear();
            comboBox_application_mode_value.Items.AddRange(applicationtype);
            comboBox_application_mode_value.Text = applicationtype[applicationtypetemp];

            groupBox3_1_waveparams.Text = "回波判决";

            if (comboBox_logicselect_value.SelectedIndex < 0) comboBox_logicselect_value.SelectedIndex = 0;
            int logicselecttemp;
            logicselecttemp = comboBox_logicselect_value.SelectedIndex;
            // Entries in index order are: 0 largest first, 1 earliest first, 2 echo continuity, 3
            // resolution first. The guided list below uses the same order.
            string[] logicselect = { "最大优先", "最前优先", "回波连续", "分辨率优先" };
            comboBox_logicselect_value.Items.Clear();
            comboBox_logicselect_value.Items.AddRange(logicselect);
            comboBox_logicselect_value.Text = logicselect[logicselecttemp];

            label_logicselect.Text = "逻辑选择";
            label_superiority.Text = "前波优势";
            label_confirmtime.Text = "确认时间";
            label_minresolution.Text = "最小分辨率";
            label_following.Text = "跟随优势";

            button_groupbox3_1_upload.Text = "上传";
            button_groupbox3_1_download.Text = "下载";

            // Both calibration buttons, including the one named for 20 mA, read 标定; only the group
            // caption above them is distinct.
            groupBox3_2_currentCal.Text = "电流校准";
            button_groupbox3_2_calibrate.Text = "标定";
            button_groupbox3_2_calibrate_20mA.Text = "标定";
            label_simulation.Text = "强制电流";
            button_simulation_start.Text = "开始";
            button_simulation_stop.Text = "停止";

            groupBox3_3_diatancecoeff.Text = "距离参数";
            label_zero.Text = "零点校正";
            label_scale.Text = "比例校正";
            button_groupbox3_3_upload.Text = "上传";
            button_groupbox3_3_download.Text = "下载";

            groupBox3_4_distancecalibration.Text = "距离校正";
            label_distancecalibration_real.Text = "真实";
            label_distancecalibration_measure.Text = "测量";
            button_groupbox3_4_calibration.Text = "标定";


            // TabPages[0] is renamed for every role, so the tab control must hold at least one
            // page here. The later pages are renamed only inside the role check.
            tabControl3_system.TabPages[0].Text = "回波判决";
            groupBox_Customize2.Text = "回波判决";
            label_logicselect_guide.Text = "逻辑选择";
            // With no selection this box starts at index 3 rather than 0, so it shows the fourth
            // option.
            if (comboBox_logicselect_value_guide.SelectedIndex < 0) comboBox_logicselect_value_guide.SelectedIndex = 3;

            int logicselecttemp_guide;
            logicselecttemp_guide = comboBox_logicselect_value_guide.SelectedIndex;
            string[] logicselect_guide = { "最大优先", "最前优先", "回波连续", "分辨率优先" };
            comboBox_logicselect_value_guide.Items.Clear();
            comboBox_logicselect_value_guide.Items.AddRange(logicselect_guide);
            comboBox_logicselect_value_guide.Text = logicselect_guide[logicselecttemp_guide];

            label_superiority_guide.Text = "前波优势";
            label_confirmtime_guide.Text = "确认时间";
            label_following_guide.Text = "跟随优势";
            label_amplitude_upper.Text = "幅度上限";
            label_amplitude_lower.Text = "幅度下限";
            label_maxresolution_guide.Text = "最大分辨率";
            label_minresolution_guide.Text = "最小分辨率";
            label_front_max_resolution.Text = "最大分辨率一";
            label_front_min_resolution.Text = "最小分辨率一";
            label_resolution_selection.Text = "分辨率选择";

            if (comboBox_resolution_selection_value.SelectedIndex < 0) comboBox_resolution_selection_value.SelectedIndex = 0;
            int scattemp;
            scattemp = comboBox_resolution_selection_value.SelectedIndex;
            // Index 0 is trailing-edge resolution first, and index 1 is leading-edge resolution
            // first.
            string[] sca = { "后沿分辨率优先", "前沿分辨率优先" };
            comboBox_resolution_selection_value.Items.Clear();
            comboBox_resolution_selection_value.Items.AddRange(sca);
            comboBox_resolution_selection_value.Text = sca[scattemp];

            label_max_with.Text = "最大宽度";
            label_min_with.Text = "最小宽度";
            label_echo_number.Text = "回波数量";

            if (comboBox_echo_number_value.SelectedIndex < 0) comboBox_echo_number_value.SelectedIndex = 0;
            int num;
            num = comboBox_echo_number_value.SelectedIndex;
            // The echo-count list starts at two, so index 0 shows 二 and index 3 shows 五. The
            // number shown is the index plus two.
            string[] nu = { "二", "三", "四", "五" };
            comboBox_echo_number_value.Items.Clear();
            comboBox_echo_number_value.Items.AddRange(nu);
            comboBox_echo_number_value.Text = nu[num];

            label_front_back.Text = "前后选择";

            if (comboBox_front_back_value.SelectedIndex < 0) comboBox_front_back_value.SelectedIndex = 0;
            int selec;
            selec = comboBox_front_back_value.SelectedIndex;
            // Front/back selection offers 幅度 (amplitude) at index 0 and 分辨率 (resolution) at index
            // 1.
            string[] sele = { "幅度", "分辨率" };
            comboBox_front_back_value.Items.Clear();
            comboBox_front_back_value.Items.AddRange(sele);
            comboBox_front_back_value.Text = sele[selec];







            // Each of the five position groups (trigger, three references, level echo) gets the
            // same start, end and normal-position captions.
            label5_variable_one.Text = "变量一";
            groupBox_trigger_echo_position.Text = "触发回波位置";
            label_start_position_trigger.Text = "起点位置";
            label_end_position_trigger.Text = "终点位置";
            label_normal_position_trigger.Text = "常态位置";
            groupBox_first_reference_echo.Text = "第一参考位置";
            label_start_position_first.Text = "起点位置";
            label_end_position_first.Text = "终点位置";
            label_normal_position_first.Text = "常态位置";

            groupBox_second_reference_echo.Text = "第二参考位置";
            label_start_position_second.Text = "起点位置";
            label_end_position_second.Text = "终点位置";
            label_normal_position_second.Text = "常态位置";
            groupBox_third_reference_echo.Text = "第三参考位置";
            label_start_position_third.Text = "起点位置";
            label_end_position_third.Text = "终点位置";
            label_normal_position_third.Text = "常态位置";
            groupBox_object_echo_position.Text = "物位回波位置";
            label_start_position_object.Text = "起点位置";
            label_end_position_object.Text = "终点位置";
            label_normal_position_object.Text = "常态位置";
            button_echo_judgement_upload.Text = "上传";
            button_echo_judgement_download.Text = "下载";

            #region

            // Tail, distance-coefficient, compensation, current and distance-calibration pages are
            // relabelled only for roles other than User. Those tabs keep their previous captions
            // for a User, and the code indexes TabPages 1 to 5, so the tab control must hold at
            // least six pages when this branch runs.
            if (runningParameter.currentActiveUser != RunningParameter.User.USER)
            {
                tabControl3_system.TabPages[1].Text = "尾部设置";
                groupBox_Customize3.Text = "尾部设置";
                label_tail_control.Text = "尾部控制";

                if (comboBox_tail_control_value.SelectedIndex < 0) comboBox_tail_control_value.SelectedIndex = 0;
                int tail;
                tail = comboBox_tail_control_value.SelectedIndex;
                // Entries in index order are: 0 unused, then forced empty, auxiliary empty,
                // auxiliary full, auxiliary empty and full, and auxiliary calculation.
                string[] tai = { "不使用", "强制判空", "辅助判空", "辅助判满", "辅助空满", "辅助计算" };
                comboBox_tail_control_value.Items.Clear();
                comboBox_tail_control_value.Items.AddRange(tai);
                comboBox_tail_control_value.Text = tai[tail];


                label_judgement_method.Text = "判决方法";

                // With no selection the judgement method starts at index 1, the second method.
                if (comboBox_judgement_method_value.SelectedIndex < 0) comboBox_judgement_method_value.SelectedIndex = 1;
                int judge;
                judge = comboBox_judgement_method_value.SelectedIndex;
                string[] judg = { "方法一", "方法二", "方法三", "方法四" };
                comboBox_judgement_method_value.Items.Clear();
                comboBox_judgement_method_value.Items.AddRange(judg);
                comboBox_judgement_method_value.Text = judg[judge];

                label_bottom_settings.Text = "底部设置";

                if (comboBox_bottom_settings_value.SelectedIndex < 0) comboBox_bottom_settings_value.SelectedIndex = 0;
                int bottom;
                bottom = comboBox_bottom_settings_value.SelectedIndex;
                // Index 0 is open circuit (开路) and index 1 is short circuit (短路).
                string[] bott = { "开路", "短路" };
                comboBox_bottom_settings_value.Items.Clear();
                comboBox_bottom_settings_value.Items.AddRange(bott);
                comboBox_bottom_settings_value.Text = bott[bottom];

                label_end_wave_left.Text = "尾波左限";
                label_end_wave_right.Text = "尾波右限";
                label_end_wave_position.Text = "尾波位置";
                label_parameter_1.Text = "参数1：尾波电压";
                label_parameter_2.Text = "参数2：尾波前沿分辨率";
                label_parameter_3.Text = "参数3：尾波后沿分辨率";
                label_parameter_4.Text = "参数4：尾波提拉电压";
                label_parameter_5.Text = "参数5：尾波偏差阈值";
                button_end_wave_setting_upload.Text = "上传";
                button_end_wave_setting_download.Text = "下载";

                tabControl3_system.TabPages[2].Text = "距离系数";
                // The level and interface coefficient groups carry the same six captions, so each
                // pair of labels reads identically; only the group titles differ.
                groupBox_Customize_distance_parameter.Text = "物位距离系数";
                label_zero_correction.Text = "零点校正";
                label_scale_correction.Text = "比例校正";
                label_factory_bias.Text = "出厂偏置";
                label_scale_compensation.Text = "比例补偿";
                label_phase_compensation.Text = "相位补偿";
                label_position_compensation.Text = "位置补偿";
                groupBox_Customize_distance_parameter_interface.Text = "界面距离系数";
                label_zero_correction_interface.Text = "零点校正";
                label_scale_correction_interface.Text = "比例校正";
                label_factory_bias_interface.Text = "出厂偏置";
                label_scale_compensation_interface.Text = "比例补偿";
                label_phase_compensation_interface.Text = "相位补偿";
                label_position_compensation_interface.Text = "位置补偿";
                button_distance_parameter_upload.Text = "上传";
                button_distance_parameter_download.Text = "下载";

                tabControl3_system.TabPages[3].Text = "补偿设置";
                groupBox_distance_compensation.Text = "距离补偿";
                label_compensation_method.Text = "补偿方式";

                if (comboBox_compensation_method_value.SelectedIndex < 0) comboBox_compensation_method_value.SelectedIndex = 0;
                int compen;
                compen = comboBox_compensation_method_value.SelectedIndex;
                // Entries in index order are: 0 none, 1 manual, then single, double and triple
                // reference. From index 2 on, the number of references is the index minus one; for
                // example, index 3 is two references.
                string[] comp = { "不补偿", "手动补偿", "单参考补偿", "双参考补偿", "三参考补偿" };
                comboBox_compensation_method_value.Items.Clear();
                comboBox_compensation_method_value.Items.AddRange(comp);
                comboBox_compensation_method_value.Text = comp[compen];

                label_manual_scale.Text = "手动比例";
                label_manual_zero.Text = "手动零点";
                label_auto_scale.Text = "自动比例";
                label_auto_zero.Text = "自动零点";
                label_auto_correction.Text = "自动校正";
                // Each of the three reference points gets a scale-factor and a zero-factor
                // caption, numbered 1 to 3 to match the three reference echoes named elsewhere on
                // the form.
                label_REF1_scale_factor.Text = "参考点1比例因子";
                label_REF1_zero_factor.Text = "参考点1零点因子";
                label_REF2_scale_factor.Text = "参考点2比例因子";
                label_REF2_zero_factor.Text = "参考点2零点因子";
                label_REF3_scale_factor.Text = "参考点3比例因子";
                label_REF3_zero_factor.Text = "参考点3零点因子";
                groupBox_normal_temperature_correction.Text = "常温校准";
                label_distance_calibration_trigger.Text = "触发距离校正";
                label_distance_calibration_1.Text = "第一参考校准";
                label_distance_calibration_2.Text = "第二参考校准";
                label_distance_calibration_3.Text = "第三参考校准";
                groupBox_safe_distance.Text = "安全距离";
                label_safe_distance_1.Text = "安全距离一";
                label_safe_distance_2.Text = "安全距离二";
                label_safe_distance_3.Text = "安全距离三";
                label_safety_redundancy.Text = "安全冗余量";
                groupBox_scale_calculation.Text = "比例计算";
                label_actual_distance.Text = "实际距离";
                label_calculation_number.Text = "计算序号";

                if (comboBox_calculation_number_value.SelectedIndex < 0) comboBox_calculation_number_value.SelectedIndex = 0;
                int calc;
                calc = comboBox_calculation_number_value.SelectedIndex;
                // The calculation numbers are digit strings, so they are identical in every
                // language and are rebuilt only to keep the list consistent with the other boxes.
                string[] calcu = { "0", "1", "2", "3" };
                comboBox_calculation_number_value.Items.Clear();
                comboBox_calculation_number_value.Items.AddRange(calcu);
                comboBox_calculation_number_value.Text = calcu[calc];

                label_determine_calculation_1.Text = "确定计算1";
                label_determine_calculation_2.Text = "确定计算2";
                label_determine_calculation_3.Text = "确定计算3";
                button_Compensation_settings_upload.Text = "上传";
                button_Distance_compensation_download.Text = "下载";

                tabControl3_system.TabPages[4].Text = "电流校准";
                groupBox_current_calibration_position.Text = "物位电流校准";
                // The level and interface calibration groups use identical button captions; only
                // the group titles tell them apart.
                button_calibration_4mA.Text = "标定";
                button_calibration_20mA.Text = "标定";
                label_force_current.Text = "强制电流";
                button_force_current_start.Text = "开始";
                button_force_current_stop.Text = "停止";
                groupBox_current_calibration_interface.Text = "界面电流校准";
                button_calibration_4mA_interface.Text = "标定";
                button_calibration_20mA_interface.Text = "标定";
                label_force_current_interface.Text = "强制电流";
                button_force_current_start_interface.Text = "开始";
                button_force_current_stop_interface.Text = "停止";
                groupBox_forced_current_damping.Text = "强制电流阻尼";
                label_forced_current_damping.Text = "强制电流阻尼";
                button_forced_current_damping_upload.Text = "上传";
                button_forced_current_damping_down.Text = "下载";

                tabControl3_system.TabPages[5].Text = "距离校准";
                groupBox_distance_correction_position.Text = "物位距离校准";
                label_real_data.Text = "实际";
                label_measure_data.Text = "测量";
                button_distance_correction_position.Text = "标定";
                groupBox_distance_correction_interface.Text = "界面距离校准";
                label_real_data_nterface.Text = "实际";
                label_measure_data_interface.Text = "测量";
                button_distance_correction_interface.Text = "标定";

            }
            #endregion
            #endregion

            #region 扩展变量
            // The integer and float groups each have their own upload and download buttons,
            // separate from the two lettered variable groups below.
            groupBox9_1_Int.Text = "整型";
            groupBox9_2_float.Text = "浮点型";
            button_groupbox9_1_upload.Text = "上传";
            button_groupbox9_1_download.Text = "下载";
            button_groupbox9_2_upload.Text = "上传";
            button_groupbox9_2_download.Text = "下载";

            groupBox9_3_Int.Text = "变量组一";
            label_int_01.Text = "启动界面（A）";

            // Extended integer variables are mostly plain captions; only A, M and P get translated
            // option lists, and each keeps its selection (the first entry if it had none).
            if (comboBox_int_01_value.SelectedIndex < 0) comboBox_int_01_value.SelectedIndex = 0;
            int int_01;
            int_01 = comboBox_int_01_value.SelectedIndex;
            // Index 0 is unused, 1 is the normal start screen and 2 is the second start screen.
            string[] int_01_temp = { "不使用", "正常启动界面", "二号启动界面" };
            comboBox_int_01_value.Items.Clear();
            comboBox_int_01_value.Items.AddRange(int_01_temp);
            comboBox_int_01_value.Text = int_01_temp[int_01];


            // Letters B to L run in label order from label_int_02 to label_int_12. These rows have
            // no option lists, so only their captions change.
            label_int_02.Text = "尾波控制（B）";
            label_int_03.Text = "尾波判决方法（C）";
            label_int_04.Text = "底部设置（D）";
            label_int_05.Text = "补偿方式（E）";
            label_int_06.Text = "强制电流阻尼（F）";
            label_int_07.Text = "厂家代码（G）";
            label_int_08.Text = "设备代码（H）";
            label_int_09.Text = "距离计算方式（I）";
            label_int_10.Text = "回波修正曲线滤波个数（J）";
            label_int_11.Text = "回波修正曲线比真实曲线高（K）";
            label_int_12.Text = "参考回波阈值回差（L）";
            label_int_13.Text = "导波类型（M）";

            if (comboBox_int_13_value.SelectedIndex < 0) comboBox_int_13_value.SelectedIndex = 0;
            int int_13;
            int_13 = comboBox_int_13_value.SelectedIndex;
            // Index 0 is ordinary guided wave and index 1 is split guided wave.
            string[] int_13_temp = { "普通导波", "分体导波" };
            comboBox_int_13_value.Items.Clear();
            comboBox_int_13_value.Items.AddRange(int_13_temp);
            comboBox_int_13_value.Text = int_13_temp[int_13];



            label_int_14.Text = "参考回波放大倍数（N）";
            label_int_15.Text = "通讯方式选择（O）";
            label_int_16.Text = "回波修正功能（P）";

            if (comboBox_int_16_value.SelectedIndex < 0) comboBox_int_16_value.SelectedIndex = 0;
            int int_16;
            int_16 = comboBox_int_16_value.SelectedIndex;
            // Index 0 is 不使用 and index 1 is 使用. This is the reverse of the HART switch list, where
            // 使用 is index 0, so the two boxes cannot share index meanings.
            string[] int_16_temp = { "不使用", "使用" };
            comboBox_int_16_value.Items.Clear();
            comboBox_int_16_value.Items.AddRange(int_16_temp);
            comboBox_int_16_value.Text = int_16_temp[int_16];



            button_groupbox9_3_upload.Text = "上传";
            button_groupbox9_3_download.Text = "下载";

            groupBox9_4_Float.Text = "变量组二";
            // The float variables A to H reuse captions from the guided-wave pages, such as phase
            // compensation, factory bias, and the amplitude, resolution and width limits.
            label_float_01.Text = "相位补偿（A）";
            label_float_02.Text = "出厂偏置（B）";
            label_float_03.Text = "回波幅度高限（C）";
            label_float_04.Text = "回波幅度低限（D）";
            label_float_05.Text = "最大分辨率（E）";
            label_float_06.Text = "最小分辨率（F）";
            label_float_07.Text = "最大宽度（G）";
            label_float_08.Text = "最小宽度（H）";

            button_groupbox9_4_upload.Text = "上传";
            button_groupbox9_4_download.Text = "下载";
            #endregion

            #region 记录信息界面
            // The record page steps with 上一个 and 下一个, wording distinct from the diagnosis page's
            // 上一页 and 下一页.
            button_groupbox10_upper.Text = "上一个";
            button_groupbox10_next.Text = "下一个";
            #endregion

        }
        #endregion
    }
}
