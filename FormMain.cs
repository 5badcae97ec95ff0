/*
 * Shows weather map images and earthquake and tsunami lists fetched from the web, picked through a
 * menu tree, in one of three views: a web picture box or one of two list views. Menu handlers set
 * shared state (selectedTypeMenu, locationCode, currentTimeCommand, nowCastCommand), BuildUrl
 * formats it into a URL, and a ThreadImageLoader downloads that URL into the picture box while the
 * progress bar shows how far it has got. On load the type and location menus are built first, then
 * LoadConfig is posted to restore the saved type and location and open the matching view. Only the
 * newest loader is kept, and starting a load while it is active first asks whether to stop it.
 * Mouse drags pan the picture through a timer, and Enter or a double-click steps through zoom
 * levels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// Main window. It holds the menu-driven selection state and the one image loader that all
	/// handlers share.
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemMenuMain;
		private System.Windows.Forms.MenuItem menuItemType;
		private System.Windows.Forms.MenuItem menuItemLocation;
		private System.Windows.Forms.MenuItem menuItemTimeMain;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemTerminate;
		private System.Windows.Forms.MenuItem menuItemConfig;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ListView listViewEarthQuake;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView listViewTsunami;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ContextMenu contextMenuPicBox;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemCleanup;
		private System.Windows.Forms.MenuItem menuItemUpdate;
		private PictureBoxWeb pictureBoxWeb1;
		private System.Windows.Forms.Timer timer1;

		/// <summary>
		/// Code of the checked location menu item, used as the first URL argument for types that
		/// take a location. It stays null until a location is clicked or restored, and
		/// String.Format then inserts an empty string.
		/// </summary>
		private string locationCode;
		private Uri urlAmedas;
		/// <summary>
		/// Time argument for the URL. UpdateTimeMenu sets it to the time list's default, and a
		/// click on a time item sets it to that item's command.
		/// </summary>
		private string currentTimeCommand;
		/// <summary>
		/// Once a type has been picked it is "radar", "nowcast", "thunder" or "tornado". BuildUrl
		/// passes it only to targets containing "radnowc", as their third argument.
		/// </summary>
		private string nowCastCommand = "";
		/// <summary>
		/// Current zoom step. It is reset to SCALE_100 whenever a new image load starts, and
		/// ScalePictureBox advances it.
		/// </summary>
		private PictureBoxWeb.EnumScale eScale;
		private string currentDirectory;
		/// <summary>
		/// Starts as the first leaf of the first type group, set by CreateMenuForType. Map type
		/// clicks and LoadConfig replace it, but the list views leave it as it was.
		/// </summary>
		private MenuItemType selectedTypeMenu;
		private ConfigFile configFile = new ConfigFile();
		/// <summary>
		/// Only the most recently started loader is kept here, and its active flag decides whether
		/// a new load asks first.
		/// </summary>
		private ThreadImageLoader loadImageThread;
		private MenuTimeHander menuTimeHander = new MenuTimeHander();

		/// <summary>
		/// Drag origin and pending offset. MouseMove sets the offset and timer1 pans by a quarter
		/// of it on each tick.
		/// </summary>
		private int mouseDownX;
		private int mouseDownY;
		private int mouseDeltaX;
		private int mouseDeltaY;

		public FormMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemType = new System.Windows.Forms.MenuItem();
			this.menuItemMenuMain = new System.Windows.Forms.MenuItem();
			this.menuItemLocation = new System.Windows.Forms.MenuItem();
			this.menuItemTimeMain = new System.Windows.Forms.MenuItem();
			this.menuItemConfig = new System.Windows.Forms.MenuItem();
			this.menuItemCleanup = new System.Windows.Forms.MenuItem();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemTerminate = new System.Windows.Forms.MenuItem();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.listViewEarthQuake = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.listViewTsunami = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuPicBox = new System.Windows.Forms.ContextMenu();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.timer1 = new System.Windows.Forms.Timer();
			this.pictureBoxWeb1 = new PictureBoxWeb();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemType);
			this.mainMenu1.MenuItems.Add(this.menuItemMenuMain);
			// 
			// menuItemType
			// 
			this.menuItemType.Text = "種類";
			// 
			// menuItemMenuMain
			// 
			this.menuItemMenuMain.MenuItems.Add(this.menuItemLocation);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemTimeMain);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemConfig);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemCleanup);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemUpdate);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemAbout);
			this.menuItemMenuMain.MenuItems.Add(this.menuItemTerminate);
			this.menuItemMenuMain.Text = "メニュー";
			this.menuItemMenuMain.Popup += new System.EventHandler(this.menuItemMenuMain_Popup);
			// 
			// menuItemLocation
			// 
			this.menuItemLocation.Text = "地方";
			// 
			// menuItemTimeMain
			// 
			this.menuItemTimeMain.Text = "時間";
			// 
			// menuItemConfig
			// 
			this.menuItemConfig.Text = "設定";
			this.menuItemConfig.Click += new System.EventHandler(this.menuItemConfig_Click);
			// 
			// menuItemCleanup
			// 
			this.menuItemCleanup.Text = "古い画像を削除";
			this.menuItemCleanup.Click += new System.EventHandler(this.menuItemCleanup_Click);
			// 
			// menuItemUpdate
			// 
			this.menuItemUpdate.Text = "最新のバージョンを確認";
			this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Text = "About";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemTerminate
			// 
			this.menuItemTerminate.Text = "終了";
			this.menuItemTerminate.Click += new System.EventHandler(this.menuItemTerminate_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(17, 28);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(441, 18);
			this.progressBar1.Visible = false;
			// 
			// listViewEarthQuake
			// 
			this.listViewEarthQuake.Columns.Add(this.columnHeader1);
			this.listViewEarthQuake.Columns.Add(this.columnHeader2);
			this.listViewEarthQuake.Columns.Add(this.columnHeader3);
			this.listViewEarthQuake.Columns.Add(this.columnHeader4);
			this.listViewEarthQuake.Columns.Add(this.columnHeader5);
			this.listViewEarthQuake.Columns.Add(this.columnHeader6);
			this.listViewEarthQuake.Columns.Add(this.columnHeader7);
			this.listViewEarthQuake.FullRowSelect = true;
			this.listViewEarthQuake.Location = new System.Drawing.Point(17, 78);
			this.listViewEarthQuake.Name = "listViewEarthQuake";
			this.listViewEarthQuake.Size = new System.Drawing.Size(449, 359);
			this.listViewEarthQuake.TabIndex = 1;
			this.listViewEarthQuake.View = System.Windows.Forms.View.Details;
			this.listViewEarthQuake.Visible = false;
			this.listViewEarthQuake.SelectedIndexChanged += new System.EventHandler(this.listViewEarthQuake_SelectedIndexChanged);
			this.listViewEarthQuake.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "発表";
			this.columnHeader1.Width = 40;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "発生日時";
			this.columnHeader2.Width = 220;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "震央地";
			this.columnHeader3.Width = 200;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "マグニチュード";
			this.columnHeader4.Width = 100;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "最大震度";
			this.columnHeader5.Width = 100;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "URL";
			this.columnHeader6.Width = 400;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "";
			this.columnHeader7.Width = 60;
			// 
			// listViewTsunami
			// 
			this.listViewTsunami.Columns.Add(this.columnHeader8);
			this.listViewTsunami.Columns.Add(this.columnHeader10);
			this.listViewTsunami.Columns.Add(this.columnHeader11);
			this.listViewTsunami.Columns.Add(this.columnHeader13);
			this.listViewTsunami.Columns.Add(this.columnHeader14);
			this.listViewTsunami.FullRowSelect = true;
			this.listViewTsunami.Location = new System.Drawing.Point(41, 133);
			this.listViewTsunami.Name = "listViewTsunami";
			this.listViewTsunami.Size = new System.Drawing.Size(436, 223);
			this.listViewTsunami.TabIndex = 3;
			this.listViewTsunami.View = System.Windows.Forms.View.Details;
			this.listViewTsunami.Visible = false;
			this.listViewTsunami.SelectedIndexChanged += new System.EventHandler(this.listViewTsunami_SelectedIndexChanged);
			this.listViewTsunami.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "発表";
			this.columnHeader8.Width = 420;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "震央地";
			this.columnHeader10.Width = 200;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "マグニチュード";
			this.columnHeader11.Width = 100;
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "URL";
			this.columnHeader13.Width = 400;
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "";
			this.columnHeader14.Width = 60;
			// 
			// contextMenuPicBox
			// 
			this.contextMenuPicBox.MenuItems.Add(this.menuItemCopy);
			this.contextMenuPicBox.MenuItems.Add(this.menuItemSave);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Text = "Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Text = "場所を指定して保存";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// pictureBoxWeb1
			// 
			this.pictureBoxWeb1.ContextMenu = this.contextMenuPicBox;
			this.pictureBoxWeb1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxWeb1.FileName = null;
			this.pictureBoxWeb1.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxWeb1.Name = "pictureBoxWeb1";
			this.pictureBoxWeb1.Size = new System.Drawing.Size(640, 376);
			this.pictureBoxWeb1.TabIndex = 5;
			this.pictureBoxWeb1.Text = "pictureBoxWeb1";
			this.pictureBoxWeb1.DoubleClick += new System.EventHandler(this.pictureBoxWeb1_DoubleClick);
			this.pictureBoxWeb1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxWeb1_MouseMove);
			this.pictureBoxWeb1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxWeb1_MouseDown);
			this.pictureBoxWeb1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxWeb1_MouseUp);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 376);
			this.Controls.Add(this.listViewTsunami);
			this.Controls.Add(this.listViewEarthQuake);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.pictureBoxWeb1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu1;
			this.Name = "FormMain";
			this.Text = "WM6DeAmedas";
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormMain_Load(object sender, System.EventArgs e)
		{
			// Both menus are built before LoadConfig runs, because LoadConfig looks up the saved
			// type and location names in them.
			currentDirectory = ConfigFile.GetCurrentDirectory();
			CreateMenuForType();
			CreateLocationMenu();
			// Posted, so the first map loads once the window is made: Mono raises Load while the
			// form's handle is still being created, when a worker's Invoke would not be marshalled.
			BeginInvoke(new MethodInvoker(LoadConfig));

			// The lists are docked only here, so whichever list is shown fills the client area.
			// Both stay hidden until a list is fetched.
			listViewEarthQuake.Dock = DockStyle.Fill;
			listViewTsunami.Dock = DockStyle.Fill;

		}

		private void CreateLocationMenu()
		{
			// Fills menuItemLocation with location items, each wired to menuItemLocationEvent.
			MenuLocation ml = new MenuLocation();
			ml.Set(this.menuItemLocation, new System.EventHandler(this.menuItemLocationEvent));
		}

		private void LoadConfig()
		{
			// A restored type follows the same suffix rule for nowCastCommand as MenuTypeChanged,
			// and any other suffix leaves it as it was.
			configFile.ReadConfigFile();
			MenuItem mi = FindMenu(menuItemType, configFile.TypeName);
			if(mi != null)
			{
				mi.Checked = true;
				// If the saved type name matches no leaf item, selectedTypeMenu stays at the first
				// map item set by CreateMenuForType.
				selectedTypeMenu = (MenuItemType)mi;
				UpdateTimeMenu();
				if(mi.Text.EndsWith("降水"))
					nowCastCommand = "radar";
				else if(mi.Text.EndsWith("雷"))
					nowCastCommand = "thunder";
				else if(mi.Text.EndsWith("竜巻"))
					nowCastCommand = "tornado";
			}
			// These run even when no saved type matched, so the two menus then follow the default
			// item from CreateMenuForType.
			this.menuItemLocation.Enabled = selectedTypeMenu.LocationMenu;
			this.menuItemTimeMain.Enabled = selectedTypeMenu.TimeMenu;

			// If no location name matches, locationCode stays null and URLs that take a location
			// get an empty argument.
			MenuItem miLocation = FindMenu(menuItemLocation, configFile.LocationName);
			if(miLocation != null)
			{
				miLocation.Checked = true;
				locationCode = ((MenuItemLocation)miLocation).LocationCode;
			}

			// The view is picked from the saved type name's prefix once a menu item matched it.
			// A list opens as from its menu, which reports a failed fetch.
			if(mi != null && configFile.TypeName.StartsWith("地震"))
				menuItemEarthQuake_Click(mi, EventArgs.Empty);
			else if(mi != null && configFile.TypeName.StartsWith("津波"))
				menuItemTsunami_Click(mi, EventArgs.Empty);
			else
				ShowAmedas();
		}

		private void UpdateTimeMenu()
		{
			// Types without a time list leave both the time menu and currentTimeCommand unchanged.
			if(selectedTypeMenu.TimeList == null)
				return;
			// The list is refreshed, the submenu rebuilt, and currentTimeCommand reset to the
			// default. Any earlier time choice is lost unless the caller puts it back, as
			// menuItemMenuMain_Popup does.
			selectedTypeMenu.TimeList.Update();
			selectedTypeMenu.TimeList.SetTimeMenu(this.menuItemTimeMain, new System.EventHandler(this.menuItemTimeEvent));
			currentTimeCommand = selectedTypeMenu.TimeList.GetDefaultTimeCommand();
		}

		public void menuItemType_Click(object sender, System.EventArgs e)
		{
			// The sender must be a MenuItemType, because the cast throws for any other menu item.
			MenuTypeChanged((MenuItemType)sender);
		}

		private void MenuTypeChanged(MenuItemType mi)
		{
			// Checks are cleared through every nested submenu, so only the new type stays checked.
			ClearMenuCheck(this.menuItemType);
			mi.Checked = true;
			selectedTypeMenu = mi;
			// The picture box is shown before loading, which hides whichever list was visible.
			EnablePicBox();
			this.menuItemLocation.Enabled = mi.LocationMenu;
			this.menuItemTimeMain.Enabled = mi.TimeMenu;
			if(mi.Text.EndsWith("降水"))
				nowCastCommand = "radar";
			else if(mi.Text.EndsWith("雷"))
				nowCastCommand = "thunder";
			else if(mi.Text.EndsWith("竜巻"))
				nowCastCommand = "tornado";
			// The time menu's label decides whether precipitation uses the forecast command. For
			// example, a 降水 item gives "radar", and it becomes "nowcast" if menuItemTimeMain.Text
			// ends with 予測.
			if(menuItemTimeMain.Text.EndsWith("予測") && nowCastCommand == "radar")
				nowCastCommand = "nowcast";

			// The time list is refreshed only for types that use time. ShowAmedas comes last so
			// the URL picks up the new default time.
			if(menuItemTimeMain.Enabled)
				UpdateTimeMenu();
			ShowAmedas();
		}

		private void CreateMenuForType()
		{
			MenuForType mt = new MenuForType(menuTimeHander);
			mt.SetAmedasMenu(this.menuItemType, new System.EventHandler(this.menuItemType_Click));
			mt.SetEarthQuakeMenu(this.menuItemType, new System.EventHandler(this.menuItemEarthQuake_Click));
			mt.SetTsunamiMenu(this.menuItemType, new System.EventHandler(this.menuItemTsunami_Click));
			// The default selection is the first child of the first group added, which is the
			// group from SetAmedasMenu.
			selectedTypeMenu = (MenuItemType)this.menuItemType.MenuItems[0].MenuItems[0];
		}

		private void menuItemLocationEvent(object sender, System.EventArgs e)
		{
			// Only one location stays checked. The map reloads at once with the new code.
			ClearMenuCheck(this.menuItemLocation);
			((MenuItem)sender).Checked = true;
			locationCode = ((MenuItemLocation)sender).LocationCode;
			ShowAmedas();
		}

		private void menuItemTimeEvent(object sender, System.EventArgs e)
		{
			ClearMenuCheck(this.menuItemTimeMain);
			((MenuItem)sender).Checked = true;
			// Moving between a forecast time "(予想)" and an observed time flips radar and nowcast,
			// and thunder and tornado are left alone. For example, with "radar", clicking "… (予想)"
			// gives "nowcast", and a plain time after that brings back "radar".
			if(((MenuItem)sender).Text.EndsWith("(予想)") && nowCastCommand == "radar")
				nowCastCommand = "nowcast";
			else if(!((MenuItem)sender).Text.EndsWith("(予想)") && nowCastCommand == "nowcast")
				nowCastCommand = "radar";
			currentTimeCommand = ((MenuItemTime)sender).TimeCommand;
			ShowAmedas();
		}

		private void menuItemTimeMain_Popup(object sender, System.EventArgs e)
		{
			UpdateTimeMenu();
		}

		private void menuItemMenuMain_Popup(object sender, System.EventArgs e)
		{
			// The time list is rebuilt each time the main menu opens, so its entries follow the
			// current time. A chosen time that is still listed stays chosen.
			string timeCommand = currentTimeCommand;
			UpdateTimeMenu();
			// Example: the old choice is X and the rebuilt default is Y. If X is still listed it
			// is checked again and currentTimeCommand is set back to X, and if X is gone Y stays.
			// No reload happens here.
			foreach(MenuItemTime mit in this.menuItemTimeMain.MenuItems)
			{
				if(mit.TimeCommand != timeCommand)
					continue;
				ClearMenuCheck(this.menuItemTimeMain);
				mit.Checked = true;
				currentTimeCommand = timeCommand;
			}
		}

		private void ShowAmedas()
		{
			// Answering Yes aborts the running load and starts nothing new. Answering No starts
			// another loader, and the field then refers only to the new one.
			if(loadImageThread != null && loadImageThread.active) 
			{
				DialogResult result = MessageBox.Show("処理を中止しますか？", 
				"処理中です", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(result== DialogResult.Yes)
				{
					loadImageThread.Abort();
					return;
				}
			}
			// Nothing is loaded until some type has been selected.
			if(selectedTypeMenu == null)
				return;
			urlAmedas = BuildUrl();
			this.eScale = PictureBoxWeb.EnumScale.SCALE_100;
			// The loader receives the form, the picture box, the progress bar, the URL and the
			// config's save setting.
			loadImageThread = 
				new ThreadImageLoader(this, pictureBoxWeb1, progressBar1, urlAmedas, configFile.Save);
			loadImageThread.Start();
		}

		public void SetProgress(long val, long max, bool enable) 
		{
			// When enable is false the bar is hidden and Value is left alone, so max only matters
			// while enable is true.
			this.progressBar1.Enabled = enable;
			this.progressBar1.Visible = enable;
			if(enable)
				this.progressBar1.Value = (int)(val * 100/max); 
		}

		private Uri BuildUrl()
		{
			// The flags choose how many placeholders are filled. For example, with location and
			// time, {0} gets locationCode and {1} gets currentTimeCommand.
			Uri url = null;
			
			bool location = selectedTypeMenu.LocationMenu;
			bool time = selectedTypeMenu.TimeMenu;
			string target = selectedTypeMenu.UrlString;

			// "radnowc" targets always get three arguments, whatever their flags say.
			if(target.IndexOf("radnowc") >= 0)
				url = new Uri(String.Format(target, locationCode, currentTimeCommand, nowCastCommand));
			else if(location && time)
				url = new Uri(String.Format(target, locationCode, currentTimeCommand));
			else if(location && !time)
				url = new Uri(String.Format(target, locationCode));
			else if(!location && time)
				url = new Uri(String.Format(target, currentTimeCommand));
			else if(!location && !time)
				url = new Uri(String.Format(target, new object[0]));

			return url;
		}

		private void FormMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees these keys before the focused control, and arrows
			// pan the picture even while a list has focus.
			if(e.KeyCode == Keys.Up)
				pictureBoxWeb1.MoveUp();
			if(e.KeyCode == Keys.Down)
				pictureBoxWeb1.MoveDown();
			if(e.KeyCode == Keys.Left)
				pictureBoxWeb1.MoveLeft();
			if(e.KeyCode == Keys.Right)
				pictureBoxWeb1.MoveRight();
			if(e.KeyCode == Keys.Enter) 
				ScalePictureBox();
		}

		private void ScalePictureBox()
		{
			// With no image loaded the zoom step does not change.
			if(pictureBoxWeb1.original == null)
				return;

			// Cycles through the steps 100 → 50 → 25 → 12 → 内接 (fit) → 100.
			if(eScale == PictureBoxWeb.EnumScale.SCALE_100)
				eScale = PictureBoxWeb.EnumScale.SCALE_50;
			else if(eScale == PictureBoxWeb.EnumScale.SCALE_50)
				eScale = PictureBoxWeb.EnumScale.SCALE_25;
			else if(eScale == PictureBoxWeb.EnumScale.SCALE_25)
				eScale = PictureBoxWeb.EnumScale.SCALE_12;
			else if(eScale == PictureBoxWeb.EnumScale.SCALE_12)
				eScale = PictureBoxWeb.EnumScale.内接;
			else if(eScale == PictureBoxWeb.EnumScale.内接)
				eScale = PictureBoxWeb.EnumScale.SCALE_100;

			pictureBoxWeb1.ScaleImage(eScale);
		}

		private void menuItemTerminate_Click(object sender, System.EventArgs e)
		{
			// Answering Yes only aborts the load and keeps the application open. Answering No, or
			// an idle loader, exits.
			if(loadImageThread != null && loadImageThread.active) 
			{
				DialogResult result = MessageBox.Show("処理を中止しますか？", "処理中です", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(result== DialogResult.Yes)
				{
					loadImageThread.Abort();
					return;
				}
			}
			Application.Exit();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			FormAbout f = new FormAbout();
			// Modal dialog, disposed after it closes.
			f.ShowDialog();
			f.Dispose();
		}

		private void menuItemConfig_Click(object sender, System.EventArgs e)
		{
			// The config dialog receives the type and location menus and the shared configFile.
			FormConfig f = new FormConfig(menuItemLocation, menuItemType, configFile);
			f.ShowDialog();
			f.Dispose();
		}

		private void ClearMenuCheck(System.Windows.Forms.MenuItem menuItem)
		{
			// Depth-first. It unchecks every descendant of menuItem but not menuItem itself.
			foreach(System.Windows.Forms.MenuItem mi in menuItem.MenuItems)
			{
				if(mi.Checked == true)
					mi.Checked = false;
				if(mi.MenuItems.Count != 0)
					ClearMenuCheck(mi);
			}
		}

		private System.Windows.Forms.MenuItem FindMenu(System.Windows.Forms.MenuItem menuItem, string text)
		{
			// Returns the first leaf, depth-first, whose Text equals text exactly. Items that have
			// submenus never match, and null means nothing matched.
			foreach(System.Windows.Forms.MenuItem mi in menuItem.MenuItems)
			{
				if(mi.MenuItems.Count == 0 && text == mi.Text)
					return mi;
				if(mi.MenuItems.Count != 0)
				{
					System.Windows.Forms.MenuItem menu = FindMenu(mi, text);
					if(menu != null)
						return menu;
				}
			}
			return null;
		}

		private void menuItemEarthQuake_Click(object sender, System.EventArgs e)
		{
			// Any exception from the fetch is shown as a message, and because of that catch the
			// cursor reset below is always reached.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				ShowEarthQuakeListView((MenuItemType)sender);
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message, "Error");
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void ShowEarthQuakeListView(MenuItemType mItem)
		{
			ClearMenuCheck(this.menuItemType);
			mItem.Checked = true;
			// Lists use neither location nor time. selectedTypeMenu keeps its previous map item,
			// so a later ShowPicBox still passes its null check.
			this.menuItemLocation.Enabled = false;
			this.menuItemTimeMain.Enabled = false;

			ListEarthQuake list= new ListEarthQuake();
			// The menu checks above change before this fetch, so if it throws they stay changed
			// while the old view stays on screen.
			list.GetInfo(mItem.UrlString);
			listViewEarthQuake.Items.Clear();
			// The previous font is disposed before it is replaced, so repeated refreshes don't
			// pile up font handles. Until the first refresh the list shows the form's shared
			// font, which must stay.
			if(listViewEarthQuake.Font != this.Font)
				listViewEarthQuake.Font.Dispose();
			// The font is monospaced, sized from configFile.FontSize, and rebuilt on every refresh
			// so config changes take effect.
			listViewEarthQuake.Font = new Font(FontFamily.GenericMonospace ,(float)configFile.FontSize, FontStyle.Regular);
			foreach(EarthQuake eq in list)
				listViewEarthQuake.Items.Add(new ListViewItem(eq.Get()));
			
			EnableListViewEarthQuake();
		}

		private void listViewEarthQuake_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the selection also raises this event, so there may be no selected row.
			if(((ListView)sender).SelectedIndices.Count == 0)
				return;

			int index = ((ListView)sender).SelectedIndices[0];
			// Index 5 is the URL column. A malformed value makes new Uri throw, and this handler
			// does not catch it.
			string url = ((ListView)sender).Items[index].SubItems[5].Text;

			EnablePicBox();
			ShowPicBox(new Uri(url));
		}

		private void menuItemTsunami_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Unlike the earthquake handler, the cursor is reset in finally.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				ShowTsunamiListView((MenuItemType)sender);
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message, "Error");
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void ShowTsunamiListView(MenuItemType mItem)
		{
			ClearMenuCheck(this.menuItemType);
			mItem.Checked = true;
			this.menuItemLocation.Enabled = false;
			this.menuItemTimeMain.Enabled = false;

			ListTsunami list= new ListTsunami();
			list.GetInfo(mItem.UrlString);

			listViewTsunami.Items.Clear();
			if(listViewTsunami.Font != this.Font)
				listViewTsunami.Font.Dispose();
			listViewTsunami.Font = new Font(FontFamily.GenericMonospace, (float)configFile.FontSize, FontStyle.Regular);
			foreach(Tsunami tsunami in list)
				listViewTsunami.Items.Add(new ListViewItem(tsunami.Get()));
			
			EnableListViewTsunami();
		}

		private void listViewTsunami_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(((ListView)sender).SelectedIndices.Count == 0)
				return;

			int index = ((ListView)sender).SelectedIndices[0];
			// In the tsunami list the URL column is index 3.
			string url = ((ListView)sender).Items[index].SubItems[3].Text;

			EnablePicBox();
			ShowPicBox(new Uri(url));
		}

		private void ShowPicBox(Uri url)
		{
			// Same rule as in ShowAmedas: Yes aborts the load and returns without starting a new
			// one.
			if(loadImageThread != null && loadImageThread.active) 
			{
				DialogResult result = MessageBox.Show("処理を中止しますか？", "処理中です", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(result== DialogResult.Yes)
				{
					loadImageThread.Abort();
					return;
				}
			}
			if(selectedTypeMenu == null)
				return;

			this.eScale = PictureBoxWeb.EnumScale.SCALE_100;
			loadImageThread = 
				new ThreadImageLoader(this, pictureBoxWeb1, progressBar1, url, configFile.Save);
			loadImageThread.Start();
		}

		private void EnablePicBox()
		{
			// Each of these three switchers leaves exactly one view visible and gives it focus, so
			// key presses reach it.
			this.listViewEarthQuake.Hide();
			this.listViewTsunami.Hide();
			this.pictureBoxWeb1.Show();
			this.pictureBoxWeb1.Focus();
		}

		private void EnableListViewEarthQuake()
		{
			this.pictureBoxWeb1.Hide();
			this.listViewTsunami.Hide();
			this.listViewEarthQuake.Show();
			this.listViewEarthQuake.Focus();
		}

		private void EnableListViewTsunami()
		{
			this.pictureBoxWeb1.Hide();
			this.listViewEarthQuake.Hide();
			this.listViewTsunami.Show();
			this.listViewTsunami.Focus();
		}

		private void listView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Up and Down are marked handled so the list does not act on them. The form's KeyDown
			// has already panned the picture.
			if(e.KeyCode == Keys.Up)
				e.Handled = true;
			if(e.KeyCode == Keys.Down)
				e.Handled = true;
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			// Copies the picture box's original image, not the zoom step shown.
			if(pictureBoxWeb1 != null && pictureBoxWeb1.original != null)
				Clipboard.SetDataObject(pictureBoxWeb1.original);
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			// Only PNG is offered. The picture box's current FileName is the suggested name.
			sfd.FilterIndex = 0;
			sfd.Filter = "*.png|*.png" ;
			sfd.FileName = pictureBoxWeb1.FileName;
			DialogResult result = sfd.ShowDialog() ;

			if(result == DialogResult.OK) 
				pictureBoxWeb1.original.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
		}

		private void menuItemCleanup_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Only the "jp" folder under the application directory is cleaned. If it does not
			// exist, the method just restores the cursor.
			string directory = ConfigFile.GetCurrentDirectory() + @"\";
			if(System.IO.Directory.Exists(directory + @"jp")==false)
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				return;
			}

			DirectoryInfo di = new DirectoryInfo(directory + @"jp" );
			remove(di);

			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void remove(DirectoryInfo di) 
		{
			// filesにディレクトリにあるすべてのファイルの配列を格納する。
			FileInfo[] files = di.GetFiles() ;
			// Age is measured from each file's creation time to now. Directories are kept even
			// when empty.
			TimeSpan time;
			// 作成から1分を超えたファイルを削除する。
			foreach (FileInfo fi in files) 
			{
				time = DateTime.Now - fi.CreationTime;
				if(time > (new TimeSpan(0, 1, 0)))
				{
					fi.Delete() ;
				}
			}
			// directoriesには、ディレクトリ内にあるディレクトリを配列で格納する。
			DirectoryInfo[] directories = di.GetDirectories() ;
			
			foreach (DirectoryInfo de in directories) 
			{
				// ディレクトリを与えて、removeメソッドから再帰的に呼ぶ。
				remove(de) ;
			}
		}

		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// The running assembly's version is compared with the latest one reported by the
				// update service.
				string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

				com.velsavex.Update update = new com.velsavex.Update();
				
				bool isLatest = update.IsLatest("WM6DeAmedas", version);
				string latest = update.LatestVersion("WM6DeAmedas");
				if(isLatest == true)
				{
					MessageBox.Show("最新のバージョン Ver." + latest + " です。", "Version");
				}
				else
				{
					DialogResult result = MessageBox.Show("最新のバージョンではありません。最新のバージョンは Ver." + latest +" です。OK を押すとダウンロードページを開きます。", "Version", MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

					if(result== DialogResult.OK)
					{
						// Opens the download page URL returned by the service.
						System.Diagnostics.Process.Start(update.GetUrl("WM6DeAmedas"), "");
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure of the service calls is shown as a warning instead of propagating.
				MessageBox.Show(ex.Message, "WM6DeAmedas", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void pictureBoxWeb1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Starts panning and records the origin that MouseMove measures against.
			timer1.Enabled = true;
			mouseDownX = e.X;
			mouseDownY = e.Y;
		}

		private void pictureBoxWeb1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The offset is measured from an origin that timer1_Tick moves forward as it pans.
			mouseDeltaX = e.X - mouseDownX;
			mouseDeltaY = e.Y - mouseDownY;
		}

		private void pictureBoxWeb1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Moves a quarter of the pending offset per tick. For example, an offset of 40 moves
			// 10, then 7 (30/4), then 5, and so on. Integer division toward zero stops the timer
			// once both offsets are within ±3.
			int dx = mouseDeltaX / 4;
			int dy = mouseDeltaY / 4;
			if(dx == 0 && dy == 0)
			{
				timer1.Enabled = false;
				return;
			}
			// The origin moves by the amount panned, so the next MouseMove measures only what is
			// still pending.
			mouseDownX += dx;
			mouseDownY += dy;
			mouseDeltaX -= dx;
			mouseDeltaY -= dy;
			pictureBoxWeb1.Move(dx, dy);
		}

		private void pictureBoxWeb1_DoubleClick(object sender, System.EventArgs e)
		{
			// Same zoom cycle as the Enter key.
			ScalePictureBox();
		}

	}
}
