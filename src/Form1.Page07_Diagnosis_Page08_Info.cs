/*
 * Drives two pages of the form: a diagnostics grid that shows 50 numbered float values per page
 * across up to five pages, and an information page with manufacture date, serial number, model,
 * version and tag. Each read routine queues its work with Task.Run but runs its whole body on the
 * UI thread through Invoke. While it talks to the device it stops timer1 and raises MultiReadFlag,
 * and it restores both afterwards. When com_port_flag is 1 the reads go through the
 * Hart_ReadFunction_CMD routines. Otherwise the code builds register requests with
 * readByteArrayGenerate, sends them with ReadBufferSendFunction, polls rs485_com_rcv_sign and
 * decodes serialconnect.currentReciveBuffer from byte offset 3. ParameterStepFlag selects the
 * diagnostics page that is read, and pageLabelRefreshFunction writes the index numbers beside the
 * values.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Writes the index labels for one 50-value page: label_positionK gets number × 50 + K as
        /// three zero-padded digits. For number 3, label_position7 shows 150 + 7 = "157". Only
        /// numbers 0 to 4 are handled; any other value matches no case and leaves every label as it
        /// was. The values beside these labels come from pageValueRefreshFunction, which picks its
        /// page from ParameterStepFlag rather than from this parameter.
        /// </summary>
        private void pageLabelRefreshFunction(int number)
        {
            switch (number)
            {
                // Page 0 shows indices 000 to 049. The first label of each case is number × 50, so
                // page 1 starts at 050 and page 2 at 100.
                case 0:
                    label_position0.Text = "000";
                    label_position1.Text = "001";
                    label_position2.Text = "002";
                    label_position3.Text = "003";
                    label_position4.Text = "004";
                    label_position5.Text = "005";
                    label_position6.Text = "006";
                    label_position7.Text = "007";
                    label_position8.Text = "008";
                    label_position9.Text = "009";
                    label_position10.Text = "010";
                    label_position11.Text = "011";
                    label_position12.Text = "012";
                    label_position13.Text = "013";
                    label_position14.Text = "014";
                    label_position15.Text = "015";
                    label_position16.Text = "016";
                    label_position17.Text = "017";
                    label_position18.Text = "018";
                    label_position19.Text = "019";
                    label_position20.Text = "020";
                    label_position21.Text = "021";
                    label_position22.Text = "022";
                    label_position23.Text = "023";
                    label_position24.Text = "024";
                    label_position25.Text = "025";
                    label_position26.Text = "026";
                    label_position27.Text = "027";
                    label_position28.Text = "028";
                    label_position29.Text = "029";
                    label_position30.Text = "030";
                    label_position31.Text = "031";
                    label_position32.Text = "032";
                    label_position33.Text = "033";
                    label_position34.Text = "034";
                    label_position35.Text = "035";
                    label_position36.Text = "036";
                    label_position37.Text = "037";
                    label_position38.Text = "038";
                    label_position39.Text = "039";
                    label_position40.Text = "040";
                    label_position41.Text = "041";
                    label_position42.Text = "042";
                    label_position43.Text = "043";
                    label_position44.Text = "044";
                    label_position45.Text = "045";
                    label_position46.Text = "046";
                    label_position47.Text = "047";
                    label_position48.Text = "048";
                    label_position49.Text = "049";
                    break;
                // Page 1 continues the numbering at 050, matching the second block of values read
                // from registers 1100 and 1150.
                case 1:
                    label_position0.Text = "050";
                    label_position1.Text = "051";
                    label_position2.Text = "052";
                    label_position3.Text = "053";
                    label_position4.Text = "054";
                    label_position5.Text = "055";
                    label_position6.Text = "056";
                    label_position7.Text = "057";
                    label_position8.Text = "058";
                    label_position9.Text = "059";
                    label_position10.Text = "060";
                    label_position11.Text = "061";
                    label_position12.Text = "062";
                    label_position13.Text = "063";
                    label_position14.Text = "064";
                    label_position15.Text = "065";
                    label_position16.Text = "066";
                    label_position17.Text = "067";
                    label_position18.Text = "068";
                    label_position19.Text = "069";
                    label_position20.Text = "070";
                    label_position21.Text = "071";
                    label_position22.Text = "072";
                    label_position23.Text = "073";
                    label_position24.Text = "074";
                    label_position25.Text = "075";
                    label_position26.Text = "076";
                    label_position27.Text = "077";
                    label_position28.Text = "078";
                    label_position29.Text = "079";
                    label_position30.Text = "080";
                    label_position31.Text = "081";
                    label_position32.Text = "082";
                    label_position33.Text = "083";
                    label_position34.Text = "084";
                    label_position35.Text = "085";
                    label_position36.Text = "086";
                    label_position37.Text = "087";
                    label_position38.Text = "088";
                    label_position39.Text = "089";
                    label_position40.Text = "090";
                    label_position41.Text = "091";
                    label_position42.Text = "092";
                    label_position43.Text = "093";
                    label_position44.Text = "094";
                    label_position45.Text = "095";
                    label_position46.Text = "096";
                    label_position47.Text = "097";
                    label_position48.Text = "098";
                    label_position49.Text = "099";
                    break;
                case 2:
                    label_position0.Text = "100";
                    label_position1.Text = "101";
                    label_position2.Text = "102";
                    label_position3.Text = "103";
                    label_position4.Text = "104";
                    label_position5.Text = "105";
                    label_position6.Text = "106";
                    label_position7.Text = "107";
                    label_position8.Text = "108";
                    label_position9.Text = "109";
                    label_position10.Text = "110";
                    label_position11.Text = "111";
                    label_position12.Text = "112";
                    label_position13.Text = "113";
                    label_position14.Text = "114";
                    label_position15.Text = "115";
                    label_position16.Text = "116";
                    label_position17.Text = "117";
                    label_position18.Text = "118";
                    label_position19.Text = "119";
                    label_position20.Text = "120";
                    label_position21.Text = "121";
                    label_position22.Text = "122";
                    label_position23.Text = "123";
                    label_position24.Text = "124";
                    label_position25.Text = "125";
                    label_position26.Text = "126";
                    label_position27.Text = "127";
                    label_position28.Text = "128";
                    label_position29.Text = "129";
                    label_position30.Text = "130";
                    label_position31.Text = "131";
                    label_position32.Text = "132";
                    label_position33.Text = "133";
                    label_position34.Text = "134";
                    label_position35.Text = "135";
                    label_position36.Text = "136";
                    label_position37.Text = "137";
                    label_position38.Text = "138";
                    label_position39.Text = "139";
                    label_position40.Text = "140";
                    label_position41.Text = "141";
                    label_position42.Text = "142";
                    label_position43.Text = "143";
                    label_position44.Text = "144";
                    label_position45.Text = "145";
                    label_position46.Text = "146";
                    label_position47.Text = "147";
                    label_position48.Text = "148";
                    label_position49.Text = "149";
                    break;
                case 3:
                    label_position0.Text = "150";
                    label_position1.Text = "151";
                    label_position2.Text = "152";
                    label_position3.Text = "153";
                    label_position4.Text = "154";
                    label_position5.Text = "155";
                    label_position6.Text = "156";
                    label_position7.Text = "157";
                    label_position8.Text = "158";
                    label_position9.Text = "159";
                    label_position10.Text = "160";
                    label_position11.Text = "161";
                    label_position12.Text = "162";
                    label_position13.Text = "163";
                    label_position14.Text = "164";
                    label_position15.Text = "165";
                    label_position16.Text = "166";
                    label_position17.Text = "167";
                    label_position18.Text = "168";
                    label_position19.Text = "169";
                    label_position20.Text = "170";
                    label_position21.Text = "171";
                    label_position22.Text = "172";
                    label_position23.Text = "173";
                    label_position24.Text = "174";
                    label_position25.Text = "175";
                    label_position26.Text = "176";
                    label_position27.Text = "177";
                    label_position28.Text = "178";
                    label_position29.Text = "179";
                    label_position30.Text = "180";
                    label_position31.Text = "181";
                    label_position32.Text = "182";
                    label_position33.Text = "183";
                    label_position34.Text = "184";
                    label_position35.Text = "185";
                    label_position36.Text = "186";
                    label_position37.Text = "187";
                    label_position38.Text = "188";
                    label_position39.Text = "189";
                    label_position40.Text = "190";
                    label_position41.Text = "191";
                    label_position42.Text = "192";
                    label_position43.Text = "193";
                    label_position44.Text = "194";
                    label_position45.Text = "195";
                    label_position46.Text = "196";
                    label_position47.Text = "197";
                    label_position48.Text = "198";
                    label_position49.Text = "199";
                    break;
                // Page 4 holds indices 200 to 249. The page-button rules in
                // pageValueRefreshFunction leave next-page enabled up to this page only when
                // radar_type_flag is 1.
                case 4:
                    label_position0.Text = "200";
                    label_position1.Text = "201";
                    label_position2.Text = "202";
                    label_position3.Text = "203";
                    label_position4.Text = "204";
                    label_position5.Text = "205";
                    label_position6.Text = "206";
                    label_position7.Text = "207";
                    label_position8.Text = "208";
                    label_position9.Text = "209";
                    label_position10.Text = "210";
                    label_position11.Text = "211";
                    label_position12.Text = "212";
                    label_position13.Text = "213";
                    label_position14.Text = "214";
                    label_position15.Text = "215";
                    label_position16.Text = "216";
                    label_position17.Text = "217";
                    label_position18.Text = "218";
                    label_position19.Text = "219";
                    label_position20.Text = "220";
                    label_position21.Text = "221";
                    label_position22.Text = "222";
                    label_position23.Text = "223";
                    label_position24.Text = "224";
                    label_position25.Text = "225";
                    label_position26.Text = "226";
                    label_position27.Text = "227";
                    label_position28.Text = "228";
                    label_position29.Text = "229";
                    label_position30.Text = "230";
                    label_position31.Text = "231";
                    label_position32.Text = "232";
                    label_position33.Text = "233";
                    label_position34.Text = "234";
                    label_position35.Text = "235";
                    label_position36.Text = "236";
                    label_position37.Text = "237";
                    label_position38.Text = "238";
                    label_position39.Text = "239";
                    label_position40.Text = "240";
                    label_position41.Text = "241";
                    label_position42.Text = "242";
                    label_position43.Text = "243";
                    label_position44.Text = "244";
                    label_position45.Text = "245";
                    label_position46.Text = "246";
                    label_position47.Text = "247";
                    label_position48.Text = "248";
                    label_position49.Text = "249";
                    break;
            }
        }
        /// <summary>
        /// Refresh-button handler. It clears the diagnostic refresh_flag and refresh_cnt, then
        /// rereads the current page. When the port is open, pageValueRefreshFunction sets
        /// refresh_flag back to 1 at the end of either port path, so a 0 here marks a read still in
        /// progress.
        /// </summary>
        private void button_groupbox7_refresh_Click(object sender, EventArgs e)
        {
            hart.data_guide.system_diagnostic.refresh_flag = 0;
            hart.data_guide.system_diagnostic.refresh_cnt = 0;
            pageValueRefreshFunction();
        }

        /// <summary>
        /// Reads the 50 values of the page selected by ParameterStepFlag into label_value_position0
        /// to 49. The page buttons are disabled during the read, re-enabled afterwards, and then
        /// disabled again at the first and last page. When serialConnect.COM is closed, nothing is
        /// read and only the page-choice and colour calls at the end run.
        /// </summary>
        private void pageValueRefreshFunction()
        {
            // timer2_cnt is cleared synchronously, before the queued work starts.
            timer2_cnt = 0;
                // Holds the request for the current half-page; the second switch overwrites the
                // first request before it is sent.
                byte[] page_send_buffer = null;
                // Task.Run only hands the call off. Invoke marshals the whole body back onto the
                // UI thread, so every control update and every delay_ms below runs there, and the
                // worker task waits until the body has finished.
                Task.Run(() => {
                    this.Invoke(new EventHandler((c, e) =>
                    {
                        // Page-choice buttons are disabled first and re-enabled at the end whether
                        // or not the port is open.
                        buttonPageChooseEnableFunction(false);
                        if (serialConnect.COM.IsOpen)
                        {
                            // These four controls are re-enabled only inside this open-port
                            // branch, after the read and its cleanup.
                            button_groupbox7_perpage.Enabled = false;
                            button_groupbox7_nextpage.Enabled = false;
                            button_groupbox7_refresh.Enabled = false;
                            button_switch_echo.Enabled = false;
                            // timer1 is stopped before any request and restarted only after the
                            // read. The DELAY_500 pause comes between stopping it and sending the
                            // first request.
                            timer1.Stop();
                            serialconnect.delay_ms(DELAY_500);
                            // MultiReadFlag stays true from here until the cleanup below, which
                            // clears it just before timer1 restarts.
                            MultiReadFlag = true;
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Read diagnostics data!");
                            // A com_port_flag of 1 selects the HART path, a single CMD9 read. Any
                            // other value uses the two register requests in the else branch.
                            if (com_port_flag == 1)
                            {
                                // In the HART path the progress bar uses RCV_DELAY_CNT as its
                                // maximum. It shows 0 before and after CMD9, then is hidden at
                                // full value after a 100 ms pause.
                                progressBarDisplay(RCV_DELAY_CNT, 0, Form1.DisplayStatus.Display);
                                Hart_ReadFunction_CMD9();
                                progressBarDisplay(RCV_DELAY_CNT, 0, Form1.DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                                progressBarDisplay(RCV_DELAY_CNT, RCV_DELAY_CNT, Form1.DisplayStatus.NotDisplay);
                                // This branch writes no value label itself; it only marks the read
                                // as done in refresh_flag.
                                hart.data_guide.system_diagnostic.refresh_flag = 1;
                            }
                            else
                            {
                                // In this path the progress bar runs on a 0 to 100 scale. The
                                // first poll loop advances it from 0, the second from
                                // RCV_DELAY_CNT, and it ends at 100 before being hidden.
                                progressBarDisplay(100, 0, Form1.DisplayStatus.Display);
                                // The register protocol reads a 50-value page as two requests of
                                // 25 values. The first request starts at register 1000 + 100 ×
                                // page, so page 2 starts at 1200. Pages 0 to 3 are shown for every
                                // radar, page 4 (values 200 to 249) only for radar_type_flag 1.
                                switch (ParameterStepFlag)
                                {
                                    case 0:
                                        // readByteArrayGenerate gets the start register and
                                        // RCV_DELAY_CNT as its second argument, the same constant
                                        // that bounds the poll loops below. Each case also logs
                                        // the request as hex to the console.
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1000, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量1-25，(1000, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 1:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1100, RCV_DELAY_CNT);    
                                        Console.WriteLine("\r\n读取性能变量51-75，(1100, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 2:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1200, RCV_DELAY_CNT);    
                                        Console.WriteLine("\r\n读取性能变量101-125，(1200, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 3:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1300, RCV_DELAY_CNT);    
                                        Console.WriteLine("\r\n读取性能变量151-175，(1300, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 4:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1400, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量201-225，(1400, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                }

                                // Sends the first half-page request; its reply is detected by
                                // polling rs485_com_rcv_sign, not by a return value.
                                serialconnect.ReadBufferSendFunction(page_send_buffer);
                                // Waits up to RCV_DELAY_CNT × 100 ms and leaves as soon as
                                // rs485_com_rcv_sign is 1. On a timeout the loop simply ends, and
                                // the check below skips decoding.
                                for (int i = 0; i < RCV_DELAY_CNT; i++)
                                {
                                    progressBarDisplay(100, i, Form1.DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                    if (rs485_com_rcv_sign == 1)
                                        break;
                                }
                                // Decoding happens only when a reply arrived; otherwise
                                // label_value_position0 to 24 keep the text they had before this
                                // refresh.
                                if (rs485_com_rcv_sign == 1)
                                {
                                    // Each value is a 4-byte float read with ByteArrayToFloatLimit
                                    // and formatted with floatDisplayLength. The first value
                                    // starts at byte 3 and value K at 3 + 4 × K, so value 10 is at
                                    // 43 and value 24 occupies bytes 99 to 102.
                                    label_value_position0.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);      // 读取数据
                                    label_value_position1.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                    label_value_position2.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);
                                    label_value_position3.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                                    label_value_position4.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                                    label_value_position5.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
                                    label_value_position6.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                                    label_value_position7.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                                    label_value_position8.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                                    label_value_position9.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                                    label_value_position10.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                                    label_value_position11.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                                    label_value_position12.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                                    label_value_position13.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
                                    label_value_position14.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
                                    label_value_position15.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
                                    label_value_position16.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 67).ToString(floatDisplayLength);
                                    label_value_position17.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 71).ToString(floatDisplayLength);
                                    label_value_position18.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 75).ToString(floatDisplayLength);
                                    label_value_position19.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 79).ToString(floatDisplayLength);
                                    label_value_position20.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 83).ToString(floatDisplayLength);
                                    label_value_position21.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 87).ToString(floatDisplayLength);
                                    label_value_position22.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 91).ToString(floatDisplayLength);
                                    label_value_position23.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 95).ToString(floatDisplayLength);
                                    label_value_position24.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 99).ToString(floatDisplayLength);
                                }
                                // Progress is pinned at RCV_DELAY_CNT before the second request,
                                // whether or not the first poll ended early.
                                progressBarDisplay(100, RCV_DELAY_CNT, Form1.DisplayStatus.Display);
                                // Second half-page: the start register is 50 above the first
                                // request's, so page 3 reads 1300 and then 1350, and page 0 reads
                                // 1000 and then 1050.
                                switch (ParameterStepFlag)
                                {
                                    case 0:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1050, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量26-50，(1050, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 1:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1150, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量76-100，(1150, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 2:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1250, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量126-150，(1250, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 3:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1350, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量176-200，(1350, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                    case 4:
                                        page_send_buffer = serialconnect.readByteArrayGenerate(1450, RCV_DELAY_CNT);
                                        Console.WriteLine("\r\n读取性能变量226-250，(1450, 50):" + BT.ByteArrayToHexString(page_send_buffer));
                                        break;
                                }
                                // Sends the second request with the same transport; the same
                                // rs485_com_rcv_sign flag signals its reply.
                                serialconnect.ReadBufferSendFunction(page_send_buffer);
                                // Same bounded wait as the first half, but the progress value
                                // continues from RCV_DELAY_CNT, so the bar keeps rising instead of
                                // restarting.
                                for (int i = 0; i < RCV_DELAY_CNT; i++)
                                {
                                    progressBarDisplay(100, RCV_DELAY_CNT + i, Form1.DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                    if (rs485_com_rcv_sign == 1)
                                        break;
                                }
                                // The second reply is decoded with the same layout as the first.
                                // label_value_position(25 + K) takes the float at 3 + 4 × K, so
                                // label 30 reads offset 23 and label 49 reads offset 99.
                                if (rs485_com_rcv_sign == 1)
                                {
                                    label_value_position25.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                    label_value_position26.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                    label_value_position27.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);
                                    label_value_position28.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
                                    label_value_position29.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
                                    label_value_position30.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);      // 读取数据
                                    label_value_position31.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
                                    label_value_position32.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
                                    label_value_position33.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
                                    label_value_position34.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
                                    label_value_position35.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
                                    label_value_position36.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
                                    label_value_position37.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
                                    label_value_position38.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
                                    label_value_position39.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
                                    label_value_position40.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
                                    label_value_position41.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 67).ToString(floatDisplayLength);
                                    label_value_position42.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 71).ToString(floatDisplayLength);      // 读取数据
                                    label_value_position43.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 75).ToString(floatDisplayLength);
                                    label_value_position44.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 79).ToString(floatDisplayLength);
                                    label_value_position45.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 83).ToString(floatDisplayLength);
                                    label_value_position46.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 87).ToString(floatDisplayLength);
                                    label_value_position47.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 91).ToString(floatDisplayLength);
                                    label_value_position48.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 95).ToString(floatDisplayLength);
                                    label_value_position49.Text = BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 99).ToString(floatDisplayLength);
                                }
                                // The bar is shown full for DELAY_500 and then hidden.
                                progressBarDisplay(100, 100, Form1.DisplayStatus.Display);
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(100, 100, Form1.DisplayStatus.NotDisplay);
                                // refresh_flag is set to 1 whether or not either reply arrived.
                                hart.data_guide.system_diagnostic.refresh_flag = 1;
                            }
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // Cleanup runs after both port paths, but only while the port is open:
                        // MultiReadFlag is cleared, timer1 restarted and the four controls
                        // re-enabled.
                        MultiReadFlag = false;
                        timer1.Start();
                                button_groupbox7_perpage.Enabled = true;
                                button_groupbox7_nextpage.Enabled = true;
                                button_groupbox7_refresh.Enabled = true;
                                button_switch_echo.Enabled = true;
                                // Page limits: previous-page stays disabled when ParameterStepFlag
                                // is 0 or below.
                                if (!(ParameterStepFlag > 0))
                                {
                                    button_groupbox7_perpage.Enabled = false;
                                }
                                // Next-page is disabled from page 4 when radar_type_flag is 1 and
                                // from page 3 otherwise. So on page 3, next-page stays enabled
                                // only for radar_type_flag 1, matching the fifth case in the
                                // switches above.
                                if (radar_type_flag == 1)
                                {
                                    if (!(ParameterStepFlag < 4))
                                    {
                                        button_groupbox7_nextpage.Enabled = false;
                                    }
                                }
                                else
                                {
                                    if (!(ParameterStepFlag < 3))
                                    {
                                        button_groupbox7_nextpage.Enabled = false;
                                    }
                                }

                            }
                            // These two calls run even when the port is closed. The colour call
                            // passes 7 here, while the information-page reader passes 8.
                            buttonPageChooseEnableFunction(true);
                            buttonColorChangeFunction(7);
                    }));
                });
        }


        /// <summary>
        /// Upload-button handler; all the work is in the read function below.
        /// </summary>
        private void button_distance_after_compensation_upload_Click(object sender, EventArgs e)
        {
            button_distance_after_compensation_upload_readFunction();
        }


        /// <summary>
        /// Reads the distance-after-compensation data through the same Task.Run and Invoke pattern,
        /// so the body runs on the UI thread. Only the HART path sends anything, a CMD184 read.
        /// With any other com_port_flag the open-port branch still stops timer1, waits DELAY_500,
        /// writes the log lines and restarts the timer, but sends no request.
        /// </summary>
        private void button_distance_after_compensation_upload_readFunction()
        {
                Task.Run(() => {
                    this.Invoke(new EventHandler((c, e) =>
                    {
                        buttonPageChooseEnableFunction(false);
                        if (serialConnect.COM.IsOpen)
                        {
                            // Echo upload and the performance switch are disabled for the read and
                            // re-enabled inside the same open-port branch.
                            button_Echo_upload.Enabled = false;
                            button_switch_performance.Enabled = false;
                            timer1.Stop();
                            // The DELAY_500 pause follows the timer stop and comes before
                            // MultiReadFlag is raised.
                            serialconnect.delay_ms(DELAY_500);
                            MultiReadFlag = true;
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Read system data!");
                            if (com_port_flag == 1)
                            {
                                // The progress bar uses a maximum of SEND_CMD_CNT = 3, and
                                // SEND_CMD_index starts at 0. This method does not advance the
                                // index itself, so the bar position after CMD184 is whatever
                                // SEND_CMD_index holds then.
                                SEND_CMD_CNT = 3;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                Hart_ReadFunction_CMD184();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                // The bar stays visible for DELAY_500 before it is hidden.
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.NotDisplay);
                            }
                        // Logging, MultiReadFlag and timer1 cleanup run for both com_port_flag
                        // values as long as the port is open.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                            button_Echo_upload.Enabled = true;
                            button_switch_performance.Enabled = true;
                        }
                        // Run whether or not the port is open. The colour call passes 7, the same
                        // value as the diagnostics reader.
                        buttonPageChooseEnableFunction(true);
                        buttonColorChangeFunction(7);
                    }));
                });
        }
        /// <summary>
        /// Display refresh for the information page; it performs the same read as the upload
        /// button.
        /// </summary>
        private void groupbox8_pageDisplay_Refresh()
        {
            button_groupbox8_upload_ReadAndAnalysisFunction();
        }

        /// <summary>
        /// Upload-button handler for the information page; it shares the read routine with
        /// groupbox8_pageDisplay_Refresh.
        /// </summary>
        private void button_groupbox8_upload_Click(object sender, EventArgs e)
        {
            button_groupbox8_upload_ReadAndAnalysisFunction();
        }
        /// <summary>
        /// Reads the information-page fields on the UI thread through Invoke. With com_port_flag 1
        /// it issues HART commands 252, 254 and 13, in that order. Otherwise it sends three
        /// register requests and fills the text boxes from each reply. A box's BackColor is set to
        /// SystemColors.Window only when its reply arrived, so after a timeout the box keeps its
        /// previous text and colour.
        /// </summary>
        private void button_groupbox8_upload_ReadAndAnalysisFunction()
        {
                Task.Run(() => {
                    this.Invoke(new EventHandler((c, e) =>
                    {
                        buttonPageChooseEnableFunction(false);
                        if (serialConnect.COM.IsOpen)
                        {
                            // Only the upload button is disabled here, and it is re-enabled inside
                            // the same open-port branch.
                            button_groupbox8_upload.Enabled = false;
                            timer1.Stop();
                            serialconnect.delay_ms(DELAY_500);
                            MultiReadFlag = true;
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Read information data!");
                            if (com_port_flag == 1)
                            {
                                // The progress scale is SEND_CMD_CNT = 3 for the three commands.
                                // SEND_CMD_index is reset to 0 and is not advanced by this method.
                                SEND_CMD_CNT = 3;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                // The three commands run back to back, with the progress bar
                                // redrawn after each one and hidden after a final DELAY_500.
                                Hart_ReadFunction_CMD252();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                Hart_ReadFunction_CMD254();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                Hart_ReadFunction_CMD13();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.Display);
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, Form1.DisplayStatus.NotDisplay);
                            }
                            else
                            {
                                // Register-path progress uses a 25-step scale. Steps 0–9 cover the
                                // first wait, 10–14 the second and 15–24 the third, and the bar is
                                // hidden at 25.
                                progressBarDisplay(25, 0, Form1.DisplayStatus.Display);
                                // First request: start register 25 with second argument 19. The
                                // reply carries the date, serial number, model and device version
                                // as fixed-width ASCII.
                                byte[] buffer = serialconnect.readByteArrayGenerate(25, 19);
                                Console.WriteLine("\r\n读取日期、序列号、产品描述、版本号，(25, 19):" + BT.ByteArrayToHexString(buffer));
                                serialconnect.ReadBufferSendFunction(buffer);
                                // This waits a fixed 1 s. Each reply is decoded only when it
                                // arrived (rs485_com_rcv_sign); otherwise the fields keep their
                                // text.
                                for (int i = 0; i < 10; i++)
                                {
                                    progressBarDisplay(25, i, Form1.DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                if (rs485_com_rcv_sign == 1)
                                {
                                    // The fields sit at fixed offsets: the date at bytes 3–10, the
                                    // serial at 11–20 and the model at 21–35. The version field
                                    // starts at 37, so byte 36 is not shown.
                                    textBox_dateofmanufacture.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 3, 8);
                                    textBox_serialnumber.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 11, 10);
                                    textBox_instumentmodel.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 21, 15);
                                    // The version box is rebuilt from the local sortwareVersion
                                    // string, then ";", the three device characters at bytes 37–39
                                    // and another ";". The board code from the next request is
                                    // appended after that.
                                    textBox_softwareversion.Text = sortwareVersion;
                                    textBox_softwareversion.AppendText(";" + BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 37, 3) + ";");
                                    textBox_dateofmanufacture.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_serialnumber.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_instumentmodel.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_softwareversion.BackColor = System.Drawing.SystemColors.Window;
                                }
                                // Second request: register 47 with argument 1. The wait that
                                // follows is a fixed 500 ms.
                                buffer = serialconnect.readByteArrayGenerate(47, 1);
                                Console.WriteLine("\r\n读取高频板版本号，(47, 1):" + BT.ByteArrayToHexString(buffer));
                                serialconnect.ReadBufferSendFunction(buffer);
                                for (int i = 0; i < 5; i++)
                                {
                                    progressBarDisplay(25, 10 + i, Form1.DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                // Decoded only when this reply arrived. Without the first reply
                                // the board code is appended to whatever text the version box
                                // already held.
                                if (rs485_com_rcv_sign == 1)
                                {
                                    // BitConverter.ToChar takes bytes 3 and 4 as one 16-bit value
                                    // in the machine's byte order. The value is split into three
                                    // fields: bits 0–5 (0 to 63), bits 6–10 and bits 11–15 (each 0
                                    // to 31).
                                    char temp_hw_num = BitConverter.ToChar(serialconnect.currentReciveBuffer, 3);
                                    byte[] string_num = new byte[3];
                                    string_num[0] = (byte)(temp_hw_num & 0x003F);
                                    string_num[1] = (byte)(temp_hw_num >> 6 & 0x001F);
                                    string_num[2] = (byte)(temp_hw_num >> 11 & 0x001F);
                                    // The fields are appended as uppercase hex with no separator.
                                    // The top field becomes a letter from 10 up, so 10 to 31 map
                                    // to A to V. For example, 0x5883 splits into 3, 2 and 11 and
                                    // is appended as "32B". A low field of 16 or more prints two
                                    // digits, so 63 appears as "3F".
                                    if (string_num[2] < 10)
                                    {
                                        textBox_softwareversion.AppendText(Convert.ToString(string_num[0], 16).ToUpper() + Convert.ToString(string_num[1], 16).ToUpper() + Convert.ToString(string_num[2], 16).ToUpper());
                                    }
                                    else
                                    {
                                        textBox_softwareversion.AppendText(Convert.ToString(string_num[0], 16).ToUpper() + Convert.ToString(string_num[1], 16).ToUpper() + Convert.ToChar(string_num[2] - 10 + 'A'));
                                    }
                                }
                                // Third request: register 12288 with argument 4, followed by a
                                // fixed 1 s wait. The reply holds the instrument tag.
                                buffer = serialconnect.readByteArrayGenerate(12288, 4);
                                Console.WriteLine("\r\n读取仪表位号（TAG），(12288, 4):" + BT.ByteArrayToHexString(buffer));
                                serialconnect.ReadBufferSendFunction(buffer);
                                for (int i = 0; i < 10; i++)
                                {
                                    progressBarDisplay(25, 15 + i, Form1.DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }
                                if (rs485_com_rcv_sign == 1)
                                {
                                    // The tag is 8 bytes from offset 3; the extra true argument is
                                    // passed through to ASCIIbyteArrayToASCIIString.
                                    textBox_instrumenttag.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 3, 8, true);
                                    textBox_instrumenttag.BackColor = System.Drawing.SystemColors.Window;
                                }
                                // The bar is hidden at 25, its full value, after the last wait.
                                progressBarDisplay(25, 25, Form1.DisplayStatus.NotDisplay);
                            }

                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // As in the other readers, MultiReadFlag is cleared and timer1 restarted
                        // only inside the open-port branch, for both port paths.
                        MultiReadFlag = false;
                        timer1.Start();
                            button_groupbox8_upload.Enabled = true;
                        }
                        // Run even when the port is closed. The colour call passes 8 for this
                        // page.
                        buttonPageChooseEnableFunction(true);
                        buttonColorChangeFunction(8);
                    }));
                });
        }

        /// <summary>
        /// Download-button handler; the write itself is done by
        /// button_groupbox8_downLoad_ModifyFunction.
        /// </summary>
        private void button_groupbox8_download_Click(object sender, EventArgs e)
        {
            button_groupbox8_downLoad_ModifyFunction();
        }

    }
}
