/*
 * A menu item that pairs its visible text with a time command string, kept in TimeCommand.
 */
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// 対象画像を選択するメニュー
	/// </summary>
	public class MenuItemTime : System.Windows.Forms.MenuItem
	{
		private string timeCommand;
		public string TimeCommand { get { return this.timeCommand; } set { this.timeCommand = value; } }

		//コンストラクタ
		public MenuItemTime(string menuText, string timeCmd)
		{
			this.Text = menuText;
			this.TimeCommand = timeCmd;
		}
	}
}
