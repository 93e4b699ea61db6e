/*
 * Builds an editor for one group of module parameters from a set of parameter rows, and moves
 * their values to and from the device through the Modbus register calls in dll_import. The
 * constructor copies the rows into tabellaParam2, reads each register once, and lays
 * single-register rows out as label/value pairs, two to a grid row; the one row after them fills
 * the free-text data box. Every edit goes through TextBoxValue_Changed, which stores the new text
 * in the table's value column and sets its edit flag. Write sends only flagged rows, Read
 * refreshes the boxes from the device, and Save asks the module to store its configuration and
 * then polls until it finishes. Table columns are read by position, so address must stay first,
 * value fourth and type fifth.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace IOLModuleConfigurator
{
    public partial class UserControl2 : UserControl
    {
        private UserCtrl_ConnectCom comControls;
        /// <summary>
        /// Holds a copy of the parameter rows plus an Edit column. btWrite_Click and btRead_Click
        /// take address, value and type from column positions 0, 3 and 4.
        /// </summary>
        private DataTable tabellaParam2 = new DataTable();
        /// <summary>
        /// Leaves tabellaParam2 empty and keeps the grid as the designer built it.
        /// </summary>
        public UserControl2()
        {
            InitializeComponent();
        }
        public UserControl2(DataRow[] d, string subsection, UserCtrl_ConnectCom comControlsInstance)
        {
            InitializeComponent();

			this.groupBox1.Text = subsection;

            // CopyToDataTable throws on an empty array, so d must hold at least one row.
            tabellaParam2 = d.CopyToDataTable();

			// Added after the copy, so it becomes the last column and the positional reads of
			// columns 0 to 4 still line up.
			tabellaParam2.Columns.Add("Edit");

            // Drops the designer's placeholder styles before the rebuild. The four AutoSize
            // columns hold name, value, name, value.
            TabPanParam2.Controls.Clear();
            TabPanParam2.ColumnStyles.Clear();
            TabPanParam2.RowStyles.Clear();

            TabPanParam2.ColumnCount = tabellaParam2.Columns.Count;
            TabPanParam2.RowCount = tabellaParam2.Rows.Count;
            TabPanParam2.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            TabPanParam2.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            TabPanParam2.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            TabPanParam2.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            // m alternates between 0 and 1. At 0 a cell starts a new grid row; at 1 it fills the
            // right half of the current one.
            int i = 0;
            int m = 0;

            for (i = 0; i < tabellaParam2.Rows.Count; i++ )
            {
                DataRow riga = tabellaParam2.Rows[i];

                // Hex address text, e.g. "1A" gives 26.
                int parAddr = Convert.ToInt16(riga.Field<string>("addr"), 16);
				string parType = riga.Field<string>("type");
				string memSubSec_ID = riga.Field<string>("memSubSecID");
                short[] temp;                                      
                byte resp = 0x00;
                int n = 0;
                int noCellRows = 0;

				//Group bit parameter per row
				if (memSubSec_ID == "41" || memSubSec_ID == "42") //Digital Input/Output Configuration
					noCellRows = 9;
				else if (memSubSec_ID == "33") //Uart Configuration
					noCellRows = 11;
				else if (memSubSec_ID == "34") //SPI Configuration
					noCellRows = 16;


				// Rows before noCellRows become single-register cells and the row at noCellRows
				// becomes the byte-array data row; later rows get no control. Any other
				// memSubSecID leaves noCellRows at 0, so row 0 becomes the data row.
				if (i < noCellRows)
				{
					// Rewritten for every cell row, so the label ends up showing the last cell's
					// address. TextBoxValue_Changed reads it back by skipping the 9-character
					// "Address: " prefix.
					lbAddr.Text = "Address: " + riga.Field<string>("addr");

					Label name_label = new Label();
					name_label.AutoSize = true;
					name_label.Text = riga.Field<string>("name");


					if (memSubSec_ID == "33" || memSubSec_ID == "34") //UART & SPI Configuration
					{
	                    // Keeps the text after the first '-' minus one character, e.g. "U1 - Baud"
	                    // becomes "Baud". A name without '-' throws here.
	                    name_label.Text = name_label.Text.Split('-')[1].Substring(1);
	                    this.Width = 542;
	                    groupBox1.Width = 522;
                	}
					    
					
					TextBox value_box = new TextBox();
					value_box.Width = 45;

					temp = new short[1];
					// Reads one input register at the row's address. On an error or no reply the
					// constructor returns, leaving later rows without controls and the data box
					// unfilled.
					n = dll_import.modbus_read_input_registers(2, parAddr, 1, temp, ref resp);
                    if (resp != 0)
                    {
                        MessageBox.Show("Exception when trying to send Modbus RTU read request.", "Read exception error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (n == 0)
                    {
                        MessageBox.Show("There is no slave response to the Modbus RTU read request.", "Read error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

					// For a type like "bit[3]" the box shows bit 3 of the register, e.g. 0x000A
					// gives 1. Other types show the whole register as "0x" plus four hex digits.
					if (parType.Split('[')[0] == "bit")
					{
						int i_Bit = Convert.ToInt32(parType.Split('[')[1].Split(']')[0]);
						value_box.Text = ((temp[0] >> i_Bit) & 1).ToString();
					}
					else
						value_box.Text = "0x" + temp[0].ToString("X4");

					if (riga.Field<string>("readonly") == "ro")
						value_box.ReadOnly = true;

					// Cells 0 and 1 share grid row 0, cells 2 and 3 share grid row 2, and so on,
					// so only even grid rows hold controls. For example, cell 3 goes to row 2,
					// columns 2 and 3.
					if (m == 0)
					{
						TabPanParam2.RowStyles.Add(new RowStyle(SizeType.AutoSize));
						m++;
						TabPanParam2.Controls.Add(name_label, 0, i);
						TabPanParam2.Controls.Add(value_box, 1, i);
					}
					else
					{
						m--;
						TabPanParam2.Controls.Add(name_label, 2, i - 1);
						TabPanParam2.Controls.Add(value_box, 3, i - 1);
					}
                    
					// Hooked after the first text is set, so filling the box does not mark the row
					// as edited.
					value_box.TextChanged += new EventHandler(TextBoxValue_Changed);
				}
				else if (i == noCellRows)
				{
					// A type like "uint8[32]" gives 32 / 2 = 16 registers of two bytes each.
					int no_uint = Convert.ToInt32(riga.Field<string>("type").Split('[')[1].Split(']')[0]) / 2;
					temp = new short[no_uint];

					n = dll_import.modbus_read_input_registers(2, parAddr, no_uint, temp, ref resp);
                    if (resp != 0)
                    {
                        MessageBox.Show("Exception when trying to send Modbus RTU read request.", "Read exception error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (n == 0)
                    {
                        MessageBox.Show("There is no slave response to the Modbus RTU read request.", "Read error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    m = 0;

  					// Each register becomes two hex bytes, high byte first, so 0x12AB appends "12
  					// AB ". The box is appended to, not cleared.
  					for (; m < no_uint; m++)
						{
							textData.Text += ((temp[m] >> 8) & 0xFF).ToString("X2");
							textData.Text += " ";
							textData.Text += ((temp[m] >> 0) & 0xFF).ToString("X2");
							textData.Text += " ";
						}

					if (riga.Field<string>("readonly") == "ro")
						textData.ReadOnly = true;

					textData.TextChanged += new EventHandler(TextBoxValue_Changed);
				}
            }
                       
        }

        /// <summary>
        /// Stores a changed box's value into tabellaParam2 and sets that row's edit flag, which
        /// btWrite_Click selects on.
        /// </summary>
        private void TextBoxValue_Changed(object sender, EventArgs e)
        {
            //per ogni parametro sapere in che cella è'
            Control parameter_value_box = (Control)sender;
            int row_no = 0;

            // A box inside the grid is a parameter cell. textData sits outside the grid and
            // reports Row -1.
            if (TabPanParam2.GetCellPosition(parameter_value_box).Row != -1)
            {
                // The grid row is used directly as the table row index, so a right-hand cell
                // stores into the table row of the left-hand cell on the same grid row.
                row_no = TabPanParam2.GetCellPosition(parameter_value_box).Row;
                string p_value = parameter_value_box.Text;

                // One-character text is treated as a bit cell. The whole register value is rebuilt
                // from every bit cell, not just from this one.
                if (p_value.Length == 1)    //significa che è un valore a 16 bit da aggregare
                {
                    int j;
                    string input_value = "";

                    if (tabellaParam2.Select("edit = true").Length != 0)
                    {
                        DataRow[] edited_rows = tabellaParam2.Select("edit = true");

                        foreach (DataRow r in edited_rows)
                        {
                            // Substring(9) skips "Address: ". The inner loop then clears edit on
                            // every row whose second column matches that of an edited row at this
                            // address.
                            if (r.ItemArray[0].ToString() == (lbAddr.Text).Substring(9))
                            {
                                for (int li = 0; li < tabellaParam2.Rows.Count; li++ )
                                {
                                    if (tabellaParam2.Rows[li].ItemArray[1] == r.ItemArray[1])
                                        tabellaParam2.Rows[li].SetField<bool>("edit", false);
                                }
                            }
                        }
                    }

                    // Each cell has two controls and each grid row four, and adding 2 rounds up
                    // for an odd cell count. For example, 9 cells give 18 controls, and 20 / 4 = 5
                    // grid rows.
                    int ctrl_no = (TabPanParam2.Controls.Count + 2) / 4; // 4 come numero di colonne
                    
                    //Ciclo for che scorre le righe di TabPanParam2 e salva in input_value il nuovo valore
                    for (j = 0; j < ctrl_no; j++)
                    {
                        // Cells are read from grid rows 2*j, so the string is built with bit 0
                        // first. A grid row holds 4 controls, and with an odd count of cells the last
                        // one holds 2, leaving column 3 empty.
                        input_value += TabPanParam2.GetControlFromPosition(1, 2 * j).Text;
                        Control odd_cell = TabPanParam2.GetControlFromPosition(3, 2 * j);
                        if (odd_cell != null)
                            input_value += odd_cell.Text;
                    }

                    // These zeros become leading zeros after the reversal, so they do not change
                    // the value.
                    while (2 * j < 16)
                    {
                        input_value += "0";
                        j++; j++;
                    }

                    // Reversing puts bit 0 last for base-2 parsing: cells 1, 1, 0 build "110",
                    // which reverses to "011" = 3 and is stored as "3".
                    char[] temp = input_value.ToCharArray();
                    Array.Reverse(temp);
                    input_value = new string(temp);
                    try
                    {
                        input_value = System.Convert.ToInt32(input_value, 2).ToString("x");
                    }
                    catch (FormatException)
                    {
                        // A cell other than 0 or 1 leaves the register unedited until corrected.
                        MessageBox.Show("A bit cell takes 0 or 1.", "Value error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    
                    tabellaParam2.Rows[row_no].SetField<string>("value", input_value);
                }
                else
                {
                    // Longer or empty text is stored exactly as typed, e.g. "0x00FF".
                    tabellaParam2.Rows[row_no].SetField<string>("value", p_value);
                }
            }
            else
            {
                // In a DataColumn LIKE pattern, "[" must be written as "[[]". This matches the
                // first "uint8[...]" row and needs one to exist, or data_rows[0] throws.
                DataRow[] data_rows = tabellaParam2.Select("type LIKE 'uint8[[]%'");
                row_no = tabellaParam2.Rows.IndexOf(data_rows[0]);
                
                // Setting Text raises TextChanged again, which re-enters this handler with the
                // stripped text.
                if (parameter_value_box.Text.Contains("\r\n"))
					parameter_value_box.Text = parameter_value_box.Text.Replace("\r\n", "");

                tabellaParam2.Rows[row_no].SetField<string>("value", parameter_value_box.Text);
            }

            tabellaParam2.Rows[row_no].SetField<bool>("edit", true);
        }

        /// <summary>
        /// Sends every flagged row to the device as holding registers. The status box shows the
        /// last row's result, and a failed row does not stop the rows after it.
        /// </summary>
        private void btWrite_Click(object sender, EventArgs e)
        {
            DataRow[] edit_rows = tabellaParam2.Select("edit = true");
            string tb_values = textData.Text;

            try
            {
                txtWriteDone.Visible = false;

                foreach (DataRow row in edit_rows)
                {
                    int addr = Convert.ToInt32((string)row.ItemArray[0], 16);
                    int d_byte = Convert.ToInt32((string)row.ItemArray[2], 16);
                    string type = row.ItemArray[4].ToString();
                    byte resp = 0;
                    int no_uint = 1;
                    if (type.Split('[')[0] == "uint8")
                        no_uint = Convert.ToInt32(type.Split('[')[1].Split(']')[0]) / 2; 

                    //Cast da tipo string a short[]
                    short[] temp = new short[no_uint];
                    // A bit row holds the rebuilt register as hex, e.g. "5" becomes 0x0005.
                    // ToInt16 also takes values above 7FFF, e.g. "FFFF" becomes -1.
                    if (type.Split('[')[0] == "bit")
                        temp[0] = System.Convert.ToInt16(row.ItemArray[3].ToString(), 16);
                    else if (type.Split('[')[0] == "uint8")
                    {
                        string s = row.ItemArray[3].ToString();

							// Spaces are removed and each four hex digits make one register, so
							// "12 34 56 78" gives 0x1234 and 0x5678. Too few digits throws
							// IndexOutOfRangeException, which the catch below handles.
							List<char> cr = new List<char>(s);
							cr.RemoveAll(SpaceCharacter);
							char[] chars = cr.ToArray();

                        for (int i = 0; i < no_uint; i++)
                        {
                            string u_str = chars[(4 * i) + 0].ToString() + chars[(4 * i) + 1] + chars[(4 * i) + 2] + chars[(4 * i) + 3];

                            temp[i] = System.Convert.ToInt16(u_str, 16);
                        }  
                    }
                    

                    int n = dll_import.modbus_write_holding_registers(2, addr, no_uint, temp, ref resp);

                    if (resp == 0x00 && n != 0)
                    {
                        txtWriteDone.Text = "Write done";
                        txtWriteDone.Visible = true;
                    }
                    else
                    {
                       	txtWriteDone.Text = "Write error";
                        txtWriteDone.Visible = true;
						if (resp != 0)
							MessageBox.Show("Exception when trying to send Modbus RTU write request.", "Write exception error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);

						if (n == 0)
							MessageBox.Show("No slave response when trying to send Modbus RTU write request.", "Write error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Puts textData back as it was when the click began.
                txtWriteDone.Text = "Write error: check value and dimension";
                txtWriteDone.Visible = true;
                textData.Text = tb_values;

                MessageBox.Show("Exception generated: " + ex.Message, "Write error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads every table row back from the device, including rows that have no control. The
        /// first failing row shows its error and returns before "Read done" is set.
        /// </summary>
        private void btRead_Click(object sender, EventArgs e)
        {
            DataRowCollection dr = tabellaParam2.Rows;
            string tb_values = textData.Text;

            try
            {
                txtReadDone.Visible = false;

                foreach (DataRow row in dr)
                {
                    int addr = Convert.ToInt32((string)row.ItemArray[0], 16);
                    int d_byte = Convert.ToInt32((string)row.ItemArray[2], 16);
                    string type = row.ItemArray[4].ToString();
                    byte resp = 0;
                    int no_uint = 1;

                    if (type.Split('[')[0] == "uint8")
                        no_uint = Convert.ToInt32(type.Split('[')[1].Split(']')[0]) / 2;
                    short[] temp = new short[no_uint];

                    int n = dll_import.modbus_read_input_registers(2, addr, no_uint, temp, ref resp);
                    if (resp == 0 && n != 0)
                    {
                        // Setting a cell's Text raises TextBoxValue_Changed when the text differs,
                        // so read-back values are written into the table and flagged as edited.
                        if (type.Split('[')[0] == "bit")
                        {
                            // Grid row 2k holds bit 2k in column 1 and bit 2k+1 in column 3; an
                            // odd number of cells leaves column 3 of the last grid row empty.
                            for (int i_cell = 0; i_cell < (TabPanParam2.Controls.Count + 2) / 4; i_cell++)
                            {
                                Control temp_cont = TabPanParam2.GetControlFromPosition(1, 2 * i_cell);
                                // The cell's position picks the bit, not the row's own bit index:
                                // grid row 2k's left cell gets bit 2k.
                                temp_cont.Text = ((temp[0] >> (2 * i_cell)) & 1).ToString();
                                Control temp_cont_plus = TabPanParam2.GetControlFromPosition(3, 2 * i_cell);
                                if (temp_cont_plus != null)
                                    temp_cont_plus.Text = ((temp[0] >> (2 * i_cell + 1)) & 1).ToString();
                            }
                        }
                        else if (type.Split('[')[0] == "uint8")
                        {
                            textData.Text = "";
                            for (int i = 0; i < no_uint; i++)
                            {
                                textData.Text += ((temp[i] >> 8) & 0xFF).ToString("X2");
                                textData.Text += " ";
                                textData.Text += ((temp[i] >> 0) & 0xFF).ToString("X2");
                                textData.Text += " ";
                            }
                        }                        
                    }
                    else
                    {
                        txtReadDone.Text = "Read error";
                        txtReadDone.Visible = true;
						if (resp != 0)
							MessageBox.Show("Exception when trying to send Modbus RTU read request.", "Read exception error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);

						if (n == 0)
							MessageBox.Show("No slave response when trying to send Modbus RTU read request.", "Read error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);

						return;
					}
                }
                txtReadDone.Text = "Read done";
                txtReadDone.Visible = true;
            }
            catch (Exception exr)
            {
                txtReadDone.Text = "Read error";
                txtReadDone.Visible = true;
                MessageBox.Show("Read error. Exception: " + exr.Message, "Read error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
                textData.Text = tb_values;
            }
            
        }

        /// <summary>
        /// Writes 0x0080 (bit 7 set) to register 398, then reads that register until bit 7 reads 0,
        /// stopping after 10000 reads beyond the first.
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
		{
			byte resp = 0;
			short[] temp = new short[] { 0x0080 };

			int n = dll_import.modbus_write_holding_registers(2, 398, 1, temp, ref resp);
			if (resp != 0 || n == 0)
			{
				txtSaveDone.Text = "Save error";
				return;
			}
			// This text appears right after a write that the module answered.
			txtSaveDone.Text = "Store config flag OK";
			// Repaints the box at once, since the polling loop below keeps the UI thread busy.
			txtSaveDone.Refresh();

			temp = new short[1];
			int count = 0;
			n = dll_import.modbus_read_input_registers(2, 398, 1, temp, ref resp);
			while (((temp[0] >> 7) & 1).ToString() != "0")
			{
				if (count == 10000)	//timeout
					break;

				n = dll_import.modbus_read_input_registers(2, 398, 1, temp, ref resp);
				count++;
			}

			// resp and n come only from the last read in the loop.
			if (resp != 0 || n == 0)
				txtSaveDone.Text = "Save error";
			else if (((temp[0] >> 7) & 1).ToString() == "0")
			{
				txtSaveDone.Text = "Save done";
			}
			else
				txtSaveDone.Text = "Store config flag not equal to 0";

			txtSaveDone.Refresh();
		}

		/// <summary>
		/// Predicate for List.RemoveAll in btWrite_Click. Only the space character is removed, so
		/// tabs and other whitespace stay among the digits.
		/// </summary>
		private static bool SpaceCharacter(char c)
		{
			return c.Equals(' ');
		}
	}
}
