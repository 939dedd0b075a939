/*
 * Edits a device's alias, IPv4 address, mask, gateway, DHCP flag and, optionally, its MAC in a
 * modal Windows Forms dialog. The constructor builds the controls, hides the MAC row and copies
 * the values of a UsearchModule into decimal octet boxes and hex MAC boxes. While the user edits,
 * each box's KeyPress handler filters characters and its TextChanged handler resets text that is
 * out of range or won't parse. The twelve octet handlers share the havaerror flag, which the OK
 * handler reads together with a full scan for empty boxes. WriteSetting then parses the boxes back
 * into the module's byte arrays and rebuilds its dotted strings. Escape closes the form without
 * OK, and double-clicking the MAC caption opens the hidden MAC row and turns on the MAC write.
 */
namespace UDP_SEARCH {
   using System;
   using System.Drawing;
   using System.ComponentModel;
   using System.Windows.Forms;

   /// <summary>
   /// Modal dialog that edits one device's network settings. The caller reads the result back
   /// through WriteSetting after the dialog returns DialogResult.OK.
   /// </summary>
   public class NetworkSetting : System.Windows.Forms.Form
   {
      /// <summary>
      /// Used only to fill the controls. Edits go into the object passed to WriteSetting, not into
      /// this field.
      /// </summary>
      private UsearchModule tempModule;

      /// <summary>
      /// This one flag is shared by all twelve octet boxes and reflects whichever box changed last.
      /// It is true when that box was emptied. For example, clearing IP_2 and then typing into MK_1
      /// sets it back to false.
      /// </summary>
      private bool havaerror;
      /// <summary>
      /// Dispose releases this container only when it holds a reference, so a null value is
      /// tolerated.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label Name_LB;
      private System.Windows.Forms.Label label3;
      /// <summary>
      /// The alias is the one editable field that neither TextChanged nor HasEmptyField checks, so
      /// an empty alias is written back as it is.
      /// </summary>
      private System.Windows.Forms.TextBox Alias_TB;
      private System.Windows.Forms.Label label4;
      /// <summary>
      /// First of the four address octet boxes in panel1. IP_n_TB maps to ipaddr[n-1], and each box
      /// has its own TextChanged, KeyPress and MouseClick handlers, wired in InitializeComponent.
      /// </summary>
      private System.Windows.Forms.TextBox IP_1_TB;
      private System.Windows.Forms.TextBox IP_2_TB;
      private System.Windows.Forms.TextBox IP_3_TB;
      private System.Windows.Forms.TextBox IP_4_TB;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.Label label12;
      /// <summary>
      /// panel1, panel2 and panel3 each hold one four-octet row, for address, mask and gateway.
      /// Their boxes sit at the same x offsets 2, 58, 114 and 170, with dot labels between them.
      /// </summary>
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Panel panel2;
      /// <summary>
      /// Mask octets are declared and added to panel2 in the order 3, 1, 2, 4. The digit in the
      /// name, not this order, decides which mask element a box maps to.
      /// </summary>
      private System.Windows.Forms.TextBox MK_3_TB;
      private System.Windows.Forms.Label label9;
      private System.Windows.Forms.TextBox MK_1_TB;
      private System.Windows.Forms.Label label10;
      private System.Windows.Forms.TextBox MK_2_TB;
      private System.Windows.Forms.TextBox MK_4_TB;
      private System.Windows.Forms.Label label11;
      private System.Windows.Forms.Panel panel3;
      /// <summary>
      /// Gateway octets follow the same pattern in panel3 and map to gateway[0] through gateway[3].
      /// </summary>
      private System.Windows.Forms.TextBox GW_3_TB;
      private System.Windows.Forms.Label label13;
      private System.Windows.Forms.TextBox GW_1_TB;
      private System.Windows.Forms.Label label14;
      private System.Windows.Forms.TextBox GW_2_TB;
      private System.Windows.Forms.TextBox GW_4_TB;
      private System.Windows.Forms.Label label15;
      private System.Windows.Forms.Label label16;
      /// <summary>
      /// Its Click handler is the only code that sets DialogResult.OK.
      /// </summary>
      private System.Windows.Forms.Button OK_BTN;
      private System.Windows.Forms.Label MAC_LB;
      /// <summary>
      /// Toggling it enables or disables all twelve octet boxes through DHCP_CKB_CheckedChanged,
      /// and its state is written to dhcp_en.
      /// </summary>
      private System.Windows.Forms.CheckBox DHCP_CKB;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Panel panel4;
      /// <summary>
      /// MAC boxes are declared from the sixth down to the first, but MAC_n_TB always maps to
      /// macaddr[n-1] in both Init_NetworkDGV_UI and WriteSetting.
      /// </summary>
      private System.Windows.Forms.TextBox MAC_6_TB;
      private System.Windows.Forms.Label label21;
      private System.Windows.Forms.TextBox MAC_5_TB;
      private System.Windows.Forms.Label label20;
      private System.Windows.Forms.TextBox MAC_4_TB;
      private System.Windows.Forms.Label label19;
      private System.Windows.Forms.TextBox MAC_3_TB;
      private System.Windows.Forms.Label label18;
      private System.Windows.Forms.TextBox MAC_2_TB;
      private System.Windows.Forms.Label label17;
      private System.Windows.Forms.TextBox MAC_1_TB;
      /// <summary>
      /// Its Checked state decides whether WriteSetting writes macaddr and whether HasEmptyField
      /// checks the MAC boxes.
      /// </summary>
      private System.Windows.Forms.CheckBox SetMAC_CKB;

      /// <summary>
      /// The index argument is not read here. The dialog's contents come entirely from the setting
      /// argument.
      /// </summary>
      public NetworkSetting( UsearchModule setting, int index ) {
         // InitializeComponent must run first, because every following line touches controls it
         // creates. The designer sets each box's Text before attaching its TextChanged handler, so
         // placeholder text such as "192" triggers no validation.
         InitializeComponent();

         // At a height of 232 the window cuts off the MAC entry row, which sits at y=201. The row
         // stays hidden until Label16_DoubleClick enlarges the window.
         this.Size = new Size(395, 232);
         
         // Overrides the designer state so the MAC-writing path starts off. WriteSetting only
         // writes macaddr when this box is checked.
         this.SetMAC_CKB.Visible = false;
         this.SetMAC_CKB.Checked = false;

         // Get SearchTable Setting
         tempModule = setting;

         // Initial NetworkTable UI
         Init_NetworkDGV_UI();
      }

