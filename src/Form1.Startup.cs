/*
 * Holds the fields of one parsed serial frame along with helpers that turn bytes into floats,
 * integers and text and back again. RS-485 floats are little-endian and HART floats are
 * big-endian. The Form1 part holds the HART response and status code tables and the form's state
 * fields. TurnOnInit sets the startup UI. It loads the settings file, creating it filled with
 * zeros if it is missing, then uses the loaded values to choose HART or RS-485 mode and pulse or
 * guided radar. Last, it resets the HART send and receive state.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Ports;


namespace TorvoLor
{
    /// <summary>
    /// Fields mirror one received frame; databuffer stays null until assigned, so helpers that take
    /// it as an argument need it filled first.
    /// </summary>
    public struct bufferTransfer  //这个是将串口数据吸收后的结构体
    {
        public byte head1_68;
        public byte size;
        public byte head2_68;
        public byte contrl;
        public byte cmd;        
        public byte datalength;
        public byte[] databuffer;            
        public byte checksum_hart;
        public byte check_mode_485;
        public byte flag;
        public string hart_FLAG;
        public int flagCRC485_ERROR;

        // 浮点数转 4 字节，低字节在前（RS-485 按 [0]..[3] 发送，HART 按 [3]..[0] 发送）
        public byte[] FloatToHex(float value)
        {
            // Byte order follows the host; on a little-endian PC, 1.0f gives 00 00 80 3F.
            return BitConverter.GetBytes(value);
        }
        public byte[] StringFloatToHex(string value)
        {
            // Convert.ToSingle parses with the current culture and throws FormatException on text
            // that is not a number.
            return FloatToHex(Convert.ToSingle(value));
        }
        // RS-485 浮点数：低字节在前
        public float ByteArrayToFloat(byte[] data, int startIndex)
        {
            return BitConverter.ToSingle(data, startIndex);
        }
        // HART 浮点数：高字节在前
        public float Hart_ByteArrayToFloat(byte[] data, int startIndex)
        {
            // Reverses the four bytes before converting, so HART bytes 3F 80 00 00 read as 1.0f;
            // needs startIndex+3 inside the array.
            return BitConverter.ToSingle(new byte[] { data[startIndex + 3], data[startIndex + 2], data[startIndex + 1], data[startIndex] }, 0);
        }
        // 表格显示用：无效数（NaN、无穷大）按 0 显示
        public float ByteArrayToFloatLimit(byte[] data, int startIndex)
        {
            return FloatLimit(ByteArrayToFloat(data, startIndex));
        }
        public float Hart_ByteArrayToFloatLimit(byte[] data, int startIndex)
        {
            return FloatLimit(Hart_ByteArrayToFloat(data, startIndex));
        }
        private static float FloatLimit(float value)
        {
            // A NaN word such as 00 00 C0 7F (little-endian) shows as 0, while a finite value
            // passes through unchanged.
            return (float.IsNaN(value) || float.IsInfinity(value)) ? 0f : value;
        }
        // 两字节寄存器，高字节在前
        public int byte2ToInt(byte[] data, int startIndex)
        {
            // Bytes 01 2C give 0x012C = 300; only the low 16 bits are built, so the result is
            // always 0..65535.
            return (data[startIndex] << 8) | data[startIndex + 1];
        }
        // 整数转 4 字节，高字节在前（[2]、[3] 为寄存器的高、低字节）
        public byte[] IntToByteArray2(int value)
        {
            // 300 gives 00 00 01 2C, so callers that need one register take [2]=0x01 and [3]=0x2C.
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
        // 地址、数量拆成高、低两字节
        public byte[] charToByte(char value)
        {
            // char is 16 bits, so nothing is lost: 0x0105 gives {0x01, 0x05}.
            return new byte[] { (byte)(value >> 8), (byte)value };
        }
        public string ByteArrayToHexString(byte[] data)
        {
            if (data == null)
            {
                return "";
            }
            // Bytes {0x01, 0x2C} give "01 2C"; a null array gives an empty string instead of an
            // exception.
            return BitConverter.ToString(data).Replace("-", " ");
        }
        // ASCII 字节转字符串，去掉末尾补的 '\0'；stopAtNull 为 true 时读到第一个 '\0' 为止
        public string ASCIIbyteArrayToASCIIString(byte[] data, int startIndex, int length)
        {
            // Only trailing nulls are removed, so "AB\0C\0\0" becomes "AB\0C" with the inner null
            // kept.
            return System.Text.Encoding.ASCII.GetString(data, startIndex, length).TrimEnd('\0');
        }
        public string ASCIIbyteArrayToASCIIString(byte[] data, int startIndex, int length, bool stopAtNull)
        {
            string text = ASCIIbyteArrayToASCIIString(data, startIndex, length);
            // With stopAtNull the text is cut at the first remaining null, so "AB\0C" becomes
            // "AB"; without it the result matches the three-argument overload.
            return (stopAtNull && text.IndexOf('\0') >= 0) ? text.Substring(0, text.IndexOf('\0')) : text;
        }
        // 复制 data[startIndex .. startIndex+length-1]，源数据不够时补 0
        public byte[] byteArrayToArray(byte[] data, int startIndex, int length)
        {
            byte[] result = new byte[length];
            // Stops at the end of the source, so the rest stays zero: with a 5-byte source,
            // startIndex 3 and length 4 give {d[3], d[4], 0, 0}.
            for (int i = 0; i < length && startIndex + i < data.Length; i++)
            {
                result[i] = data[startIndex + i];
            }
            return result;
        }
    }
    public partial class Form1 : Form
    {
        private string sortwareVersion = " Ver0.07";
        private string BeatVersion = " Beta02 2024/03/05";
        public int timer2_cnt = 0;
        public byte response_disp_flag = 0;
        public byte status_disp_flag = 0;
        /// <summary>
        /// Each row is code text, Chinese message, English message; codes such as "C0" and "A0" are
        /// written in hex.
        /// </summary>
        public string[,] response_code = new string[,]//响应代码信息
        {
            {"0","响应代码正常","Respond Code Normal"},
            {"2","变量代码无效选择","Variable Code Invalid Selection"},
            {"3","传递的参数太大","Passed Parameter Too Large"},
            {"4","传递的参数太小","Passed Parameter Too Small"},
            {"5","接收的数据字节太少","Too Few Data Bytes Received"},
            {"6","设备专有指令错误","Device Specific Command Error"},
            {"7","写入保护模式","Write Protect Mode"},
            {"9","下限值过高","Lower Range value Too High"},
            {"10","下限值过低","Lower Range value Too Low"},
            {"11","上限值过高","Upper Range Value Too High"},
            {"12","量程上限值过低","Upper Range value Too Low"},
            {"13","量程上限值和量程下限值超出限制","Upper And Lower Range values Out of Limits"},
            {"14","状态字节不匹配","Status bytes mismatch"},
            {"18","无效的单位代码","Invalid Units Code"},
            {"29","无效的范围","Invalid Span"},
            {"64","命令未执行","Command Not Excuted"},
            {"C0","垂直奇偶校验错误","Vertical Parity Error"},
            {"A0","溢出错误","Overrun Error"},
            {"90","帧错误","Framing Error"},
            {"88","纵向奇偶校验错误","Longitudinal Parity Error"},
            {"84","通信故障","Communication Failure"},
            {"82","缓冲区溢出","Buffer Overflow"}
        };
        /// <summary>
        /// Rows run through the single bits 0x80 down to 0x01, with "0" as the row for no bit set.
        /// </summary>
        public string[,] status_code = new string[,]//状态代码信息
        {
            {"80","设备故障","Equipment failure"},
            {"40","配置已更改","Configuration Changed"},
            {"20","冷启动","Cold Start"},
            {"10","更多可用状态","More Status Available"},
            {"8","回路电流固定","Loop Current Fixed"},
            {"4","回路电流饱和","Loop current saturation"},
            {"2","非主变量超出限制","Non Primary Variable Out of Limits"},
            {"1","主变量超出限制","Primary Variable Out of Limits"},
            {"0","现场设备正常","Field Device Normal"}
        };
        public byte timer3_cnt = 0;
        /// <summary>
        /// Struct copy kept on the form, used mainly for its conversion helpers.
        /// </summary>
        private bufferTransfer BT = new bufferTransfer();
        private RunningParameter runningParameter = new RunningParameter();
        private serialConnect serialconnect = new serialConnect();
        private int pageDisplayFlag = 1;//页面显示的flag
        private bool MultiReadFlag = false;
        private byte[] echoCurveBuffer = new byte[100];
        private byte[] falseEchoCurveBuffer = new byte[100];
        private int ParameterStepFlag = 0;
        private int mechineDeadCount = 0;
        private bool autoReadCurveBufferFlag = false;
        private float threshold = 0;
        private int needCalibrationNumbers = 0;
        private byte current_dir = 0;
        private byte warning_out = 0;
        private byte start_current = 0;
        private int regularDataRefreshStepFlag = 0;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
            form1 = this;
        }
        private void TurnOnInit()
        {            
            // The float format is set on the connection object first and then copied, so both hold
            // the same value.
            serialconnect.float_length = "f4";
            floatDisplayLength = serialconnect.float_length;

            // The step counter is reset before the page labels are redrawn from it.
            ParameterStepFlag = 0;
            button_groupbox7_perpage.Enabled = false;
            pageLabelRefreshFunction(ParameterStepFlag);
			button_changeLanguage.Enabled = false;
            button_changeUnit.Enabled = false;            
            Button_restore.Enabled = false;
            Button_Unlock.Enabled = false;
            button_lines.Enabled = false;
            Button_port.Enabled = true;
            pageDisplayFlag = 1;//第一个页面是端口设置页面
            this.Text = ("Beltara-Wave 4300B" + sortwareVersion);
            // Both ten-entry code lists start with "FFFF" in every slot.
            hart.extende_device_type_code.pulse = new string[10];
            for (int i = 0; i < hart.extende_device_type_code.pulse.Length; i++)
            {
                hart.extende_device_type_code.pulse[i] = "FFFF";
            }
            hart.extende_device_type_code.guide = new string[10];
            for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
            {
                hart.extende_device_type_code.guide[i] = "FFFF";
            }

            // When the settings file is missing, ten zeros are saved first, so the read below
            // always finds a file; radar_cfg_data must hold at least ten entries.
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + "\\RAYDAR_CFG.ini"))
            {
                radar_cfg_data[0] = 0;
                radar_cfg_data[1] = 0;
                radar_cfg_data[2] = 0;
                radar_cfg_data[3] = 0;
                radar_cfg_data[4] = 0;
                radar_cfg_data[5] = 0;
                radar_cfg_data[6] = 0;
                radar_cfg_data[7] = 0;
                radar_cfg_data[8] = 0;
                radar_cfg_data[9] = 0;
                saveTxtParaMulti(radar_cfg_data);
            }
            readTxtParaMulti(radar_cfg_data);
            // Entry 0 chooses the link, where 1 means HART and any other value means RS-485; entry
            // 1 is the HART address list index.
            com_port_flag = radar_cfg_data[0];
            comboBox_hartAddress_value.SelectedIndex = radar_cfg_data[1];
            // In HART mode the RS-485-only controls are disabled, and in RS-485 mode they are
            // enabled.
            if (com_port_flag == 1)
            {
                button_rs485_enable.Checked = false;
                button_hart_enable.Checked = true;
                Button_Autoconnect.Enabled = false;
                comboBox_485address_value.Enabled = false;
                comboBox_selectBaud.Enabled = false;
                comboBox_selectParity.Enabled = false;
                groupBox10_messageRecord.Enabled = false;
            }
            else
            {
                button_rs485_enable.Checked = true;
                button_hart_enable.Checked = false;
                Button_Autoconnect.Enabled = true;
                comboBox_485address_value.Enabled = true;
                comboBox_selectBaud.Enabled = true;
                comboBox_selectParity.Enabled = true;
                button10_messageRecord.Enabled = true;
            }

            // The click handlers are called with null sender and args, so they must not use
            // either.
            if (radar_type_flag == 1)//导波雷达
            {
                Button_guide_enable_Click(null,null);
            }
            else//脉冲雷达
            {
                Button_pulse_enable_Click(null, null);
            }
            
            // Clears the HART receive and send state and gives each side a fresh 300-byte buffer
            // with its indexes at zero.
            hart.com.rcv_mode = 0;
            hart.com.rcv_buf = new byte[300];
            hart.com.rcv_index = 0;
            hart.com.rcv_cmd = 0;
            hart.com.rcv_sum = 0;
            hart.com.rcv_len = 0;
            hart.com.rcv_sign = 0;
            hart.com.snd_mode = 0;
            hart.com.snd_buf = new byte[300];
            hart.com.snd_w_index = 0;
            hart.com.snd_r_index = 0;
            hart.com.snd_cmd = 0;
            hart.com.snd_sum = 0;
            hart.com.snd_len = 0;

            // Room for 40 integer and 20 float extended variables of the pulse device.
            hart.data_pulse.extend_var_int = new int[40];
            hart.data_pulse.extend_var_float = new float[20];
            hart.slave_addr = 0;
            // Every combo box starts on its first item, and the three fields below are made
            // read-only.
            comboBox_hartAddress_value.SelectedIndex = 0;
            comboBox_hartcom_value.SelectedIndex = 0;
            comboBox_485address_value.SelectedIndex = 0;
            comboBox_selectBaud.SelectedIndex = 0;
            comboBox_selectParity.SelectedIndex = 0;
            comboBox_application_mode_value.Enabled = false;
            textBox_Manufacturer_code_value.Enabled = false;
            textBox_Extende_device_type_code_value.Enabled = false;            
        }
    }
}
