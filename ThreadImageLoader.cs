/*
 * Loads a .png from a URI on a worker thread and shows it in a PictureBoxWeb, marshalling every UI
 * update through Invoke. A file already saved under the program folder, at the URL's path, is
 * reused; otherwise the image is downloaded with progress reported to FormMain and is optionally
 * saved there for later runs. Paths under four folders are always downloaded again. The caller
 * constructs the loader, calls Start, and may then call Abort or Join on that thread.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    class ThreadImageLoader
    {
        Uri urlAmedas;
        FormMain formMain;
        PictureBoxWeb picBox;
        ProgressBar progressBar;
        bool saveFile;
        /// <summary>
        /// Written by the worker; it is true only from the start of a network download until its
        /// finally block, and a cache hit never sets it.
        /// </summary>
        public bool active;
        Thread thread;
        /// <summary>
        /// Root of the cache; URL paths are appended to it.
        /// </summary>
        string currentDirectory;

        public ThreadImageLoader(FormMain fMain, PictureBoxWeb pBox, ProgressBar pBar, Uri param, bool save)
        {
            formMain = fMain;
            picBox = pBox;
            progressBar = pBar;
            currentDirectory = ConfigFile.GetCurrentDirectory();
            urlAmedas = param;
            saveFile = save;
            active = false;
        }
        /// <summary>
        /// Each call creates a new thread and replaces the reference that Abort and Join use.
        /// </summary>
        public void Start()
        {
            thread = new Thread(new ThreadStart(AsyncLoadImage));
            thread.Start();
        }
        /// <summary>
        /// Raises ThreadAbortException on the worker; during a download, the handler below shows an
        /// abort notice and finally resets the progress bar and active.
        /// </summary>
        public void Abort()
        {
            thread.Abort();
        }
        public void Join()
        {
            thread.Join();
        }
        //  画像をロードする非同期メソッド
        public void AsyncLoadImage()
        {
            // png以外は何もしない
            if (urlAmedas == null || !urlAmedas.ToString().EndsWith(".png"))
            {
                // Any URI not ending in .png is ignored without touching the UI, including one
                // with a query string after .png.
                return;
            }

            // A cache hit skips the network and leaves the progress bar and the active flag
            // unchanged. A saved file that does not decode is reported like a failed download.
            if (IsCacheExists(urlAmedas))
            {
                try
                {
                    // キャッシュがあればキャッシュから読み込み
                    Bitmap b = new Bitmap(GetAbsoluteFilePath(urlAmedas));
                    // Invoke runs the call on the control's UI thread and blocks this worker until
                    // it returns; cached images are shown with an empty file name.
                    picBox.Invoke(new DelegSetImage(picBox.SetImage), "", b);
                    picBox.Invoke(new DelegScale(picBox.ScaleImage), PictureBoxWeb.EnumScale.None);
                }
                catch (Exception e)
                {
                    picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "エラー", e.Message);
                }
            }
            else
            {
                // 読み込み中はキャッシュが書かれちゃうので、
                // キャッシュがない場合のみ読み込み

                WebRequest myreq = null;
                try
                {
                    active = true;
                    // Progress starts at 0 of 100 before the response length is known.
                    formMain.Invoke(new DelegProgressBar(formMain.SetProgress), 0, 100, true);

                    myreq = WebRequest.Create(urlAmedas.ToString());
                    // The cache folder is created even when saving is off, because this path also
                    // supplies the file name shown with the image.
                    string filename = CreateDirectory(urlAmedas);
                    // In milliseconds, so GetResponse has one minute to answer.
                    myreq.Timeout = 60000;
                    myreq.Credentials = CredentialCache.DefaultCredentials;

                    // ロード
                    Bitmap bmp = null;
                    using (HttpWebResponse myres = (HttpWebResponse)myreq.GetResponse())
                    using (BinaryReader myreader = new BinaryReader(myres.GetResponseStream()))
                    using (MemoryStream mems = new MemoryStream())
                    {
                        // For example, a 25000-byte image arriving in full chunks takes reads of
                        // 10000, 10000 and 5000, and then a read of 0 ends the loop.
                        byte[] buf = new byte[10000];
                        int pos = 0;    // 読み込み済みのバイト数

                        long totalCount = myres.ContentLength;
                        int rsize;
                        while (true)
                        {
                            rsize = myreader.Read(buf, 0, buf.Length);
                            // Writing zero bytes changes nothing, so the final end-of-stream read
                            // can be written before the check.
                            mems.Write(buf, 0, rsize);
                            pos += rsize;
                            if (rsize == 0)
                            {
                                break;
                            }

                            // Reported after each non-empty chunk against ContentLength; with the
                            // example above, progress goes 10000, 20000, then 25000 of 25000.
                            formMain.Invoke(
                                new DelegProgressBar(formMain.SetProgress), pos, totalCount, true);
                        }

                        if (saveFile)
                        {
                            mems.Position = 0;
                            // FileMode.Create overwrites any earlier file at the same path.
                            using (FileStream fStream = new FileStream(filename, FileMode.Create))
                            {
                                mems.WriteTo(fStream);
                            }
                        }
                        // Rewinds so the Bitmap decoder starts at the first byte.
                        mems.Position = 0;

                        //  ビットマップ作成
                        bmp = new Bitmap(mems);
                    }

                    // Only the name part is shown; a URL ending in /img/abc.png gives abc.png.
                    FileInfo fileInfo = new FileInfo(filename);

                    picBox.Invoke(new DelegSetImage(picBox.SetImage), fileInfo.Name, bmp);
                    picBox.Invoke(new DelegScale(picBox.ScaleImage), PictureBoxWeb.EnumScale.None);
                }
                catch (System.Net.WebException we)
                {
                    // Matched against the start of the localized exception text, so only this
                    // exact message brings up the hint to try an earlier time.
                    if (we.Message.StartsWith("リモート サーバーがエラーを返しました: (404)"))
                    {
                        picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "エラー",
                            "サーバー側のデータが準備できていない可能性があります。少し前の時間で試してください：(404)");
                    }
                    else
                    {
                        picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "エラー", we.Message);
                    }
                }
                catch (System.OutOfMemoryException)
                {
                    picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "エラー",
                        "メモリーが不足しています。不要なアプリケーションを終了してください。");
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // After this handler and the finally block, the runtime raises the abort
                    // exception again, so the thread still ends.
                    picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "情報", "処理を中止しました。");
                }
                catch (Exception e)
                {
                    picBox.Invoke(new DelegShowMessage(ShowExceptionMessage), "エラー", e.Message);
                }
                finally
                {
                    // A request stopped before its response came would otherwise keep its
                    // connection, and later downloads would wait for it.
                    if (myreq != null) myreq.Abort();
                    // Clears and disables the progress bar whatever the outcome, including an
                    // abort.
                    formMain.Invoke(new DelegProgressBar(formMain.SetProgress), 0, 0, false);
                    active = false;
                }
            }
        }

        /// <summary>
        /// A cache hit needs both an existing file and a path outside the four folders below; for
        /// example, a saved file under jp/yoho is always downloaded again.
        /// </summary>
        private bool IsCacheExists(Uri uri)
        {
            string filePath = this.GetAbsoluteFilePath(uri);

            if (File.Exists(filePath) == false)
            {
                return false;
            }

            //気象庁の予報は5時おきでしか更新されないのでキャッシュしない
            if (filePath.IndexOf("jp/yoho") >= 0)
            {
                return false;
            }

            //気象庁の警報は17分おきでしか更新されないのでキャッシュしない
            if (filePath.IndexOf("jp/warn") >= 0)
            {
                return false;
            }

            //気象庁の海上警報は5-7時間おきでしか更新されないのでキャッシュしない
            if (filePath.IndexOf("jp/seawarn") >= 0)
            {
                return false;
            }

            //気象庁の台風系は毎時9分か19分にしか更新されないのでキャッシュしない
            if (filePath.IndexOf("jp/typh") >= 0)
            {
                return false;
            }

            return true;
        }
        private string CreateDirectory(Uri urlAmedas)
        {
            string filePath = GetAbsoluteFilePath(urlAmedas);
            FileInfo fileInfo = new FileInfo(filePath);

            DirectoryInfo directoryInfo = fileInfo.Directory;
            // Creates every missing parent folder and does nothing if the folder already exists.
            directoryInfo.Create();

            return filePath;
        }
        private string GetAbsoluteFilePath(Uri urlAmedas)
        {
            // Plain concatenation, and LocalPath keeps its leading slash: a root of \App and a URL
            // path of /a/b.png give \App/a/b.png. Host and query are left out, so URLs that differ
            // only there share one file.
            return currentDirectory + urlAmedas.LocalPath;
        }

        /// <summary>
        /// Control.Invoke needs a delegate matching each marshalled method's signature.
        /// </summary>
        private delegate void DelegVoid();
        private delegate void DelegSetImage(string fileName, Image img);
        private delegate void DelegScale(PictureBoxWeb.EnumScale es);
        private delegate void DelegProgressBar(long val, long max, bool enable);
        private delegate void DelegShowMessage(string caption, string message);

        /// <summary>
        /// Runs on the UI thread through picBox.Invoke and uses the error icon for every caption,
        /// including the abort notice.
        /// </summary>
        public void ShowExceptionMessage(string caption, string message)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
        }
    }
}
