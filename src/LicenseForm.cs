/*
 * Dialog that activates the program from a typed license key. The License button checks the
 * trimmed text with isLegalKey against built-in rejected and accepted key lists. On a match it
 * writes a value under a current-user registry key, sets isLicenseSucceed and closes. The caller
 * reads isLicenseSucceed after the dialog ends to learn the outcome, and Cancel never sets it. The
 * link label opens a purchase page kept in its LinkData.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

namespace PelveTra
{
    public class LicenseForm : Form
    {
        /// <summary>
        /// Outcome for the caller. It is false from construction and becomes true only after the
        /// registry write succeeds.
        /// </summary>
        public bool isLicenseSucceed;
        #region members
        private IContainer components;
        private Label label1;
        private Label label2;
        private TextBox licenseTextBox;
        private LinkLabel purchaseLinkLabel;
        private Button licenseBtn;
        private Button cancelBtn;
        #endregion

        public LicenseForm()
        {
            InitializeComponent();

            isLicenseSucceed = false;

            // use LinkData field of LinkLabel to store the link , then under LinkClicked event can use it
            purchaseLinkLabel.Links[0].LinkData = "http://www.vendor.example/pricing.html";
        }

        private void licenseBtn_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only input does nothing and shows no message.
            if (licenseTextBox.Text.Trim() != string.Empty)
            {
                if (isLegalKey() == true)
                {
                    // create license key for registry
                    string subKey = "Software\\PelveTra";
                    RegistryKey rkey = null;

                    try
                    {
                        // Opens the subkey for writing, or creates it when it is absent. A null
                        // from either call shows the error and leaves isLicenseSucceed false.
                        rkey = Registry.CurrentUser.OpenSubKey(subKey, true);
                        if (rkey == null)
                        {
                            rkey = Registry.CurrentUser.CreateSubKey(subKey);
                            if (rkey == null)
                            {
                                MessageBox.Show("Activation failed on writing to the registry.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }

                        // A fixed value is stored, not the entered key. This registry value is the
                        // only lasting result of activation.
                        rkey.SetValue("InstKey", "99999999");
                        MessageBox.Show("Congratulations! You have successfully activated PelveTra.", "PelveTra", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        licenseBtn.Enabled = false;
                        cancelBtn.Text = "Close";

                        isLicenseSucceed = true;

                        // The key is closed before the form closes. Close then ends the dialog
                        // with isLicenseSucceed already true.
                        rkey.Close();
                        this.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Activation failed on writing to the registry.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (rkey != null)
                        {
                            rkey.Close();
                        }
                    }
                    return;
                }
                else
                {
                    // The form stays open so the key can be corrected.
                    MessageBox.Show("Invalid license key.\n\rPlease check that you entered exact information. \n\r\n\rIf you have any problem with your license key, please contact <support@vendor.example>.",
                        "PelveTra", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Disposing first runs the Dispose override below, which sets DialogResult to Cancel
            // for a modal form and so ends ShowDialog with isLicenseSucceed unchanged.
            this.Dispose();
            this.Close();
        }

        private void purchaseLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData holds the URL set in the constructor. Process.Start opens it with the
            // shell's default handler, and an empty or missing value is ignored.
            string purchaseUrl = e.Link.LinkData as string;
            if (!String.IsNullOrEmpty(purchaseUrl))
            {
                System.Diagnostics.Process.Start(purchaseUrl);
            }
        }

        /// <summary>
        /// The rejected list is checked first, so a key in both lists is rejected. Input is
        /// upper-cased and trimmed, so matching ignores letter case and outer spaces but not inner
        /// spaces or dashes. Each list is scanned linearly with exact string equality, and no match
        /// returns false.
        /// </summary>
        private bool isLegalKey()
        {
            string[] legalKeys = new string[]{
 "87ZPU-ZKTT5-793KU-PE34H", "25EC1-ZRRAF-O9L8N-1I195",  "VJZOV-ZX6GR-WX5KG-23PT7",  "C6QNO-MQFKP-2JJUN-PJ1K7",  "5SKYR-LU3QP-HH16E-YBXEQ",  "YQOKX-VAZ8B-9GOP5-6CSFZ",  "AX2EK-DYVWU-YNJOZ-RHSVX",  "R9SE4-1S7ZT-3AYXP-FYDMW",  "JVMO7-YWS64-IYFJG-OQ2FG",  "KQN8I-VZMIB-X4537-VRWHQ",  "P146Z-GRMBY-1EY2A-IW6XN",  "7LL5R-4UWEX-51DBQ-7NHEN",  "YZNFL-3YJK4-HLQJ6-BCAEU",  "Z5PYX-9BD8O-ZUJ79-M7ZIG",  "5DVVE-KTCQB-S5M6C-9LZPE",  "IMJR4-DIJQ7-4NOBF-TYRDA",  "AZC38-CN76G-ZB6N8-SRE7K",  "E8HOC-C44MS-2KYJ1-CLDB8",  "JHXMT-XU4EF-URYE2-MWJN2",  "7ZLII-HKA6A-VE5FH-JDVF1",  "PMESM-FPWKK-B3K1Z-J7I9B",  "TLJFR-P6K26-3BDN3-4ZGDX",  "6HVZ6-XJQQP-SIDI4-CCNPR",  "L4D9X-LM1KN-X5JSJ-AS98R",  "EQGJ2-JRNZX-DSZ52-ZLVA2",  "5LH34-Q48D7-RYYX1-GLQBK",  "KVXZT-BLG6T-U9SV6-4R1II",  "27FZC-YERZR-ZV8WB-19CZH",  "T49ZG-WTDE2-6JOH4-11ZQG",  "LQ2KJ-UNPJ2-L76SK-YSLV3",  "QQHH1-7FYCX-EQZRP-LXVB1",  "8BZHS-T9ZFW-J4E16-IOG3Z",  "WVYOJ-OZSIT-VXRZT-E41S7",  "1T4AY-YPGZE-NXKWM-P8ZXT",  "64JYF-JHPR2-GHNUR-BMZDQ",  "MF288-7AZV1-HQQ24-6ZHRM",  "BZ1EY-2BIX7-XO8ML-6S5UX",  "FX62D-BR7NI-FNZZO-FM3ZJ",  "K8LPU-NZFFE-IY49T-32CFH",  "9PZUJ-89M7Z-JH6EW-WFKTD",  "QCT6N-6DZLA-PEMQN-V8HMN",  "UA8RS-FJX3V-HEEDG-7BGRA",  "ZKDFZ-RBWVF-8LE9H-PDC55",  "NS2LY-K2DLD-B8KIX-MUYV4",  "FGUV3-I6Q1N-R6A4P-MMLOE",  "ZEZI8-JLNHZ-J5TQI-WQJT1",  "LLC3L-2ZJ7I-ZBTLJ-FSQ7L",  "374BD-O34AH-DY9LZ-DZ2NU",  "UTWMH-M8GGR-TVP8H-C2OQ5",  "OR29N-TKATZ-9REQH-J2KRN",  "1YETA-53ALW-A39PL-78T8B",  "HZV33-25KPU-FOOZ2-4XFPK",  "ZXYCW-ZZ8V5-MM5AJ-4G3IV",  "ZSZV9-WC29C-AIT5Z-AGXTE",  "F27JP-H411Z-4SX3E-WW813",  "WDXJH-6XB5Y-8F43U-UCIRB",  "4O6HQ-IGCOM-3RY31-9JKZ1",  "7NAU6-RWZF8-TQQPT-IEJ5M",  "CNQSM-4NZYV-N2UOX-6TSKA",  "T9HRE-QGJ2T-RNWUA-P7A9G",  "IS89E-LI3DQ-5HD7S-YYX2Q",  "MRCLK-VY1UB-MH7TV-ZTW6D",  "R1SI2-GGZMY-ORZRZ-V97L2",  "EZ7EQ-1F7DT-QABYC-GLE17",  "76ZPU-ZKTS4-793JU-PE24H",  "25DBZ-9QQZF-O8L7N-ZHZ84",  "G5KZG-KHPY9-DEL2Y-IJ7AO",  "TM966-58X38-I21B5-71I3N",  "MZ2FZ-3CJ88-YYHNW-FTEV8",  "G872E-CSHOS-PXZAP-QWD1K",  "REIW2-UGDDC-F616Q-ZYACE",  "9QAVK-HZNHA-KRFF7-XFV5D",  "2D47O-GEAMK-1FW1X-79IXY",  "5B9S4-GU51S-ELLKN-D9DY8",  "8IKMG-Y94SF-HVFIS-ZENE6",  "N43MZ-LBEWE-MIUS9-N5ZW5",  "GQ6W4-JG12O-37B5Q-WWVVB",  "GL7FF-QSUO7-GB1OP-4NQ1Y",  "MVDDV-2AU8T-ZM5MU-Q3R7V",  "485CO-Y45BR-K67SX-AG9UR",  "RQUJO-T6NNY-RTN5O-A9WO3",  "VPY7U-TLL4Z-I3F2H-U3USO",  "2ZE4B-TRZAB-QRXE2-LWIN1",  "7YKHH-GKZ6A-VD4EH-JDUE1",  "PMESL-FOWKJ-B2KZ9-I6H8A",  "SKIER-P5K26-3ACM2-3ZGCW",  "5HV95-XJPPO-SHDI4-CBMPR",  "L3D9X-KM1KN-W5IRJ-ZS88Q",  "DPFFX-FNJVT-ZO61X-6HR7X",  "5KH23-P48C6-RXXW1-GLQBK",  "JUXZT-ALG6S-U9SV5-3QZHH",  "17FYC-XEQ9Q-YU8VB-18B9G",  "PZ56C-SPZAX-2FKDZ-WWVYO", "TYZSR-3VXRZ-TED1S-71T4A",  "YYPP9-EN7K6-MY8YX-S64J9",  "CGDLX-YCDK1-N9I6Z-NSL85",  "547WR-WH1P2-46ZH2-MB91E",  "92BI7-7XO7M-V5S5U-XF862",  "DBR7N-RLTV7-KLSZV-GQ4HV",  "RJ6CC-BE5Z5-PYYZB-D8PZU"
            };

            string[] invalidKeys = new string[]{
                "WDNI8-VWBUX-8ET3T-K4IH2",
                "O1QTB-T2XZ8-N3JEB-JV6H9"
            };

            String key = licenseTextBox.Text.ToUpper().Trim();
            foreach (String inv in invalidKeys)
            {
                if (key == inv)
                {
                    return false;
                }
            }

            foreach (string legal in legalKeys)
            {
                if (key == legal)
                {
                    return true;
                }
            }

            return false;
        }

        #region System member method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Under Mono a modal form disposed without closing leaves its owner disabled.
            if (disposing && Modal)
            {
                DialogResult = DialogResult.Cancel;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout and event wiring. The link label's text gives it one default link,
        /// Links[0], which the constructor fills with the purchase URL.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.purchaseLinkLabel = new System.Windows.Forms.LinkLabel();
            this.licenseBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(357, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "If you have paid for the license, please enter the license key you received.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "License key: ";
            // 
            // licenseTextBox
            // 
            this.licenseTextBox.Location = new System.Drawing.Point(99, 46);
            this.licenseTextBox.Name = "licenseTextBox";
            this.licenseTextBox.Size = new System.Drawing.Size(277, 20);
            this.licenseTextBox.TabIndex = 2;
            // 
            // purchaseLinkLabel
            // 
            this.purchaseLinkLabel.AutoSize = true;
            this.purchaseLinkLabel.LinkColor = System.Drawing.Color.RoyalBlue;
            this.purchaseLinkLabel.Location = new System.Drawing.Point(28, 85);
            this.purchaseLinkLabel.Name = "purchaseLinkLabel";
            this.purchaseLinkLabel.Size = new System.Drawing.Size(181, 13);
            this.purchaseLinkLabel.TabIndex = 3;
            this.purchaseLinkLabel.TabStop = true;
            this.purchaseLinkLabel.Text = "Click here to purchase a license key.";
            this.purchaseLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.purchaseLinkLabel_LinkClicked);
            // 
            // licenseBtn
            // 
            this.licenseBtn.Location = new System.Drawing.Point(205, 114);
            this.licenseBtn.Name = "licenseBtn";
            this.licenseBtn.Size = new System.Drawing.Size(75, 23);
            this.licenseBtn.TabIndex = 4;
            this.licenseBtn.Text = "License";
            this.licenseBtn.UseVisualStyleBackColor = true;
            this.licenseBtn.Click += new System.EventHandler(this.licenseBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(296, 114);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // LicenseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 148);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.licenseBtn);
            this.Controls.Add(this.purchaseLinkLabel);
            this.Controls.Add(this.licenseTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License PelveTra";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
