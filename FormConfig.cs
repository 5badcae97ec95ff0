/*
 * Edits the saved settings in a dialog. On Load it fills the type list with every leaf of the type
 * menu and the region list with the location menu's direct children, then selects the values held
 * by the ConfigFile it was given. Only OK writes back, passing the combo texts, the check state
 * and the font size to WriteConfigFile; Cancel leaves the file untouched.
 */
using System;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// 設定ダイアログ（種類・地域・保存・フォントサイズ）
	/// </summary>
	public class FormConfig : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ComboBox comboBoxLocation;
		private System.Windows.Forms.CheckBox checkBoxSave;
		private System.Windows.Forms.Label labelFontSize;
		private System.Windows.Forms.NumericUpDown numericUpDownFontSize;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private MenuItem menuItemLocation;
		private MenuItem menuItemType;
		private ConfigFile configFile;

		public FormConfig(MenuItem location, MenuItem type, ConfigFile config)
		{
			menuItemLocation = location;
			menuItemType = type;
			configFile = config;
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelType = new System.Windows.Forms.Label();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.labelLocation = new System.Windows.Forms.Label();
			this.comboBoxLocation = new System.Windows.Forms.ComboBox();
			this.checkBoxSave = new System.Windows.Forms.CheckBox();
			this.labelFontSize = new System.Windows.Forms.Label();
			this.numericUpDownFontSize = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(12, 15);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(90, 20);
			this.labelType.Text = "種類";
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Location = new System.Drawing.Point(108, 12);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(300, 20);
			this.comboBoxType.TabIndex = 0;
			// 
			// labelLocation
			// 
			this.labelLocation.Location = new System.Drawing.Point(12, 45);
			this.labelLocation.Name = "labelLocation";
			this.labelLocation.Size = new System.Drawing.Size(90, 20);
			this.labelLocation.Text = "地域";
			// 
			// comboBoxLocation
			// 
			this.comboBoxLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLocation.Location = new System.Drawing.Point(108, 42);
			this.comboBoxLocation.Name = "comboBoxLocation";
			this.comboBoxLocation.Size = new System.Drawing.Size(300, 20);
			this.comboBoxLocation.TabIndex = 1;
			// 
			// checkBoxSave
			// 
			this.checkBoxSave.Location = new System.Drawing.Point(108, 72);
			this.checkBoxSave.Name = "checkBoxSave";
			this.checkBoxSave.Size = new System.Drawing.Size(200, 20);
			this.checkBoxSave.TabIndex = 2;
			this.checkBoxSave.Text = "保存";
			// 
			// labelFontSize
			// 
			this.labelFontSize.Location = new System.Drawing.Point(12, 104);
			this.labelFontSize.Name = "labelFontSize";
			this.labelFontSize.Size = new System.Drawing.Size(90, 20);
			this.labelFontSize.Text = "フォントサイズ";
			// 
			// numericUpDownFontSize
			// 
			this.numericUpDownFontSize.Location = new System.Drawing.Point(108, 102);
			this.numericUpDownFontSize.Maximum = new decimal(new int[] {100, 0, 0, 0});
			this.numericUpDownFontSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numericUpDownFontSize.Name = "numericUpDownFontSize";
			this.numericUpDownFontSize.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownFontSize.TabIndex = 3;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(252, 138);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(333, 138);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "キャンセル";
			// 
			// FormConfig
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(420, 175);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.comboBoxType);
			this.Controls.Add(this.labelLocation);
			this.Controls.Add(this.comboBoxLocation);
			this.Controls.Add(this.checkBoxSave);
			this.Controls.Add(this.labelFontSize);
			this.Controls.Add(this.numericUpDownFontSize);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConfig";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定";
			this.Load += new System.EventHandler(this.FormConfig_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormConfig_Load(object sender, System.EventArgs e)
		{
			AddLeafNames(menuItemType);
			foreach(MenuItem mi in menuItemLocation.MenuItems)
				comboBoxLocation.Items.Add(mi.Text);

			comboBoxType.SelectedItem = configFile.TypeName;
			comboBoxLocation.SelectedItem = configFile.LocationName;
			checkBoxSave.Checked = configFile.Save;
			// The Value setter throws when the stored size lies outside the 1 to 100 range set in
			// InitializeComponent.
			numericUpDownFontSize.Value = configFile.FontSize;
		}

		/// <summary>
		/// Lists only leaf items, the texts that FormMain's FindMenu can match at the next start.
		/// </summary>
		private void AddLeafNames(MenuItem menuItem)
		{
			foreach(MenuItem mi in menuItem.MenuItems)
			{
				// An item with submenus is a group, so it is not listed and its children are
				// searched instead.
				if(mi.MenuItems.Count == 0)
					comboBoxType.Items.Add(mi.Text);
				else
					AddLeafNames(mi);
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			configFile.WriteConfigFile(comboBoxType.Text, comboBoxLocation.Text, checkBoxSave.Checked, numericUpDownFontSize.Value);
		}
	}
}
