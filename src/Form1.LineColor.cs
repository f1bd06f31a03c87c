/*
 * Sets the text colour of the five labels that belong to one numbered line, red or black, and can
 * also reset all five lines at once. Each line number from 1 to 5 picks its own fixed group of
 * labels. Any other number sends every one of the twenty-five labels back to black. The method
 * only writes ForeColor and keeps no state of its own. The last call that touches a label decides
 * its colour, so callers can switch lines on and off in any order.
 */
namespace TorvoLor
{
    partial class Form1
    {
        private void label_line_colorDisplay(int lineNumber,bool status)
        {
            
            // Only 1 to 5 have their own case. Zero, negative numbers and anything above 5 fall to
            // default.
            switch (lineNumber)
            {
                case 1:
                    // A line painted red here turns black again only through a later call with the
                    // same number and status false, or through the default case.
                    if (status == true)
                    {
                        label_line1_1.ForeColor = System.Drawing.Color.Red;
                        label_line1_2.ForeColor = System.Drawing.Color.Red;
                        label_line1_4.ForeColor = System.Drawing.Color.Red;
                        label_line1_3.ForeColor = System.Drawing.Color.Red;
                        label_line1_5.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        // The false branch writes the same five labels black, so calling it on a
                        // line that is already black changes nothing visible.
                        label_line1_1.ForeColor = System.Drawing.Color.Black;
                        label_line1_2.ForeColor = System.Drawing.Color.Black;
                        label_line1_4.ForeColor = System.Drawing.Color.Black;
                        label_line1_3.ForeColor = System.Drawing.Color.Black;
                        label_line1_5.ForeColor = System.Drawing.Color.Black;
                    }
                    break;
                // Cases 2 to 5 repeat the case 1 pattern on their own labels (label_line2_1 to
                // label_line2_5, and so on). Adding a sixth line therefore needs both new labels
                // and a new case here.
                case 2:
                    if (status == true)
                    {
                        label_line2_1.ForeColor = System.Drawing.Color.Red;
                        label_line2_2.ForeColor = System.Drawing.Color.Red;
                        label_line2_3.ForeColor = System.Drawing.Color.Red;
                        label_line2_4.ForeColor = System.Drawing.Color.Red;
                        label_line2_5.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        label_line2_1.ForeColor = System.Drawing.Color.Black;
                        label_line2_2.ForeColor = System.Drawing.Color.Black;
                        label_line2_3.ForeColor = System.Drawing.Color.Black;
                        label_line2_4.ForeColor = System.Drawing.Color.Black;
                        label_line2_5.ForeColor = System.Drawing.Color.Black;
                    }
                    break;
                case 3:
                    if (status == true)
                    {
                        label_line3_1.ForeColor = System.Drawing.Color.Red;
                        label_line3_2.ForeColor = System.Drawing.Color.Red;
                        label_line3_3.ForeColor = System.Drawing.Color.Red;
                        label_line3_4.ForeColor = System.Drawing.Color.Red;
                        label_line3_5.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        label_line3_1.ForeColor = System.Drawing.Color.Black;
                        label_line3_2.ForeColor = System.Drawing.Color.Black;
                        label_line3_3.ForeColor = System.Drawing.Color.Black;
                        label_line3_4.ForeColor = System.Drawing.Color.Black;
                        label_line3_5.ForeColor = System.Drawing.Color.Black;
                    }
                    break;
                case 4:
                    if (status == true)
                    {
                        label_line4_1.ForeColor = System.Drawing.Color.Red;
                        label_line4_2.ForeColor = System.Drawing.Color.Red;
                        label_line4_3.ForeColor = System.Drawing.Color.Red;
                        label_line4_4.ForeColor = System.Drawing.Color.Red;
                        label_line4_5.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        label_line4_1.ForeColor = System.Drawing.Color.Black;
                        label_line4_2.ForeColor = System.Drawing.Color.Black;
                        label_line4_3.ForeColor = System.Drawing.Color.Black;
                        label_line4_4.ForeColor = System.Drawing.Color.Black;
                        label_line4_5.ForeColor = System.Drawing.Color.Black;
                    }
                    break;
                case 5:
                    if (status == true)
                    {
                        label_line5_1.ForeColor = System.Drawing.Color.Red;
                        label_line5_2.ForeColor = System.Drawing.Color.Red;
                        label_line5_3.ForeColor = System.Drawing.Color.Red;
                        label_line5_4.ForeColor = System.Drawing.Color.Red;
                        label_line5_5.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        label_line5_1.ForeColor = System.Drawing.Color.Black;
                        label_line5_2.ForeColor = System.Drawing.Color.Black;
                        label_line5_3.ForeColor = System.Drawing.Color.Black;
                        label_line5_4.ForeColor = System.Drawing.Color.Black;
                        label_line5_5.ForeColor = System.Drawing.Color.Black;
                    }
                    // Each case ends in break, as C# requires, so a call writes exactly one group
                    // of labels unless it reaches default.
                    break;
                default:
                    label_line1_1.ForeColor = System.Drawing.Color.Black;
                    label_line1_2.ForeColor = System.Drawing.Color.Black;
                    label_line1_3.ForeColor = System.Drawing.Color.Black;
                    label_line1_4.ForeColor = System.Drawing.Color.Black;
                    label_line1_5.ForeColor = System.Drawing.Color.Black;
                    label_line2_1.ForeColor = System.Drawing.Color.Black;
                    label_line2_2.ForeColor = System.Drawing.Color.Black;
                    label_line2_3.ForeColor = System.Drawing.Color.Black;
                    label_line2_4.ForeColor = System.Drawing.Color.Black;
                    label_line2_5.ForeColor = System.Drawing.Color.Black;
                    label_line3_1.ForeColor = System.Drawing.Color.Black;
                    label_line3_2.ForeColor = System.Drawing.Color.Black;
                    label_line3_3.ForeColor = System.Drawing.Color.Black;
                    label_line3_4.ForeColor = System.Drawing.Color.Black;
                    label_line3_5.ForeColor = System.Drawing.Color.Black;
                    label_line4_1.ForeColor = System.Drawing.Color.Black;
                    label_line4_2.ForeColor = System.Drawing.Color.Black;
                    label_line4_3.ForeColor = System.Drawing.Color.Black;
                    label_line4_4.ForeColor = System.Drawing.Color.Black;
                    label_line4_5.ForeColor = System.Drawing.Color.Black;
                    label_line5_1.ForeColor = System.Drawing.Color.Black;
                    label_line5_2.ForeColor = System.Drawing.Color.Black;
                    label_line5_3.ForeColor = System.Drawing.Color.Black;
                    label_line5_4.ForeColor = System.Drawing.Color.Black;
                    label_line5_5.ForeColor = System.Drawing.Color.Black;
                    break;
            }
        }
    }
}
