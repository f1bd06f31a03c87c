using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using TorvoLor;
namespace TorvoLor
{
    public partial class Form1
    {
        private void InitializeComponent() { } // 占位：窗体布局
        public bool Hart_WriteFunction_CMD161()
        {
           bool OverallSituation_TX = false;
           byte[] byteBuffer = new byte[60];

            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 0xa1;
            SEND_CMD_show = "写回波距离参数：";

            byteBuffer[0] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_trigger.Text))[3];
            byteBuffer[1] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_trigger.Text))[2];
            byteBuffer[2] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_trigger.Text))[1];
            byteBuffer[3] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_trigger.Text))[0];

            byteBuffer[4] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_trigger.Text))[3];
            byteBuffer[5] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_trigger.Text))[2];
            byteBuffer[6] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_trigger.Text))[1];
            byteBuffer[7] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_trigger.Text))[0];

            byteBuffer[8] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_trigger.Text))[3];
            byteBuffer[9] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_trigger.Text))[2];
            byteBuffer[10] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_trigger.Text))[1];
            byteBuffer[11] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_trigger.Text))[0];

            byteBuffer[12] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_first.Text))[3];
            byteBuffer[13] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_first.Text))[2];
            byteBuffer[14] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_first.Text))[1];
            byteBuffer[15] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_first.Text))[0];

            byteBuffer[16] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_first.Text))[3];
            byteBuffer[17] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_first.Text))[2];
            byteBuffer[18] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_first.Text))[1];
            byteBuffer[19] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_first.Text))[0];

            byteBuffer[20] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_first.Text))[3];
            byteBuffer[21] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_first.Text))[2];
            byteBuffer[22] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_first.Text))[1];
            byteBuffer[23] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_first.Text))[0];

            byteBuffer[24] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_second.Text))[3];
            byteBuffer[25] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_second.Text))[2];
            byteBuffer[26] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_second.Text))[1];
            byteBuffer[27] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_second.Text))[0];

            byteBuffer[28] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_second.Text))[3];
            byteBuffer[29] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_second.Text))[2];
            byteBuffer[30] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_second.Text))[1];
            byteBuffer[31] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_second.Text))[0];

            byteBuffer[32] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_second.Text))[3];
            byteBuffer[33] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_second.Text))[2];
            byteBuffer[34] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_second.Text))[1];
            byteBuffer[35] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_second.Text))[0];

            byteBuffer[36] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_third.Text))[3];
            byteBuffer[37] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_third.Text))[2];
            byteBuffer[38] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_third.Text))[1];
            byteBuffer[39] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_third.Text))[0];

            byteBuffer[40] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_third.Text))[3];
            byteBuffer[41] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_third.Text))[2];
            byteBuffer[42] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_third.Text))[1];
            byteBuffer[43] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_third.Text))[0];

            byteBuffer[44] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_third.Text))[3];
            byteBuffer[45] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_third.Text))[2];
            byteBuffer[46] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_third.Text))[1];
            byteBuffer[47] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_third.Text))[0];

            byteBuffer[48] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_object.Text))[3];
            byteBuffer[49] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_object.Text))[2];
            byteBuffer[50] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_object.Text))[1];
            byteBuffer[51] = BT.FloatToHex(Convert.ToSingle(textBox_start_position_value_object.Text))[0];

            byteBuffer[52] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_object.Text))[3];
            byteBuffer[53] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_object.Text))[2];
            byteBuffer[54] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_object.Text))[1];
            byteBuffer[55] = BT.FloatToHex(Convert.ToSingle(textBox_end_position_value_object.Text))[0];

            byteBuffer[56] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_object.Text))[3];
            byteBuffer[57] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_object.Text))[2];
            byteBuffer[58] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_object.Text))[1];
            byteBuffer[59] = BT.FloatToHex(Convert.ToSingle(textBox_normal_position_value_object.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show,byteBuffer);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12]>0x02)
                {
                    textBox_start_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBox_start_position_value_trigger.BackColor = SystemColors.Window;

                    textBox_end_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_end_position_value_trigger.BackColor = SystemColors.Window;

                    textBox_normal_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_normal_position_value_trigger.BackColor = SystemColors.Window;

                    textBox_start_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_start_position_value_first.BackColor = SystemColors.Window;

                    textBox_end_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_end_position_value_first.BackColor = SystemColors.Window;

                    textBox_normal_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_normal_position_value_first.BackColor = SystemColors.Window;

                    textBox_start_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                    textBox_start_position_value_second.BackColor = SystemColors.Window;

                    textBox_end_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_end_position_value_second.BackColor = SystemColors.Window;


                    textBox_normal_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                    textBox_normal_position_value_second.BackColor = SystemColors.Window;

                    textBox_start_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                    textBox_start_position_value_third.BackColor = SystemColors.Window;

                    textBox_end_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 55 ).ToString(floatDisplayLength);
                    textBox_end_position_value_third.BackColor = SystemColors.Window;

                    textBox_normal_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
                    textBox_normal_position_value_third.BackColor = SystemColors.Window;

                    textBox_start_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
                    textBox_start_position_value_object.BackColor = SystemColors.Window;


                    textBox_end_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 67).ToString(floatDisplayLength);
                    textBox_end_position_value_object.BackColor = SystemColors.Window;

                    textBox_normal_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 71).ToString(floatDisplayLength);
                    textBox_normal_position_value_object.BackColor = SystemColors.Window;

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public bool Hart_WriteFunction_CMD163()
        {
            bool OverallSituation_TX = false;
            byte[] byteBuffer = new byte[0];
            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 0xa3;
            SEND_CMD_show = "写入尾部设置参数：";
            byteBuffer = new byte[36];
            

            byteBuffer[0] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_left_value.Text))[3];
            byteBuffer[1] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_left_value.Text))[2];
            byteBuffer[2] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_left_value.Text))[1];
            byteBuffer[3] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_left_value.Text))[0];

            byteBuffer[4] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_right_value.Text))[3];
            byteBuffer[5] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_right_value.Text))[2];
            byteBuffer[6] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_right_value.Text))[1];
            byteBuffer[7] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_right_value.Text))[0];

            byteBuffer[8] = Convert.ToByte(comboBox_tail_control_value.SelectedIndex);
            byteBuffer[9] = Convert.ToByte(comboBox_judgement_method_value.SelectedIndex);
            byteBuffer[10] = Convert.ToByte(comboBox_bottom_settings_value.SelectedIndex);
            byteBuffer[11] = 0x00;

            byteBuffer[12] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_position_value.Text))[3];
            byteBuffer[13] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_position_value.Text))[2];
            byteBuffer[14] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_position_value.Text))[1];
            byteBuffer[15] = BT.FloatToHex(Convert.ToSingle(textBox_end_wave_position_value.Text))[0];

            byteBuffer[16] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_1_value.Text))[3];
            byteBuffer[17] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_1_value.Text))[2];
            byteBuffer[18] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_1_value.Text))[1];
            byteBuffer[19] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_1_value.Text))[0];

            byteBuffer[20] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_2_value.Text))[3];
            byteBuffer[21] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_2_value.Text))[2];
            byteBuffer[22] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_2_value.Text))[1];
            byteBuffer[23] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_2_value.Text))[0];

            byteBuffer[24] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_3_value.Text))[3];
            byteBuffer[25] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_3_value.Text))[2];
            byteBuffer[26] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_3_value.Text))[1];
            byteBuffer[27] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_3_value.Text))[0];

            byteBuffer[28] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_4_value.Text))[3];
            byteBuffer[29] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_4_value.Text))[2];
            byteBuffer[30] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_4_value.Text))[1];
            byteBuffer[31] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_4_value.Text))[0];

            byteBuffer[32] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_5_value.Text))[3];
            byteBuffer[33] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_5_value.Text))[2];
            byteBuffer[34] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_5_value.Text))[1];
            byteBuffer[35] = BT.FloatToHex(Convert.ToSingle(textBox_parameter_5_value.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, byteBuffer);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    comboBox_tail_control_value.SelectedIndex = serialconnect.currentReciveBuffer[23];
                    comboBox_tail_control_value.BackColor = SystemColors.Window;

                    comboBox_judgement_method_value.SelectedIndex = serialconnect.currentReciveBuffer[24];
                    comboBox_judgement_method_value.BackColor = SystemColors.Window;


                    comboBox_bottom_settings_value.SelectedIndex = serialconnect.currentReciveBuffer[25];
                    comboBox_bottom_settings_value.BackColor = SystemColors.Window;


                    hart.data_guide.system_set.coda_wave.end_wave_left = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                    textBox_end_wave_left_value.Text = hart.data_guide.system_set.coda_wave.end_wave_left.ToString(floatDisplayLength);
                    textBox_end_wave_left_value.BackColor = SystemColors.Window;



                    hart.data_guide.system_set.coda_wave.end_wave_right = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19);
                    textBox_end_wave_right_value.Text = hart.data_guide.system_set.coda_wave.end_wave_right.ToString(floatDisplayLength);
                    textBox_end_wave_right_value.BackColor = SystemColors.Window;

                    hart.data_guide.system_set.coda_wave.end_wave_position = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27 );
                    textBox_end_wave_position_value.Text = hart.data_guide.system_set.coda_wave.end_wave_position.ToString(floatDisplayLength);
                    textBox_end_wave_position_value.BackColor = SystemColors.Window;

                    textBox_parameter_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31) .ToString(floatDisplayLength);
                    textBox_parameter_1_value.BackColor = SystemColors.Window;

                    textBox_parameter_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_parameter_2_value.BackColor = SystemColors.Window;

                    textBox_parameter_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                    textBox_parameter_3_value.BackColor = SystemColors.Window;

                    textBox_parameter_4_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_parameter_4_value.BackColor = SystemColors.Window;

                    textBox_parameter_5_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                    textBox_parameter_5_value.BackColor = SystemColors.Window;

                    return true;
                }
                else
                {

                    return false;
                }
            }
            else
            {

                return false;
            }
        }
        public bool Hart_WriteFunction_CMD165()
        {
            bool OverallSituation_TX = false;
            byte[] byteBuffer = new byte[0];
            SEND_CMD_index = SEND_CMD_index + 1;
            SEND_CMD_code = 0xa5;
            SEND_CMD_show = "写入界面距离系数:";
            byteBuffer = new byte[40];

            byteBuffer[0] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value.Text))[3];
            byteBuffer[1] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value.Text))[2];
            byteBuffer[2] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value.Text))[1];
            byteBuffer[3] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value.Text))[0];

            byteBuffer[4] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value.Text))[3];
            byteBuffer[5] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value.Text))[2];
            byteBuffer[6] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value.Text))[1];
            byteBuffer[7] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value.Text))[0];

            byteBuffer[8] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value.Text))[3];
            byteBuffer[9] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value.Text))[2];
            byteBuffer[10] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value.Text))[1];
            byteBuffer[11] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value.Text))[0];

            byteBuffer[12] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value.Text))[3];
            byteBuffer[13] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value.Text))[2];
            byteBuffer[14] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value.Text))[1];
            byteBuffer[15] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value.Text))[0];

            byteBuffer[16] = BT.FloatToHex(Convert.ToSingle(textBox_zero_correction_value_interface.Text))[3];
            byteBuffer[17] = BT.FloatToHex(Convert.ToSingle(textBox_zero_correction_value_interface.Text))[2];
            byteBuffer[18] = BT.FloatToHex(Convert.ToSingle(textBox_zero_correction_value_interface.Text))[1];
            byteBuffer[19] = BT.FloatToHex(Convert.ToSingle(textBox_zero_correction_value_interface.Text))[0];

            byteBuffer[20] = BT.FloatToHex(Convert.ToSingle(textBox_scale_correction_value_interface.Text))[3];
            byteBuffer[21] = BT.FloatToHex(Convert.ToSingle(textBox_scale_correction_value_interface.Text))[2];
            byteBuffer[22] = BT.FloatToHex(Convert.ToSingle(textBox_scale_correction_value_interface.Text))[1];
            byteBuffer[23] = BT.FloatToHex(Convert.ToSingle(textBox_scale_correction_value_interface.Text))[0];

            byteBuffer[24] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value_interface.Text))[3];
            byteBuffer[25] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value_interface.Text))[2];
            byteBuffer[26] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value_interface.Text))[1];
            byteBuffer[27] = BT.FloatToHex(Convert.ToSingle(textBox_factory_bias_value_interface.Text))[0];

            byteBuffer[28] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value_interface.Text))[3];
            byteBuffer[29] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value_interface.Text))[2];
            byteBuffer[30] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value_interface.Text))[1];
            byteBuffer[31] = BT.FloatToHex(Convert.ToSingle(textBox_scale_compensation_value_interface.Text))[0];

            byteBuffer[32] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value_interface.Text))[3];
            byteBuffer[33] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value_interface.Text))[2];
            byteBuffer[34] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value_interface.Text))[1];
            byteBuffer[35] = BT.FloatToHex(Convert.ToSingle(textBox_phase_compensation_value_interface.Text))[0];

            byteBuffer[36] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value_interface.Text))[3];
            byteBuffer[37] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value_interface.Text))[2];
            byteBuffer[38] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value_interface.Text))[1];
            byteBuffer[39] = BT.FloatToHex(Convert.ToSingle(textBox_position_compensation_value_interface.Text))[0];

            OverallSituation_TX = serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, byteBuffer);

            if (OverallSituation_TX == true)
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 0x02)
                {
                    textBox_factory_bias_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                    textBox_factory_bias_value.BackColor = SystemColors.Window;

                    textBox_scale_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                    textBox_scale_compensation_value.BackColor = SystemColors.Window;

                    textBox_phase_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                    textBox_phase_compensation_value.BackColor = SystemColors.Window;

                    textBox_position_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                    textBox_position_compensation_value.BackColor = SystemColors.Window;

                    textBox_zero_correction_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                    textBox_zero_correction_value_interface.BackColor = SystemColors.Window;

                    textBox_scale_correction_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                    textBox_scale_correction_value_interface.BackColor = SystemColors.Window;

                    textBox_factory_bias_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                    textBox_factory_bias_value_interface.BackColor = SystemColors.Window;

                    textBox_scale_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                    textBox_scale_compensation_value_interface.BackColor = SystemColors.Window;

                    textBox_phase_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                    textBox_phase_compensation_value_interface.BackColor = SystemColors.Window;

                    textBox_position_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                    textBox_position_compensation_value_interface.BackColor = SystemColors.Window;



                    return true;
                }
                else
                {

                    return false;
                }
            }
            else
            {

                return false;
            }
        }

    }
}
