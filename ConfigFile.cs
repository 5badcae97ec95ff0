/*
 * Holds four settings (type, region name, image saving and font size) with defaults, and stores
 * them in config.xml beside the program's module. WriteConfigFile writes all four as children of a
 * configuration root and then copies them into the fields. ReadConfigFile reads them back in the
 * same order and keeps the current values when the file is absent or reading fails.
 * GetCurrentDirectory also gives ThreadImageLoader the root folder for its image cache.
 */
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    /// <summary>
    /// 設定ファイル
    /// </summary>
    public class ConfigFile
    {
        private string typeName = "天気予報";
        private string locName = "全国";
        private bool save;
        private decimal fontSize = 6;
        /// <summary>
        /// Built once per instance from the module's folder; for example, a module in \Program
        /// Files\App gives \Program Files\App\config.xml.
        /// </summary>
        private string configFilePath = GetCurrentDirectory() + @"\config.xml";

        /// <summary>
        /// 種類
        /// </summary>
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }
        /// <summary>
        /// 地域（文字）
        /// </summary>
        public string LocationName
        {
            get { return locName; }
            set { locName = value; }
        }
        /// <summary>
        /// 画像保存
        /// </summary>
        public bool Save
        {
            get { return save; }
            set { save = value; }
        }
        /// <summary>
        /// フォントサイズ
        /// </summary>
        public decimal FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }
        /// <summary>
        /// コンフィグファイル（XML）を出力
        /// </summary>
        /// <param name="type">種類</param>
        /// <param name="loc">地域（文字）</param>
        /// <param name="bSave">画像保存</param>
        public void WriteConfigFile(string type, string loc, bool bSave, decimal fSize)
        {
            using (XmlTextWriter xTextWriter =
              new XmlTextWriter(configFilePath, Encoding.Unicode))
            {
                xTextWriter.WriteStartElement("configuration");
                xTextWriter.WriteElementString("種類", type);
                xTextWriter.WriteElementString("地域", loc);
                xTextWriter.WriteElementString("保存", bSave.ToString());
                xTextWriter.WriteElementString("フォントサイズ", fSize.ToString());
                xTextWriter.WriteEndElement();
                xTextWriter.Close();
            }
            // The fields change only after the writer is disposed, so if writing throws, the
            // exception leaves this method and the old values remain.
            typeName = type;
            locName = loc;
            save = bSave;
            fontSize = fSize;
        }
        /// <summary>
        /// コンフィグファイル（XML）を読み込み
        /// </summary>
        public void ReadConfigFile()
        {
            // Any exception while reading is swallowed; fields assigned before it keep their new
            // values and the rest keep what they held.
            try
            {
                if (File.Exists(configFilePath) == false)
                {
                    return;
                }
                using (XmlTextReader xTextReader =
                  new XmlTextReader(configFilePath))
                {
                    // The reader only moves forward, so the elements must be read in exactly the
                    // order WriteConfigFile wrote them.
                    xTextReader.ReadStartElement("configuration");
                    typeName = xTextReader.ReadElementString("種類");
                    locName = xTextReader.ReadElementString("地域");
                    string saveStr = xTextReader.ReadElementString("保存");
                    // bool.ToString writes True or False, so this exact comparison round-trips;
                    // any other text, such as lowercase true, gives false.
                    if (saveStr == "True")
                    {
                        save = true;
                    }
                    else
                    {
                        save = false;
                    }
                    fontSize = xTextReader.ReadElementContentAsInt("フォントサイズ", "");
                    xTextReader.Close();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 現在のディレクトリを取得
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDirectory()
        {
            // Full path of the module holding this assembly; FileInfo.DirectoryName strips the
            // file name from it.
            string path = Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;
            System.IO.FileInfo fInfo = new System.IO.FileInfo(path);
            return fInfo.DirectoryName;
        }
    }
}