      // Initial NetworkTable UI
      private void Init_NetworkDGV_UI()
      {
         // The name is shown read-only in a label, and WriteSetting copies it back unchanged.
         Name_LB.Text = tempModule.Name;
         // Like the Name read above, this dereferences tempModule, so the constructor needs a
         // non-null setting.
         Alias_TB.Text = tempModule.Alias;

         // This is the display string only. The editable MAC boxes are filled separately below,
         // from the raw bytes.
         MAC_LB.Text = tempModule.str_macaddr;

         // An assignment that changes a box's text raises that box's TextChanged handler. A byte
         // prints as 0 to 255, so the range check passes, no message appears and havaerror stays
         // false. Each array needs at least four elements, or indexing throws
         // IndexOutOfRangeException.
         IP_1_TB.Text = tempModule.ipaddr[0].ToString();
         IP_2_TB.Text = tempModule.ipaddr[1].ToString();
         IP_3_TB.Text = tempModule.ipaddr[2].ToString();
         IP_4_TB.Text = tempModule.ipaddr[3].ToString();

         // Mask bytes fill the second row the same way. For example, 255, 255, 255, 0 gives the
         // boxes "255", "255", "255" and "0".
         MK_1_TB.Text = tempModule.mask[0].ToString();
         MK_2_TB.Text = tempModule.mask[1].ToString();
         MK_3_TB.Text = tempModule.mask[2].ToString();
         MK_4_TB.Text = tempModule.mask[3].ToString();

         // The gateway row is filled last, so GW_4_TB's handler is the last octet handler that can
         // set havaerror before the user acts.
         GW_1_TB.Text = tempModule.gateway[0].ToString();
         GW_2_TB.Text = tempModule.gateway[1].ToString();
         GW_3_TB.Text = tempModule.gateway[2].ToString();
         GW_4_TB.Text = tempModule.gateway[3].ToString();

         // Setting Checked raises DHCP_CKB_CheckedChanged when the value differs from the
         // designer's false. That event disables the address boxes to match.
         DHCP_CKB.Checked = tempModule.dhcp_en;

         // The MAC boxes are filled only when bytes 1 and 2 equal 0x0D and 0xE0. For any other
         // device they keep the designer defaults rather than the device's own bytes.
         if(tempModule.macaddr[1] == 0x0d && tempModule.macaddr[2] == 0xe0) {
            // "X2" gives two uppercase hex digits, for example 13 becomes "0D". This is the form
            // that Convert.ToByte(text, 16) in WriteSetting parses back.
            MAC_1_TB.Text = tempModule.macaddr[0].ToString("X2");
            MAC_2_TB.Text = tempModule.macaddr[1].ToString("X2");
            MAC_3_TB.Text = tempModule.macaddr[2].ToString("X2");
            MAC_4_TB.Text = tempModule.macaddr[3].ToString("X2");
            MAC_5_TB.Text = tempModule.macaddr[4].ToString("X2");
            MAC_6_TB.Text = tempModule.macaddr[5].ToString("X2");
         }
      }

