/*
 * Holds the state shared by Form1's device communication and parameter pages, for two radar kinds,
 * pulse and guided-wave. Static fields carry flags, command-send counters and fixed-size byte
 * buffers. Nested structs group parameters by page. HART_TYPE is the root aggregate: it combines
 * both radar data sets, one COM_TYPE for receive and send state, a slave address and
 * device-type-code string arrays. Every struct here is a value type, so assigning one copies its
 * nested structs, while its array members are shared references that stay null until set.
 * RunningParameter separately holds per-run UI defaults and the active user level.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorvoLor
{
    /// <summary>
    /// 硬件调试
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static, so one value is shared by every Form1 instance; it starts at 0x01, while the
        /// other byte flags below start at 0x00.
        /// </summary>
        public static byte debug_flag = 0x01;
        /// <summary>
        /// Together with curveXMax this gives a starting span of 0 to 15.5 for the curve.
        /// </summary>
        public static float curveStart = 0;
        public static float curveXMax = 15.5f;
        public static bool cancelConnectFlag = false;

        public static byte rs485_com_rcv_sign = 0;

        /// <summary>
        /// A standard .NET fixed-point format string with four decimals:
        /// 1.5f.ToString(floatDisplayLength) yields "1.5000" in the current culture's separator,
        /// and "f2" would give "1.50".
        /// </summary>
        public static string floatDisplayLength = "f4";
        public static byte com_port_flag = 0x00;
        public static byte radar_type_flag = 0x00;

        /// <summary>
        /// Allocated once with a fixed length of 10 bytes; writing past index 9 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static byte[] radar_cfg_data = new byte[10];
        /// <summary>
        /// SEND_CMD_CNT starts at 3 and SEND_CMD_index at 0. All four SEND_CMD fields are static,
        /// so any code in the form sees the same values.
        /// </summary>
        public static int SEND_CMD_CNT = 3;
        public static int SEND_CMD_index = 0;
        public static byte SEND_CMD_code = 0x00;
        public static string SEND_CMD_show = "";

        /// <summary>
        /// These three buffers are fixed at 6, 12 and 3 bytes, so any data copied into them must
        /// fit those lengths.
        /// </summary>
        public static byte[] tag_data = new byte[6];
        public static byte[] description_data = new byte[12];
        public static byte[] date_data = new byte[3];

        public static byte error_flag = 0x00;
        public static byte user_change_flag = 0x00;
        /// <summary>
        /// Implicit values are Display = 0 and NotDisplay = 1, so default(DisplayStatus) is
        /// Display.
        /// </summary>
        public enum DisplayStatus
        {
            Display,
            NotDisplay,
        }
        // 脉冲雷达 comboBox_axisposition_value 的选项序号
        public enum ScanType
        {
            /// <summary>
            /// Members take implicit values 0 to 4 in declared order. Casting a combo box index to
            /// ScanType relies on this, so inserting or reordering members shifts the mapping.
            /// </summary>
            NewFalseEcho,               // 新建虚假回波
            ModifyFalseEcho,            // 更改虚假回波
            Threshold,                  // 阈值更改
            DisplayRange,               // 显示范围设定
            DisplayDefault,             // 默认显示
        }

        // ------------------------- 基础设置 -------------------------
        public struct BASE_SET
        {
            public float damping_time;
            public byte dielectric_const;
            public float max_deadzone;
            public float min_deadzone;
            public float material_speed;
            public byte false_echoinc;
        }

        /// <summary>
        /// The receive and send indices are bytes ranging 0–255, and an increment past 255 wraps to
        /// 0 in C#'s default unchecked context, while rcv_len and snd_len are int. rcv_buf and
        /// snd_buf are null in a default instance and must be allocated before indexing.
        /// </summary>
        public struct COM_TYPE
        {
            public byte rcv_mode;
            public byte[] rcv_buf;
            public byte rcv_index;
            public byte rcv_cmd;
            public byte rcv_sum;
            public int rcv_len;
            public byte rcv_sign;
            public int rcv_delay_cnt;
            public int rcv_frame_type;  // 帧类型
            public int rcv_data_cnt;    // 数据字节数量

            public byte snd_mode;
            public byte[] snd_buf;

            public byte snd_w_index;
            public byte snd_r_index;

            public byte snd_cmd;
            public byte snd_sum;

            public int snd_len;
            public int snd_loop_cnt;
        }
        // ------------------------- 量程设置与运行 -------------------------

        public struct QUICK_SET
        {
            public byte instrument_status;  // 仪表状态

            public float levelValue;        // 料位值
            public float diatanceValue;     // 距离值
            public float percentValue;      // 百分比值
            public float currentValue;      // 电流值

            public float adjustment_min;    // 测量范围
            public float adjustment_max;

            public float amplitude_low;     // 回波幅度阈值
            public float amplitude_high;
            public float threshold;
            public float coda_wave_low;     // 尾波低限
            public float coda_wave_high;    // 尾波高限

            public float coda_wave;         // 当前尾波
        }

        // ------------------------- 设置 -------------------------

        public struct LINE_SET
        {
            public int calibration_number; // 校准点数

            public byte distance_adj_en;    // 距离校定
            public byte distance_adj_cnt;

            public byte ratio_adj_en;      // 比校定
            public byte ratio_adj_cnt;
        }
        // ------------------------- 安全 -------------------------
        public struct SAFE_SET
        {
            public byte threshold_read;

            public byte threshold_select;
        }

        /// <summary>
        /// Identification values are held as single bytes: the two-byte device type and
        /// manufacturer code are split into ID0/ID1, and the device ID into three bytes.
        /// extend_var_int and extend_var_float are null until assigned, while the page structs
        /// below are embedded by value.
        /// </summary>
        public struct DATA_PULSE_TYPE
        {
            // ------------------------- 公共数据 -------------------------
            public byte Device_Type_ID0;                // 设备类型(2字节)ID0
            public byte Device_Type_ID1;                // 设备类型(2字节)ID1
            public byte Min_number_of_Preambles;        // 最少前导字符数
            public byte Hart_protocol_ver;              // HART协议版本

            public byte ManufacturerID0;                // 制造商代码ID0
            public byte ManufacturerID1;                // 制造商代码ID1
            public byte PreambleNum;                    // 前导字符数

            public byte General_Cmd_Doc_Ver;            // 通用命令文档版本
            public byte Transmitter_spec_ver;           // 变送器规范版本
            public byte Device_hard_ver;                // 设备版本
            public byte Device_soft_ver;                // 软件版本

            public byte Device_flag;                    // 设备标识
            public byte Device_ID0;                     // 设备ID0
            public byte Device_ID1;                     // 设备ID1
            public byte Device_ID2;                     // 设备ID2

            // ------------------------- 拓展数据 -------------------------
            public int[] extend_var_int;                   // 拓展数据
            public float[] extend_var_float;               // 拓展数据

            // ------------------------- 公共数据 -------------------------
            public QUICK_SET quick_set;
            public BASE_SET base_set;
            public LINE_SET line_set;
            public SAFE_SET safe_set;
        }

        public struct GUIDE_ECHO_JUDGE
        {
            public float amplitude_upper;  //回波评估阈值高位
            public float amplitude_lower; //回波评估阈值低位
        }
        public struct GUIDE_CODA_WAVE
        {
            public byte tail_control;     //尾波控制
            public byte judgement_method; //判定方式
            public byte bottom_settings;        //杆底设定

            public float end_wave_left;
            public float end_wave_right;
            public float end_wave_position;
            public float parameter_1;
            public float parameter_2;
            public float parameter_3;
            public float parameter_4;
            public float parameter_5;
        }

        public struct GUIDE_CURR_CAL
        {
            public int tabControl3_select_index;
        }

        /// <summary>
        /// Holds its three groups by value, so changing a copy taken into a local variable does not
        /// change the instance stored inside HART_TYPE.
        /// </summary>
        public struct GUIDE_SYSTEM_SET
        {
            public GUIDE_ECHO_JUDGE echo_judge;
            public GUIDE_CODA_WAVE coda_wave;
            public GUIDE_CURR_CAL Curr_cal;
        }

        public struct GUIDE_SYSTEM_DIAGNOSTICS
        {
            public byte interface_selection;
            public byte refresh_flag;
            public byte refresh_cnt;
        }

        public struct GUIDE_BASE_SET
        {
            public byte sec_damping;            // 二次滤波
            public byte medium_type;            // 介质类型
            public byte application_mode;          // 应用模式
            public byte sensor_class;           // 传感器型号

            public float dielectricconstant_gas_phase;  // 气相区介电常数
            public float dielectricconstant_set;        // 液相区介电常数
            public float dielectricconstant_cal;        // 介电常数标定
            public float guide_tube_diameter;       //导波管直径
        }

        public struct GUIDE_QUICK_SET
        {
            public float first_refer_distance;      // 第一参考点
            public float second_refer_distance;     // 第二参考点
            public float percentValue;              // 百分比值
            public float currentValue;              // 电流值
            public byte echo_find_flag;             // 一次回波查找
        }
        // ********************** 导波雷达结构体 ***********************
        public struct DATA_GUIDE_TYPE
        {
            public GUIDE_QUICK_SET quick_set;
            public GUIDE_BASE_SET base_set;
            public GUIDE_SYSTEM_SET system_set;
            /// <summary>
            /// Reuses the same SAFE_SET struct as the pulse data, so both radar kinds share its
            /// layout.
            /// </summary>
            public SAFE_SET safe_set;
            public GUIDE_SYSTEM_DIAGNOSTICS system_diagnostic;

        }
        /// <summary>
        /// Both arrays are null in a default instance; nothing here fills them.
        /// </summary>
        public struct EXTENDE_DEVICE_TYPE_CODE
        {
            public string[] pulse;
            public string[] guide;
        }
        /// <summary>
        /// Holds the pulse and guided-wave data side by side in one value; radar_type_flag above is
        /// a separate static and is not part of this struct.
        /// </summary>
        public struct HART_TYPE
        {
            public DATA_GUIDE_TYPE data_guide;
            public DATA_PULSE_TYPE data_pulse;
            public COM_TYPE com;
            /// <summary>
            /// A byte, so the address ranges 0–255 and is 0 in a default instance.
            /// </summary>
            public byte slave_addr;
            public EXTENDE_DEVICE_TYPE_CODE extende_device_type_code;
        }
    }
    /// <summary>
    /// Its instance properties are reset by each construction, except LaguageName, which is static
    /// and shared across all instances.
    /// </summary>
    internal class RunningParameter
    {
        /// <summary>
        /// Sets the groupbox number and array index to 1 and the unit to "m". softwareLanguage
        /// stays null, and currentActiveUser stays User.USER, the enum's zero value.
        /// </summary>
        public RunningParameter()
        {
            this.arrayCurrentNumber_groupbox10 = 1;
            this.DisplayUnit = "m";
            this.currentDisplayGroupboxNumber = 1;
        }
        public User currentActiveUser { get; set; }
        public int currentDisplayGroupboxNumber { get; set; }

        public static string LaguageName { get; set; }

        public int arrayCurrentNumber_groupbox10 { get; set; }
        public string DisplayUnit { get; set; }
        public string softwareLanguage { get; set; }

        /// <summary>
        /// Implicit values are USER = 0, ENGINEER = 1 and MASTER = 2, so any numeric comparison of
        /// user levels depends on this order.
        /// </summary>
        public enum User
        {
            USER,
            ENGINEER,
            MASTER
        }
    }
}