      /// <summary>
      /// The twelve octet TextChanged handlers share one rule. Empty text sets havaerror. Otherwise
      /// the value must lie in 0..255, or it is reset to 0 and a message is shown.
      /// </summary>
      private void IP_1_TB_TextChanged(object sender, System.EventArgs e) {
         // The limits are bytes but are compared with the parsed int, so values such as -1 or 300
         // fall outside the range and are reset.
         byte  lowRange = 0;
         byte highRange = 255;

         // An empty box is allowed during editing so the user can delete and retype. HasEmptyField
         // blocks it at OK.
         if(IP_1_TB.Text != "") {
            // KeyPress lets only digits and control keys through, but pasted text may hold
            // others; text that is no number is reset like one out of range.
            if(!int.TryParse(IP_1_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               // Assigning Text re-raises TextChanged inside this handler. The nested call sees
               // "0", which is in range, so the recursion stops after one level.
               IP_1_TB.Text = lowRange.ToString();
               // The message appears after the nested TextChanged call has already cleared
               // havaerror. Example: typing 2, 5, 6 gives "256", which is reset to "0" with the
               // message "Range: 0~255". A pasted digit string too long for int fails TryParse and
               // is reset the same way.
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            // Reached on both the in-range path and the reset path, because the reset always
            // leaves a non-empty "0".
            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Accepts digits and control characters such as Backspace. Every other keystroke is
      /// swallowed by setting Handled.
      /// </summary>
      private void IP_1_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         // Ctrl+V passes as a control character, and paste from the context menu raises no
         // KeyPress, so pasted text of any kind can still reach TextChanged. Char.IsDigit also
         // admits decimal digits from other scripts, which int.TryParse then rejects, resetting
         // the box.
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      /// <summary>
      /// Selecting the whole octet on click lets a new value replace the old one in a single entry.
      /// </summary>
      private void IP_1_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Same validation as IP_1_TB_TextChanged, for the second address octet. It writes the same
      /// shared havaerror flag.
      /// </summary>
      private void IP_2_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(IP_2_TB.Text != "") {
            if(!int.TryParse(IP_2_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               IP_2_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Same digit-and-control filter as IP_1_TB_KeyPress.
      /// </summary>
      private void IP_2_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      /// <summary>
      /// Selects the whole octet on click, as IP_1_TB_MouseClick does.
      /// </summary>
      private void IP_2_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }
      /// <summary>
      /// Third address octet, validated like IP_1_TB_TextChanged. Emptying it sets the shared
      /// havaerror flag.
      /// </summary>
      private void IP_3_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(IP_3_TB.Text != "") {
            if(!int.TryParse(IP_3_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               IP_3_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Digit-only filter, as for the other octet boxes.
      /// </summary>
      private void IP_3_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void IP_3_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Fourth address octet, same rule. The reset text "0" re-enters this handler once and
      /// passes.
      /// </summary>
      private void IP_4_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(IP_4_TB.Text != "") {
            if(!int.TryParse(IP_4_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               IP_4_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Same key filter as every other octet box.
      /// </summary>
      private void IP_4_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void IP_4_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// First mask octet, checked only for 0..255 like the address octets, and sharing havaerror
      /// with them.
      /// </summary>
      private void MK_1_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(MK_1_TB.Text != "") {
            if(!int.TryParse(MK_1_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               MK_1_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Mask boxes accept the same keys as the address boxes.
      /// </summary>
      private void MK_1_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void MK_1_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Second mask octet, with the same range rule and shared flag.
      /// </summary>
      private void MK_2_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(MK_2_TB.Text != "") {
            if(!int.TryParse(MK_2_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               MK_2_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      private void MK_2_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void MK_2_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Third mask octet. Clearing it sets havaerror until any octet box next receives non-empty
      /// text.
      /// </summary>
      private void MK_3_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(MK_3_TB.Text != "") {
            if(!int.TryParse(MK_3_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               MK_3_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Key filter identical to the other octet boxes.
      /// </summary>
      private void MK_3_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void MK_3_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Fourth mask octet, validated like the others.
      /// </summary>
      private void MK_4_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(MK_4_TB.Text != "") {
            if(!int.TryParse(MK_4_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               MK_4_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      private void MK_4_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void MK_4_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// First gateway octet. The gateway row uses the same 0..255 rule and the same havaerror
      /// flag.
      /// </summary>
      private void GW_1_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(GW_1_TB.Text != "") {
            if(!int.TryParse(GW_1_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               GW_1_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      /// <summary>
      /// Digits and control keys only, as in every octet box.
      /// </summary>
      private void GW_1_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void GW_1_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Second gateway octet, same rule.
      /// </summary>
      private void GW_2_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(GW_2_TB.Text != "") {
            if(!int.TryParse(GW_2_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               GW_2_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      private void GW_2_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void GW_2_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Third gateway octet, same rule.
      /// </summary>
      private void GW_3_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(GW_3_TB.Text != "") {
            if(!int.TryParse(GW_3_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               GW_3_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      private void GW_3_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void GW_3_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Fourth gateway octet, same rule. The reset text and the nested call behave as in
      /// IP_1_TB_TextChanged.
      /// </summary>
      private void GW_4_TB_TextChanged(object sender, System.EventArgs e) {
         byte  lowRange = 0;
         byte highRange = 255;

         if(GW_4_TB.Text != "") {
            if(!int.TryParse(GW_4_TB.Text, out int value) || value < lowRange ||
               value > highRange) {
               GW_4_TB.Text = lowRange.ToString();
               MessageBox.Show("Range: " + lowRange.ToString() + "~" + highRange.ToString());
            }

            havaerror = false;
         }
         else
            havaerror = true;
      }

      private void GW_4_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      private void GW_4_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// The alias accepts any printable letter, digit, punctuation, separator or symbol. Only
      /// other non-control characters are rejected. The designer limits the length to 20
      /// characters.
      /// </summary>
      private void Alias_TB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         // Example: 'A', '-', ' ' and '+' pass as letter, punctuation, separator and symbol. A
         // character in none of these categories, such as a combining mark, is swallowed.
         if(Char.IsLetterOrDigit(e.KeyChar)  ||
            Char.IsControl(e.KeyChar)        ||
            Char.IsPunctuation(e.KeyChar)    ||
            Char.IsSeparator(e.KeyChar)      ||
            Char.IsSymbol(e.KeyChar))
            e.Handled = false;
         else
            e.Handled = true;
      }

      /// <summary>
      /// Selects the alias on click so it can be replaced in one entry.
      /// </summary>
      private void Alias_TB_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Call this only after the dialog returned OK. At that point HasEmptyField has passed, so
      /// every Convert.ToByte call receives non-empty text.
      /// </summary>
      public void WriteSetting(ref UsearchModule setting) {
         // The arrays are written element by element, so setting must already hold ipaddr, mask
         // and gateway of at least four bytes each, and macaddr of six when the MAC is written.
         setting.Name  = Name_LB.Text;
         // The alias is copied without trimming or checks, so empty text is stored as an empty
         // string.
         setting.Alias = Alias_TB.Text;

         // The octets are parsed even when DHCP is checked and the boxes are disabled. The values
         // last shown are written anyway.
         setting.ipaddr[0] = Convert.ToByte(IP_1_TB.Text);
         // Convert.ToByte reads the decimal text, so "010" gives 10. A box still empty here would
         // throw FormatException, which OK_BTN_Click prevents through HasEmptyField.
         setting.ipaddr[1] = Convert.ToByte(IP_2_TB.Text);
         setting.ipaddr[2] = Convert.ToByte(IP_3_TB.Text);
         setting.ipaddr[3] = Convert.ToByte(IP_4_TB.Text);

         // Mask and gateway bytes are parsed exactly as the address bytes are.
         setting.mask[0] = Convert.ToByte(MK_1_TB.Text);
         setting.mask[1] = Convert.ToByte(MK_2_TB.Text);
         setting.mask[2] = Convert.ToByte(MK_3_TB.Text);
         setting.mask[3] = Convert.ToByte(MK_4_TB.Text);

         setting.gateway[0] = Convert.ToByte(GW_1_TB.Text);
         setting.gateway[1] = Convert.ToByte(GW_2_TB.Text);
         setting.gateway[2] = Convert.ToByte(GW_3_TB.Text);
         setting.gateway[3] = Convert.ToByte(GW_4_TB.Text);

         setting.str_ipaddr  = setting.ipaddr[0].ToString() + "." + setting.ipaddr[1].ToString() + "." + setting.ipaddr[2].ToString() + "." + setting.ipaddr[3].ToString();
         setting.str_mask    = setting.mask[0].ToString() + "." + setting.mask[1].ToString() + "." + setting.mask[2].ToString() + "." + setting.mask[3].ToString();
         setting.str_gateway = setting.gateway[0].ToString() + "." + setting.gateway[1].ToString() + "." + setting.gateway[2].ToString() + "." + setting.gateway[3].ToString();

         // The display string is copied from the label, not rebuilt from macaddr. It keeps the old
         // address even when a new MAC is written below.
         setting.str_macaddr = MAC_LB.Text;

         // When this is false, macaddr keeps its previous bytes.
         setting.setmac_en = SetMAC_CKB.Checked;
         // The checkbox value is stored first and then decides the branch, so setmac_en always
         // matches whether macaddr was rewritten.
         if(setting.setmac_en) {
            // The MAC boxes are parsed as base 16, for example "A0" gives 160. KeyPress restricts
            // input to 0-9, A-F and a-f.
            setting.macaddr[0] = Convert.ToByte(MAC_1_TB.Text, 16);
            // Base-16 parsing ignores case, so "0d" and "0D" both give 13.
            setting.macaddr[1] = Convert.ToByte(MAC_2_TB.Text, 16);
            setting.macaddr[2] = Convert.ToByte(MAC_3_TB.Text, 16);
            setting.macaddr[3] = Convert.ToByte(MAC_4_TB.Text, 16);
            setting.macaddr[4] = Convert.ToByte(MAC_5_TB.Text, 16);
            setting.macaddr[5] = Convert.ToByte(MAC_6_TB.Text, 16);
         }

         // Written last, independent of whether the address fields were edited.
         setting.dhcp_en = DHCP_CKB.Checked;
      }

      /// <summary>
      /// Returns true if any octet box is empty. The MAC boxes count only when SetMAC_CKB is
      /// checked, because otherwise WriteSetting does not parse them.
      /// </summary>
      private bool HasEmptyField() {
         // Only the exact empty string counts. The octet boxes are checked even when DHCP has
         // disabled them, because WriteSetting parses them on that path too.
         if(IP_1_TB.Text == "" || IP_2_TB.Text == "" || IP_3_TB.Text == "" || IP_4_TB.Text == "" ||
            MK_1_TB.Text == "" || MK_2_TB.Text == "" || MK_3_TB.Text == "" || MK_4_TB.Text == "" ||
            GW_1_TB.Text == "" || GW_2_TB.Text == "" || GW_3_TB.Text == "" || GW_4_TB.Text == "")
            return true;

         if(SetMAC_CKB.Checked &&
            (MAC_1_TB.Text == "" || MAC_2_TB.Text == "" || MAC_3_TB.Text == "" ||
             MAC_4_TB.Text == "" || MAC_5_TB.Text == "" || MAC_6_TB.Text == ""))
            return true;

         // Reached only when all twelve octet boxes, and the six MAC boxes when required, hold
         // text.
         return false;
      }

      /// <summary>
      /// A modal form closes once DialogResult is set to a value other than None. On failure it
      /// stays open with the user's input intact.
      /// </summary>
      private void OK_BTN_Click(object sender, System.EventArgs e) {
         // Both checks are needed. havaerror covers only the box that changed last, while
         // HasEmptyField checks every box.
         if(!havaerror && !HasEmptyField()) {
            // A form shown with ShowDialog is hidden, not disposed, when it closes this way, so
            // its controls can still be read by WriteSetting.
            DialogResult = DialogResult.OK;
         }
         else
            MessageBox.Show("Can not Empty !!");
      }

      /// <summary>
      /// This works because KeyPreview is true, so the form sees Escape before the focused control.
      /// Closing a modal form this way returns DialogResult.Cancel, so the caller skips
      /// WriteSetting.
      /// </summary>
      private void NetworkSetting_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
         // Other keys are left unhandled and reach the focused control as usual.
         if((e.KeyCode == Keys.Escape))
            this.Close();
      }

      /// <summary>
      /// With DHCP on, the address, mask and gateway boxes are read-only to the user. They are
      /// still validated and parsed at OK.
      /// </summary>
      private void DHCP_CKB_CheckedChanged(object sender, System.EventArgs e) {
         // Each box takes the inverse of the checkbox, and unchecking restores editing with the
         // values the boxes kept. Example: checking the box sets Enabled to false on all twelve
         // boxes.
         IP_1_TB.Enabled = !DHCP_CKB.Checked;
         IP_2_TB.Enabled = !DHCP_CKB.Checked;
         IP_3_TB.Enabled = !DHCP_CKB.Checked;
         IP_4_TB.Enabled = !DHCP_CKB.Checked;

         MK_1_TB.Enabled = !DHCP_CKB.Checked;
         MK_2_TB.Enabled = !DHCP_CKB.Checked;
         MK_3_TB.Enabled = !DHCP_CKB.Checked;
         MK_4_TB.Enabled = !DHCP_CKB.Checked;

         GW_1_TB.Enabled = !DHCP_CKB.Checked;
         GW_2_TB.Enabled = !DHCP_CKB.Checked;
         GW_3_TB.Enabled = !DHCP_CKB.Checked;
         GW_4_TB.Enabled = !DHCP_CKB.Checked;
      }

      /// <summary>
      /// This is the only way to reveal the MAC editing row. Double-clicking the "MAC:" caption
      /// grows the window and checks SetMAC_CKB, so the next OK also writes a new MAC.
      /// </summary>
      private void Label16_DoubleClick(object sender, System.EventArgs e) {
         // The height goes from 232 to 280, which makes room for panel4 at y=201 (27 high) below
         // the other rows.
         this.Size = new Size(395, 280);
         // Making the checkbox visible lets the user uncheck it again and so keep the device's old
         // MAC.
         this.SetMAC_CKB.Visible = true;
         // No handler is attached to this checkbox, so checking it only changes what WriteSetting
         // and HasEmptyField do. A second double-click just repeats the same size and state.
         this.SetMAC_CKB.Checked = true;
      }

      /// <summary>
      /// The six MAC boxes share this rule: the text must be one byte in hex, or it is reset to 00
      /// and a message is shown, as the octet boxes do, since pasted text can hold anything.
      /// </summary>
      private void MAC_1_TB_TextChanged(object sender, System.EventArgs e) {
         // Casting sender lets the five other MAC TextChanged handlers forward here and have the
         // logic act on their own box.
         TextBox box = (TextBox)sender;
         // AllowHexSpecifier reads plain hex digits without a prefix, and the result must fit in a
         // byte. Example: "A0" gives 160 and passes, while a third digit making "A0F" means 2575,
         // which fails and resets the box. Empty text is skipped and left to HasEmptyField.
         if(box.Text != "" && !byte.TryParse(box.Text, System.Globalization.NumberStyles.AllowHexSpecifier, null, out byte value)) {
            // The reset re-enters this handler with "00", which parses, so the nesting ends there.
            // Unlike the octet handlers, this one never touches havaerror.
            box.Text = "00";
            MessageBox.Show("Range: 00~FF");
         }
      }

      /// <summary>
      /// The six MAC KeyPress handlers share one rule. They allow digits, control keys, and hex
      /// letters in either case, and reject any other letter or character.
      /// </summary>
      private void MAC_1_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         // Digits and control keys, including Backspace and Ctrl+V, pass first. Digits from other
         // scripts that get through fail the hex parse in TextChanged and are reset.
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            // Char.IsLetter alone would admit letters such as 'G' or non-Latin letters. The
            // explicit ranges keep the text parseable as base 16.
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      /// <summary>
      /// Selects the whole byte on click, as in the octet boxes.
      /// </summary>
      private void MAC_1_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Forwards its own sender, so the shared hex check applies to MAC_2_TB.
      /// </summary>
      private void MAC_2_TB_TextChanged(object sender, System.EventArgs e)
      {
         MAC_1_TB_TextChanged(sender, e);
      }

      /// <summary>
      /// Same hex-digit filter as MAC_1_TB_KeyPress.
      /// </summary>
      private void MAC_2_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      private void MAC_2_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Forwards MAC_3_TB to the shared hex check.
      /// </summary>
      private void MAC_3_TB_TextChanged(object sender, System.EventArgs e)
      {
         MAC_1_TB_TextChanged(sender, e);
      }

      private void MAC_3_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      private void MAC_3_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Forwards MAC_4_TB to the shared hex check.
      /// </summary>
      private void MAC_4_TB_TextChanged(object sender, System.EventArgs e)
      {
         MAC_1_TB_TextChanged(sender, e);
      }

      /// <summary>
      /// Hex-only key filter, as in MAC_1_TB_KeyPress.
      /// </summary>
      private void MAC_4_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      private void MAC_4_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Forwards MAC_5_TB to the shared hex check.
      /// </summary>
      private void MAC_5_TB_TextChanged(object sender, System.EventArgs e)
      {
         MAC_1_TB_TextChanged(sender, e);
      }

      private void MAC_5_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      private void MAC_5_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Forwards MAC_6_TB to the shared hex check.
      /// </summary>
      private void MAC_6_TB_TextChanged(object sender, System.EventArgs e)
      {
         MAC_1_TB_TextChanged(sender, e);
      }

      /// <summary>
      /// Hex filter for the last MAC byte, matching the other five boxes.
      /// </summary>
      private void MAC_6_TB_KeyPress(object sender, KeyPressEventArgs e)
      {
         if((Char.IsDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar))) {
            e.Handled = false;
         }
         else if(Char.IsLetter(e.KeyChar)) {
            if(e.KeyChar >= 'A' && e.KeyChar <= 'F') {
               e.Handled = false;
            }
            else if(e.KeyChar >= 'a' && e.KeyChar <= 'f') {
               e.Handled = false;
            }
            else {
               e.Handled = true;
            }
         }
         else {
            e.Handled = true;
         }
      }

      private void MAC_6_TB_MouseClick(object sender, MouseEventArgs e)
      {
         ((TextBox)sender).SelectAll();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // The designer places components in this container. Disposing it releases them along with
         // the form.
         if( disposing )
         {
            // The null check lets this run when no container was created.
            if(components != null)
            {
               components.Dispose();
            }
         }
         // The base call runs whether or not disposing is true, so the Form's own cleanup happens
         // on both paths.
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.label1 = new System.Windows.Forms.Label();
         this.Name_LB = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.Alias_TB = new System.Windows.Forms.TextBox();
         this.label4 = new System.Windows.Forms.Label();
         this.IP_1_TB = new System.Windows.Forms.TextBox();
         this.IP_2_TB = new System.Windows.Forms.TextBox();
         this.IP_3_TB = new System.Windows.Forms.TextBox();
         this.IP_4_TB = new System.Windows.Forms.TextBox();
         this.label5 = new System.Windows.Forms.Label();
         this.label6 = new System.Windows.Forms.Label();
         this.label7 = new System.Windows.Forms.Label();
         this.label8 = new System.Windows.Forms.Label();
         this.label12 = new System.Windows.Forms.Label();
         this.panel1 = new System.Windows.Forms.Panel();
         this.panel2 = new System.Windows.Forms.Panel();
         this.MK_3_TB = new System.Windows.Forms.TextBox();
         this.label9 = new System.Windows.Forms.Label();
         this.MK_1_TB = new System.Windows.Forms.TextBox();
         this.label10 = new System.Windows.Forms.Label();
         this.MK_2_TB = new System.Windows.Forms.TextBox();
         this.MK_4_TB = new System.Windows.Forms.TextBox();
         this.label11 = new System.Windows.Forms.Label();
         this.panel3 = new System.Windows.Forms.Panel();
         this.GW_3_TB = new System.Windows.Forms.TextBox();
         this.label13 = new System.Windows.Forms.Label();
         this.GW_1_TB = new System.Windows.Forms.TextBox();
         this.label14 = new System.Windows.Forms.Label();
         this.GW_2_TB = new System.Windows.Forms.TextBox();
         this.GW_4_TB = new System.Windows.Forms.TextBox();
         this.label15 = new System.Windows.Forms.Label();
         this.label16 = new System.Windows.Forms.Label();
         this.OK_BTN = new System.Windows.Forms.Button();
         this.MAC_LB = new System.Windows.Forms.Label();
         this.DHCP_CKB = new System.Windows.Forms.CheckBox();
         this.label2 = new System.Windows.Forms.Label();
         this.panel4 = new System.Windows.Forms.Panel();
         this.MAC_6_TB = new System.Windows.Forms.TextBox();
         this.label21 = new System.Windows.Forms.Label();
         this.MAC_5_TB = new System.Windows.Forms.TextBox();
         this.label20 = new System.Windows.Forms.Label();
         this.MAC_4_TB = new System.Windows.Forms.TextBox();
         this.label19 = new System.Windows.Forms.Label();
         this.MAC_3_TB = new System.Windows.Forms.TextBox();
         this.label18 = new System.Windows.Forms.Label();
         this.MAC_2_TB = new System.Windows.Forms.TextBox();
         this.label17 = new System.Windows.Forms.Label();
         this.MAC_1_TB = new System.Windows.Forms.TextBox();
         this.SetMAC_CKB = new System.Windows.Forms.CheckBox();
         this.panel1.SuspendLayout();
         this.panel2.SuspendLayout();
         this.panel3.SuspendLayout();
         this.panel4.SuspendLayout();
         this.SuspendLayout();
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label1.Location = new System.Drawing.Point(10, 10);
         this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(47, 17);
         this.label1.TabIndex = 0;
         this.label1.Text = "Name:";
         // 
         // Name_LB
         // 
         this.Name_LB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.Name_LB.ForeColor = System.Drawing.SystemColors.HotTrack;
         this.Name_LB.Location = new System.Drawing.Point(58, 10);
         this.Name_LB.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.Name_LB.Name = "Name_LB";
         this.Name_LB.Size = new System.Drawing.Size(99, 19);
         this.Name_LB.TabIndex = 0;
         this.Name_LB.Text = "AR-X00";
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label3.Location = new System.Drawing.Point(34, 33);
         this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(39, 17);
         this.label3.TabIndex = 0;
         this.label3.Text = "Alias:";
         // 
         // Alias_TB
         // 
         this.Alias_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.Alias_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.Alias_TB.Location = new System.Drawing.Point(79, 33);
         this.Alias_TB.Margin = new System.Windows.Forms.Padding(2);
         this.Alias_TB.MaxLength = 20;
         this.Alias_TB.Name = "Alias_TB";
         this.Alias_TB.Size = new System.Drawing.Size(167, 18);
         this.Alias_TB.TabIndex = 1;
         this.Alias_TB.Text = "AR-X00 v1.00";
         this.Alias_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Alias_TB_MouseClick);
         this.Alias_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Alias_TB_KeyPress);
         // 
         // label4
         // 
         this.label4.AutoSize = true;
         this.label4.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label4.Location = new System.Drawing.Point(51, 88);
         this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(23, 17);
         this.label4.TabIndex = 0;
         this.label4.Text = "IP:";
         // 
         // IP_1_TB
         // 
         this.IP_1_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.IP_1_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.IP_1_TB.Location = new System.Drawing.Point(2, 5);
         this.IP_1_TB.Margin = new System.Windows.Forms.Padding(2);
         this.IP_1_TB.Name = "IP_1_TB";
         this.IP_1_TB.Size = new System.Drawing.Size(43, 18);
         this.IP_1_TB.TabIndex = 2;
         this.IP_1_TB.Text = "192";
         this.IP_1_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.IP_1_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.IP_1_TB_MouseClick);
         this.IP_1_TB.TextChanged += new System.EventHandler(this.IP_1_TB_TextChanged);
         this.IP_1_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IP_1_TB_KeyPress);
         // 
         // IP_2_TB
         // 
         this.IP_2_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.IP_2_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.IP_2_TB.Location = new System.Drawing.Point(58, 5);
         this.IP_2_TB.Margin = new System.Windows.Forms.Padding(2);
         this.IP_2_TB.Name = "IP_2_TB";
         this.IP_2_TB.Size = new System.Drawing.Size(43, 18);
         this.IP_2_TB.TabIndex = 3;
         this.IP_2_TB.Text = "192";
         this.IP_2_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.IP_2_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.IP_2_TB_MouseClick);
         this.IP_2_TB.TextChanged += new System.EventHandler(this.IP_2_TB_TextChanged);
         this.IP_2_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IP_2_TB_KeyPress);
         // 
         // IP_3_TB
         // 
         this.IP_3_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.IP_3_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.IP_3_TB.Location = new System.Drawing.Point(114, 5);
         this.IP_3_TB.Margin = new System.Windows.Forms.Padding(2);
         this.IP_3_TB.Name = "IP_3_TB";
         this.IP_3_TB.Size = new System.Drawing.Size(43, 18);
         this.IP_3_TB.TabIndex = 4;
         this.IP_3_TB.Text = "192";
         this.IP_3_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.IP_3_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.IP_3_TB_MouseClick);
         this.IP_3_TB.TextChanged += new System.EventHandler(this.IP_3_TB_TextChanged);
         this.IP_3_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IP_3_TB_KeyPress);
         // 
         // IP_4_TB
         // 
         this.IP_4_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.IP_4_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.IP_4_TB.Location = new System.Drawing.Point(170, 5);
         this.IP_4_TB.Margin = new System.Windows.Forms.Padding(2);
         this.IP_4_TB.Name = "IP_4_TB";
         this.IP_4_TB.Size = new System.Drawing.Size(43, 18);
         this.IP_4_TB.TabIndex = 5;
         this.IP_4_TB.Text = "192";
         this.IP_4_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.IP_4_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.IP_4_TB_MouseClick);
         this.IP_4_TB.TextChanged += new System.EventHandler(this.IP_4_TB_TextChanged);
         this.IP_4_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IP_4_TB_KeyPress);
         // 
         // label5
         // 
         this.label5.AutoSize = true;
         this.label5.Location = new System.Drawing.Point(47, 7);
         this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label5.Name = "label5";
         this.label5.Size = new System.Drawing.Size(11, 17);
         this.label5.TabIndex = 0;
         this.label5.Text = ".";
         // 
         // label6
         // 
         this.label6.AutoSize = true;
         this.label6.Location = new System.Drawing.Point(104, 6);
         this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label6.Name = "label6";
         this.label6.Size = new System.Drawing.Size(11, 17);
         this.label6.TabIndex = 2;
         this.label6.Text = ".";
         // 
         // label7
         // 
         this.label7.AutoSize = true;
         this.label7.Location = new System.Drawing.Point(157, 7);
         this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label7.Name = "label7";
         this.label7.Size = new System.Drawing.Size(11, 17);
         this.label7.TabIndex = 3;
         this.label7.Text = ".";
         // 
         // label8
         // 
         this.label8.AutoSize = true;
         this.label8.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label8.Location = new System.Drawing.Point(30, 128);
         this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label8.Name = "label8";
         this.label8.Size = new System.Drawing.Size(44, 17);
         this.label8.TabIndex = 0;
         this.label8.Text = "Mask:";
         // 
         // label12
         // 
         this.label12.AutoSize = true;
         this.label12.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label12.Location = new System.Drawing.Point(10, 165);
         this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label12.Name = "label12";
         this.label12.Size = new System.Drawing.Size(64, 17);
         this.label12.TabIndex = 0;
         this.label12.Text = "Gateway:";
         // 
         // panel1
         // 
         this.panel1.BackColor = System.Drawing.SystemColors.Window;
         this.panel1.Controls.Add(this.IP_3_TB);
         this.panel1.Controls.Add(this.label5);
         this.panel1.Controls.Add(this.IP_1_TB);
         this.panel1.Controls.Add(this.label7);
         this.panel1.Controls.Add(this.IP_2_TB);
         this.panel1.Controls.Add(this.IP_4_TB);
         this.panel1.Controls.Add(this.label6);
         this.panel1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.panel1.Location = new System.Drawing.Point(79, 81);
         this.panel1.Margin = new System.Windows.Forms.Padding(2);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(215, 27);
         this.panel1.TabIndex = 4;
         // 
         // panel2
         // 
         this.panel2.BackColor = System.Drawing.SystemColors.Window;
         this.panel2.Controls.Add(this.MK_3_TB);
         this.panel2.Controls.Add(this.label9);
         this.panel2.Controls.Add(this.MK_1_TB);
         this.panel2.Controls.Add(this.label10);
         this.panel2.Controls.Add(this.MK_2_TB);
         this.panel2.Controls.Add(this.MK_4_TB);
         this.panel2.Controls.Add(this.label11);
         this.panel2.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.panel2.Location = new System.Drawing.Point(79, 122);
         this.panel2.Margin = new System.Windows.Forms.Padding(2);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(215, 27);
         this.panel2.TabIndex = 5;
         // 
         // MK_3_TB
         // 
         this.MK_3_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MK_3_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MK_3_TB.Location = new System.Drawing.Point(114, 5);
         this.MK_3_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MK_3_TB.Name = "MK_3_TB";
         this.MK_3_TB.Size = new System.Drawing.Size(43, 18);
         this.MK_3_TB.TabIndex = 8;
         this.MK_3_TB.Text = "192";
         this.MK_3_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MK_3_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MK_3_TB_MouseClick);
         this.MK_3_TB.TextChanged += new System.EventHandler(this.MK_3_TB_TextChanged);
         this.MK_3_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MK_3_TB_KeyPress);
         // 
         // label9
         // 
         this.label9.AutoSize = true;
         this.label9.Location = new System.Drawing.Point(47, 7);
         this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label9.Name = "label9";
         this.label9.Size = new System.Drawing.Size(11, 17);
         this.label9.TabIndex = 0;
         this.label9.Text = ".";
         // 
         // MK_1_TB
         // 
         this.MK_1_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MK_1_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MK_1_TB.Location = new System.Drawing.Point(2, 5);
         this.MK_1_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MK_1_TB.Name = "MK_1_TB";
         this.MK_1_TB.Size = new System.Drawing.Size(43, 18);
         this.MK_1_TB.TabIndex = 6;
         this.MK_1_TB.Text = "192";
         this.MK_1_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MK_1_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MK_1_TB_MouseClick);
         this.MK_1_TB.TextChanged += new System.EventHandler(this.MK_1_TB_TextChanged);
         this.MK_1_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MK_1_TB_KeyPress);
         // 
         // label10
         // 
         this.label10.AutoSize = true;
         this.label10.Location = new System.Drawing.Point(157, 7);
         this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label10.Name = "label10";
         this.label10.Size = new System.Drawing.Size(11, 17);
         this.label10.TabIndex = 3;
         this.label10.Text = ".";
         // 
         // MK_2_TB
         // 
         this.MK_2_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MK_2_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MK_2_TB.Location = new System.Drawing.Point(58, 5);
         this.MK_2_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MK_2_TB.Name = "MK_2_TB";
         this.MK_2_TB.Size = new System.Drawing.Size(43, 18);
         this.MK_2_TB.TabIndex = 7;
         this.MK_2_TB.Text = "192";
         this.MK_2_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MK_2_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MK_2_TB_MouseClick);
         this.MK_2_TB.TextChanged += new System.EventHandler(this.MK_2_TB_TextChanged);
         this.MK_2_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MK_2_TB_KeyPress);
         // 
         // MK_4_TB
         // 
         this.MK_4_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MK_4_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MK_4_TB.Location = new System.Drawing.Point(170, 5);
         this.MK_4_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MK_4_TB.Name = "MK_4_TB";
         this.MK_4_TB.Size = new System.Drawing.Size(43, 18);
         this.MK_4_TB.TabIndex = 9;
         this.MK_4_TB.Text = "192";
         this.MK_4_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MK_4_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MK_4_TB_MouseClick);
         this.MK_4_TB.TextChanged += new System.EventHandler(this.MK_4_TB_TextChanged);
         this.MK_4_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MK_4_TB_KeyPress);
         // 
         // label11
         // 
         this.label11.AutoSize = true;
         this.label11.Location = new System.Drawing.Point(104, 6);
         this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label11.Name = "label11";
         this.label11.Size = new System.Drawing.Size(11, 17);
         this.label11.TabIndex = 2;
         this.label11.Text = ".";
         // 
         // panel3
         // 
         this.panel3.BackColor = System.Drawing.SystemColors.Window;
         this.panel3.Controls.Add(this.GW_3_TB);
         this.panel3.Controls.Add(this.label13);
         this.panel3.Controls.Add(this.GW_1_TB);
         this.panel3.Controls.Add(this.label14);
         this.panel3.Controls.Add(this.GW_2_TB);
         this.panel3.Controls.Add(this.GW_4_TB);
         this.panel3.Controls.Add(this.label15);
         this.panel3.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.panel3.Location = new System.Drawing.Point(79, 160);
         this.panel3.Margin = new System.Windows.Forms.Padding(2);
         this.panel3.Name = "panel3";
         this.panel3.Size = new System.Drawing.Size(215, 27);
         this.panel3.TabIndex = 5;
         // 
         // GW_3_TB
         // 
         this.GW_3_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.GW_3_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.GW_3_TB.Location = new System.Drawing.Point(114, 5);
         this.GW_3_TB.Margin = new System.Windows.Forms.Padding(2);
         this.GW_3_TB.Name = "GW_3_TB";
         this.GW_3_TB.Size = new System.Drawing.Size(43, 18);
         this.GW_3_TB.TabIndex = 12;
         this.GW_3_TB.Text = "192";
         this.GW_3_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.GW_3_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GW_3_TB_MouseClick);
         this.GW_3_TB.TextChanged += new System.EventHandler(this.GW_3_TB_TextChanged);
         this.GW_3_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GW_3_TB_KeyPress);
         // 
         // label13
         // 
         this.label13.AutoSize = true;
         this.label13.Location = new System.Drawing.Point(47, 7);
         this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label13.Name = "label13";
         this.label13.Size = new System.Drawing.Size(11, 17);
         this.label13.TabIndex = 0;
         this.label13.Text = ".";
         // 
         // GW_1_TB
         // 
         this.GW_1_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.GW_1_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.GW_1_TB.Location = new System.Drawing.Point(2, 5);
         this.GW_1_TB.Margin = new System.Windows.Forms.Padding(2);
         this.GW_1_TB.Name = "GW_1_TB";
         this.GW_1_TB.Size = new System.Drawing.Size(43, 18);
         this.GW_1_TB.TabIndex = 10;
         this.GW_1_TB.Text = "192";
         this.GW_1_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.GW_1_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GW_1_TB_MouseClick);
         this.GW_1_TB.TextChanged += new System.EventHandler(this.GW_1_TB_TextChanged);
         this.GW_1_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GW_1_TB_KeyPress);
         // 
         // label14
         // 
         this.label14.AutoSize = true;
         this.label14.Location = new System.Drawing.Point(157, 7);
         this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label14.Name = "label14";
         this.label14.Size = new System.Drawing.Size(11, 17);
         this.label14.TabIndex = 3;
         this.label14.Text = ".";
         // 
         // GW_2_TB
         // 
         this.GW_2_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.GW_2_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.GW_2_TB.Location = new System.Drawing.Point(58, 5);
         this.GW_2_TB.Margin = new System.Windows.Forms.Padding(2);
         this.GW_2_TB.Name = "GW_2_TB";
         this.GW_2_TB.Size = new System.Drawing.Size(43, 18);
         this.GW_2_TB.TabIndex = 11;
         this.GW_2_TB.Text = "192";
         this.GW_2_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.GW_2_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GW_2_TB_MouseClick);
         this.GW_2_TB.TextChanged += new System.EventHandler(this.GW_2_TB_TextChanged);
         this.GW_2_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GW_2_TB_KeyPress);
         // 
         // GW_4_TB
         // 
         this.GW_4_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.GW_4_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.GW_4_TB.Location = new System.Drawing.Point(170, 5);
         this.GW_4_TB.Margin = new System.Windows.Forms.Padding(2);
         this.GW_4_TB.Name = "GW_4_TB";
         this.GW_4_TB.Size = new System.Drawing.Size(43, 18);
         this.GW_4_TB.TabIndex = 13;
         this.GW_4_TB.Text = "192";
         this.GW_4_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.GW_4_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GW_4_TB_MouseClick);
         this.GW_4_TB.TextChanged += new System.EventHandler(this.GW_4_TB_TextChanged);
         this.GW_4_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GW_4_TB_KeyPress);
         // 
         // label15
         // 
         this.label15.AutoSize = true;
         this.label15.Location = new System.Drawing.Point(104, 6);
         this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label15.Name = "label15";
         this.label15.Size = new System.Drawing.Size(11, 17);
         this.label15.TabIndex = 2;
         this.label15.Text = ".";
         // 
         // label16
         // 
         this.label16.AutoSize = true;
         this.label16.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label16.Location = new System.Drawing.Point(205, 10);
         this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label16.Name = "label16";
         this.label16.Size = new System.Drawing.Size(42, 17);
         this.label16.TabIndex = 0;
         this.label16.Text = "MAC:";
         this.label16.DoubleClick += new System.EventHandler(this.Label16_DoubleClick);
         // 
         // OK_BTN
         // 
         this.OK_BTN.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.OK_BTN.Location = new System.Drawing.Point(311, 160);
         this.OK_BTN.Margin = new System.Windows.Forms.Padding(2);
         this.OK_BTN.Name = "OK_BTN";
         this.OK_BTN.Size = new System.Drawing.Size(56, 27);
         this.OK_BTN.TabIndex = 15;
         this.OK_BTN.Text = "OK";
         this.OK_BTN.UseVisualStyleBackColor = true;
         this.OK_BTN.Click += new System.EventHandler(this.OK_BTN_Click);
         // 
         // MAC_LB
         // 
         this.MAC_LB.AutoSize = true;
         this.MAC_LB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_LB.ForeColor = System.Drawing.SystemColors.HotTrack;
         this.MAC_LB.Location = new System.Drawing.Point(244, 10);
         this.MAC_LB.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.MAC_LB.Name = "MAC_LB";
         this.MAC_LB.Size = new System.Drawing.Size(123, 17);
         this.MAC_LB.TabIndex = 0;
         this.MAC_LB.Text = "AA:BB:CC:DD:EE:FF";
         this.MAC_LB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // DHCP_CKB
         // 
         this.DHCP_CKB.AutoSize = true;
         this.DHCP_CKB.Location = new System.Drawing.Point(57, 56);
         this.DHCP_CKB.Name = "DHCP_CKB";
         this.DHCP_CKB.Size = new System.Drawing.Size(107, 21);
         this.DHCP_CKB.TabIndex = 14;
         this.DHCP_CKB.Text = "DHCP Enable";
         this.DHCP_CKB.UseVisualStyleBackColor = true;
         this.DHCP_CKB.CheckedChanged += new System.EventHandler(this.DHCP_CKB_CheckedChanged);
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.label2.Location = new System.Drawing.Point(10, 206);
         this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(42, 17);
         this.label2.TabIndex = 0;
         this.label2.Text = "MAC:";
         // 
         // panel4
         // 
         this.panel4.BackColor = System.Drawing.SystemColors.Window;
         this.panel4.Controls.Add(this.MAC_6_TB);
         this.panel4.Controls.Add(this.label21);
         this.panel4.Controls.Add(this.MAC_5_TB);
         this.panel4.Controls.Add(this.label20);
         this.panel4.Controls.Add(this.MAC_4_TB);
         this.panel4.Controls.Add(this.label19);
         this.panel4.Controls.Add(this.MAC_3_TB);
         this.panel4.Controls.Add(this.label18);
         this.panel4.Controls.Add(this.MAC_2_TB);
         this.panel4.Controls.Add(this.label17);
         this.panel4.Controls.Add(this.MAC_1_TB);
         this.panel4.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.panel4.Location = new System.Drawing.Point(50, 201);
         this.panel4.Margin = new System.Windows.Forms.Padding(2);
         this.panel4.Name = "panel4";
         this.panel4.Size = new System.Drawing.Size(256, 27);
         this.panel4.TabIndex = 5;
         // 
         // MAC_6_TB
         // 
         this.MAC_6_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_6_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_6_TB.Location = new System.Drawing.Point(222, 4);
         this.MAC_6_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_6_TB.Name = "MAC_6_TB";
         this.MAC_6_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_6_TB.TabIndex = 23;
         this.MAC_6_TB.Text = "00";
         this.MAC_6_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_6_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_6_TB_MouseClick);
         this.MAC_6_TB.TextChanged += new System.EventHandler(this.MAC_6_TB_TextChanged);
         this.MAC_6_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_6_TB_KeyPress);
         // 
         // label21
         // 
         this.label21.AutoSize = true;
         this.label21.Location = new System.Drawing.Point(209, 4);
         this.label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label21.Name = "label21";
         this.label21.Size = new System.Drawing.Size(11, 17);
         this.label21.TabIndex = 22;
         this.label21.Text = ":";
         // 
         // MAC_5_TB
         // 
         this.MAC_5_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_5_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_5_TB.Location = new System.Drawing.Point(177, 4);
         this.MAC_5_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_5_TB.Name = "MAC_5_TB";
         this.MAC_5_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_5_TB.TabIndex = 21;
         this.MAC_5_TB.Text = "A0";
         this.MAC_5_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_5_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_5_TB_MouseClick);
         this.MAC_5_TB.TextChanged += new System.EventHandler(this.MAC_5_TB_TextChanged);
         this.MAC_5_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_5_TB_KeyPress);
         // 
         // label20
         // 
         this.label20.AutoSize = true;
         this.label20.Location = new System.Drawing.Point(164, 4);
         this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label20.Name = "label20";
         this.label20.Size = new System.Drawing.Size(11, 17);
         this.label20.TabIndex = 20;
         this.label20.Text = ":";
         // 
         // MAC_4_TB
         // 
         this.MAC_4_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_4_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_4_TB.Location = new System.Drawing.Point(134, 4);
         this.MAC_4_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_4_TB.Name = "MAC_4_TB";
         this.MAC_4_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_4_TB.TabIndex = 19;
         this.MAC_4_TB.Text = "16";
         this.MAC_4_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_4_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_4_TB_MouseClick);
         this.MAC_4_TB.TextChanged += new System.EventHandler(this.MAC_4_TB_TextChanged);
         this.MAC_4_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_4_TB_KeyPress);
         // 
         // label19
         // 
         this.label19.AutoSize = true;
         this.label19.Location = new System.Drawing.Point(121, 4);
         this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label19.Name = "label19";
         this.label19.Size = new System.Drawing.Size(11, 17);
         this.label19.TabIndex = 18;
         this.label19.Text = ":";
         // 
         // MAC_3_TB
         // 
         this.MAC_3_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_3_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_3_TB.Location = new System.Drawing.Point(91, 4);
         this.MAC_3_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_3_TB.Name = "MAC_3_TB";
         this.MAC_3_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_3_TB.TabIndex = 17;
         this.MAC_3_TB.Text = "E0";
         this.MAC_3_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_3_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_3_TB_MouseClick);
         this.MAC_3_TB.TextChanged += new System.EventHandler(this.MAC_3_TB_TextChanged);
         this.MAC_3_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_3_TB_KeyPress);
         // 
         // label18
         // 
         this.label18.AutoSize = true;
         this.label18.Location = new System.Drawing.Point(78, 4);
         this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label18.Name = "label18";
         this.label18.Size = new System.Drawing.Size(11, 17);
         this.label18.TabIndex = 16;
         this.label18.Text = ":";
         // 
         // MAC_2_TB
         // 
         this.MAC_2_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_2_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_2_TB.Location = new System.Drawing.Point(48, 5);
         this.MAC_2_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_2_TB.Name = "MAC_2_TB";
         this.MAC_2_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_2_TB.TabIndex = 15;
         this.MAC_2_TB.Text = "0D";
         this.MAC_2_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_2_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_2_TB_MouseClick);
         this.MAC_2_TB.TextChanged += new System.EventHandler(this.MAC_2_TB_TextChanged);
         this.MAC_2_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_2_TB_KeyPress);
         // 
         // label17
         // 
         this.label17.AutoSize = true;
         this.label17.Location = new System.Drawing.Point(35, 5);
         this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label17.Name = "label17";
         this.label17.Size = new System.Drawing.Size(11, 17);
         this.label17.TabIndex = 0;
         this.label17.Text = ":";
         // 
         // MAC_1_TB
         // 
         this.MAC_1_TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.MAC_1_TB.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.MAC_1_TB.Location = new System.Drawing.Point(2, 5);
         this.MAC_1_TB.Margin = new System.Windows.Forms.Padding(2);
         this.MAC_1_TB.Name = "MAC_1_TB";
         this.MAC_1_TB.Size = new System.Drawing.Size(28, 18);
         this.MAC_1_TB.TabIndex = 10;
         this.MAC_1_TB.Text = "00";
         this.MAC_1_TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.MAC_1_TB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MAC_1_TB_MouseClick);
         this.MAC_1_TB.TextChanged += new System.EventHandler(this.MAC_1_TB_TextChanged);
         this.MAC_1_TB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MAC_1_TB_KeyPress);
         // 
         // SetMAC_CKB
         // 
         this.SetMAC_CKB.AutoSize = true;
         this.SetMAC_CKB.Location = new System.Drawing.Point(174, 55);
         this.SetMAC_CKB.Name = "SetMAC_CKB";
         this.SetMAC_CKB.Size = new System.Drawing.Size(80, 21);
         this.SetMAC_CKB.TabIndex = 16;
         this.SetMAC_CKB.Text = "Set MAC";
         this.SetMAC_CKB.UseVisualStyleBackColor = true;
         this.SetMAC_CKB.Visible = false;
         // 
         // NetworkSetting
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(379, 241);
         this.Controls.Add(this.SetMAC_CKB);
         this.Controls.Add(this.DHCP_CKB);
         this.Controls.Add(this.OK_BTN);
         this.Controls.Add(this.panel4);
         this.Controls.Add(this.panel3);
         this.Controls.Add(this.panel2);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.Alias_TB);
         this.Controls.Add(this.Name_LB);
         this.Controls.Add(this.label2);
         this.Controls.Add(this.label12);
         this.Controls.Add(this.label3);
         this.Controls.Add(this.label8);
         this.Controls.Add(this.label4);
         this.Controls.Add(this.MAC_LB);
         this.Controls.Add(this.label16);
         this.Controls.Add(this.label1);
         this.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.ImeMode = System.Windows.Forms.ImeMode.Disable;
         this.KeyPreview = true;
         this.Margin = new System.Windows.Forms.Padding(4);
         this.MaximizeBox = false;
         this.Name = "NetworkSetting";
         this.Text = "NetworkSetting";
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NetworkSetting_KeyDown);
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.panel2.ResumeLayout(false);
         this.panel2.PerformLayout();
         this.panel3.ResumeLayout(false);
         this.panel3.PerformLayout();
         this.panel4.ResumeLayout(false);
         this.panel4.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

   }
}
