/*
 * Sets up and tears down the main window, and handles its menu commands. On load it uses a named
 * mutex to refuse a second running instance, restores the saved position and size from the current
 * user's registry key, shows a waiting label and queues a background check on the thread pool. The
 * tree is built once, on the first activation, and on close the window's geometry is written back
 * to the same key. Resize lays out the tree, panel, picture and whichever child views exist. The
 * print handlers capture the form into the shared memoryImage field before previewing or printing
 * it, and other handlers open modal dialogs.
 */
namespace SmartMultiTap
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Security.Cryptography;
    using System.Linq.Expressions;
    using System.ServiceModel;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public partial class RsMain : Form
    {
        // The duplicate-start mutex is kept for the window's life: a local would be collected and
        // its handle closed, and a later second start would no longer find it.
        private Mutex mu;

        /// <summary>
        /// The mutex check comes first, so a second instance closes before it reads the registry or
        /// starts background work.
        /// </summary>
        private void RsMain_Load(object sender, EventArgs e)
        {
            ushort mc;

            // 二重起動チェック
            mu = new Mutex(false, "SmartMultiTapStorage");
            // WaitOne with a zero timeout returns at once: false means another process already
            // holds the mutex, so this instance shows a message and closes without loading
            // anything.
            if (mu.WaitOne(0, false) == false)
            {
                MessageBox.Show("多重起動はできません。");
                Close();
                return;
            }

            // CreateSubKey opens the key or creates it if it is absent. On a first run every
            // GetValue below returns null, and the designer's defaults stay in place.
            RegistryKey ResSt = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");
            mc = 0;
            if (ResSt.GetValue("RsMainLeft") != null)
            {
                // FormClosed stores these values as strings, and Convert parses them back to int.
                this.Left = Convert.ToInt32(ResSt.GetValue("RsMainLeft"));
            }
            if (ResSt.GetValue("RsMainTop") != null)
            {
                this.Top = Convert.ToInt32(ResSt.GetValue("RsMainTop"));
            }
            if (ResSt.GetValue("RsMainWidth") != null)
            {
                this.Width = Convert.ToInt32(ResSt.GetValue("RsMainWidth"));
            }
            if (ResSt.GetValue("RsMainHeight") != null)
            {
                this.Height = Convert.ToInt32(ResSt.GetValue("RsMainHeight"));
            }
            if (ResSt.GetValue("RsSmaJointCount") != null)
            {
                // The saved joint count is read as ushort and then capped. A stored value of
                // JointCountMax + 5 ends up as JointCountMax.
                mc = Convert.ToUInt16(ResSt.GetValue("RsSmaJointCount"));
            }

            if (mc > JointCountMax)
            {
                mc = JointCountMax;
            }
            // The key is closed here because nothing below reads the registry.
            ResSt.Close();

            TimerLabel.Text = "しばらくお待ちください";
            // The label gets its text now, but it is shown only when TimerLabelShow is passed
            // true, as the joint search does.
            TimerLabelShow(false);

            // Ecoマーク
            Bitmap image1 = new Bitmap(this.GetType(), "eco.png");
            // The bitmap is loaded from a resource embedded in the assembly and looked up relative
            // to this type's namespace. MakeTransparent with no argument clears the default
            // transparent colour.
            image1.MakeTransparent();
            pictureBox.Image = image1;

            // しきい値-データ保存を確認
            ThreadPool.QueueUserWorkItem(thresholdchecked);
        }

        /// <summary>
        /// Removing the handler inside itself means the tree is built only on the first activation,
        /// after the form is shown, rather than every time the window regains focus.
        /// </summary>
        private void RsMain_Activated(object sender, EventArgs e)
        {
            // 1回目だけ呼び出しを許可
            this.Activated -= new System.EventHandler(this.RsMain_Activated);

            RsMain_Get_Tree();  //Tree View作成ルーチン
        }

        private void RsMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing runs before FormClosed, so fMainShow is already 1 when the geometry is
            // saved.
            fMainShow = 1;
        }

        private void RsMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            RegistryKey ResSt = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");
            // Geometry with a negative Left or Top, such as a minimized window's, is not saved.
            // The last normal position and size stay in the registry for the next start.
            if (this.Left >= 0 && this.Top >= 0 && this.Width > 0 && this.Height > 0)
            {
                ResSt.SetValue("RsMainLeft", this.Left.ToString());
                ResSt.SetValue("RsMainTop", this.Top.ToString());
                ResSt.SetValue("RsMainWidth", this.Width.ToString());
                ResSt.SetValue("RsMainHeight", this.Height.ToString());
            }
            ResSt.Close();
        }

        public void RsMain_Resize(object sender, System.EventArgs e)
        {
            // The tree keeps its width and leaves 40 pixels at the bottom, and the panel loses
            // another 40. For a ClientSize of 800x600 and a tree 200 wide, the tree is 560 high,
            // the panel is 600x520 and the picture sits just under the panel's bottom right
            // corner.
            Size frmsize = this.ClientSize;
            treeView.SetBounds(treeView.Left, treeView.Top, treeView.Width, frmsize.Height - 40);
            panel.SetBounds(panel.Left, panel.Top, frmsize.Width - treeView.Width, frmsize.Height - 40 - 40);
            pictureBox.SetBounds(panel.Right - pictureBox.Width, panel.Bottom, pictureBox.Width, pictureBox.Height);
            
            // Each child view that exists is sized 30 pixels narrower than the panel and as tall
            // as it. With the numbers above, that is 570x520. Null checks skip views not yet
            // created.
            if (this.fRsGraph != null)
            {
                this.fRsGraph.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSearch != null)
            {
                this.fRsSearch.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSave != null)
            {
                this.fRsSave.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsNewData != null)
            {
                this.fRsNewData.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsLogData != null)
            {
                this.fRsLogData.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJoint != null)
            {
                this.fRsSmaJoint.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointNetWork != null)
            {
                this.fRsSmaJointNetWork.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointMail != null)
            {
                this.fRsSmaJointMail.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointIEEE1888 != null)
            {
                this.fRsSmaJointIEEE1888.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointTime != null)
            {
                this.fRsSmaJointTime.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointMeasure != null)
            {
                this.fRsSmaJointMeasure.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaJointTrap != null)
            {
                this.fRsSmaJointTrap.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaTap != null)
            {
                this.fRsSmaTap.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaTapPower != null)
            {
                this.fRsSmaTapPower.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaTapReturn != null)
            {
                this.fRsSmaTapReturn.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsSmaTapName != null)
            {
                this.fRsSmaTapName.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsThreshold != null)
            {
                this.fRsThreshold.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
            if (this.fRsTimer != null)
            {
                this.fRsTimer.SetBounds(0, 0, frmsize.Width - treeView.Width - 10 - 20, frmsize.Height - 40 - 40);
            }
        }

        // プレビュー
        private void ToolStripMenuItem_PreView_Click(object sender, EventArgs e)
        {
                // The capture goes into the shared memoryImage field and is disposed once the
                // preview closes. A null capture skips the whole preview.
                memoryImage = CaptureControl(this);
            if ( memoryImage != null )
            {
                PrintDialog pd = new PrintDialog();

                // Print Settings
                PrintDocument pr = new PrintDocument();
                pr.PrintPage += new PrintPageEventHandler(PrintDocument1_PrintPage);
                // Landscape is set on the document's default page settings, which the preview
                // uses.
                pr.DefaultPageSettings.Landscape = true;

                pd.Document = pr;
                pd.AllowSomePages = false;
                pd.PrinterSettings.MinimumPage = 1;
                pd.PrinterSettings.MaximumPage = 1;
                pd.PrinterSettings.FromPage = pd.PrinterSettings.MinimumPage;
                pd.PrinterSettings.ToPage = pd.PrinterSettings.MaximumPage;

                PrintPreviewDialog ppd = new PrintPreviewDialog();
                ppd.Document = pr;
                // ShowDialog blocks until the preview window closes, so the preview and the image
                // are disposed only after rendering is done.
                ppd.ShowDialog();

                ppd.Dispose();
                memoryImage.Dispose();
            }
        }
    
        // 印刷
        private void ToolStripMenuItem_Print_Click(object sender, EventArgs e)
        {
            memoryImage = CaptureControl(this);
            if (memoryImage != null)
            {
                PrintDialog pd = new PrintDialog();

                // Print Settings
                PrintDocument pr = new PrintDocument();
                pr.PrintPage += new PrintPageEventHandler(PrintDocument1_PrintPage);
                pr.DefaultPageSettings.Landscape = true;

                pd.Document = pr;
                // The user may choose a range, but a minimum and maximum of 1 limit it to the
                // single captured page.
                pd.AllowSomePages = true;
                pd.PrinterSettings.MinimumPage = 1;
                pd.PrinterSettings.MaximumPage = 1;
                pd.PrinterSettings.FromPage = pd.PrinterSettings.MinimumPage;
                pd.PrinterSettings.ToPage = pd.PrinterSettings.MaximumPage;

                // Printing runs only on OK. The captured image is disposed whether or not the user
                // prints.
                if (pd.ShowDialog() == DialogResult.OK)
                {
                    {
                        pr.Print();
                    }
                }
                memoryImage.Dispose();
            }
        }


        // システムダイジェストパスワードを再設定する
        private void ToolStripMenuItem_Password_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            // On OK the user name and the first password field become DigestUser and DigestPass.
            // RsSetPassword gets SmaJointName, the user name and the second password field.
            RsPassword fRsPassword = new RsPassword(this);
            dr = fRsPassword.ShowDialog();
            if (dr == DialogResult.OK)
            {
                DigestUser = fRsPassword.textBox_User.Text;
                DigestPass = fRsPassword.textBox_Password1.Text;
                RsSetPassword(this.SmaJointName, fRsPassword.textBox_User.Text, fRsPassword.textBox_Password2.Text);
            }
        }

        // Exit
        private void ToolStripMenuItem_File_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // スマートジョイント検索
        private void ToolStripMenuItem_SmaJoint_Add_Click(object sender, EventArgs e)
        {
            // The waiting label is shown before the modal search dialog opens. The tree is rebuilt
            // only when the search returns OK.
            TimerLabelShow(true);
            DialogResult dr;
            RsSmaJoint_Search fRsSmaJointSearch = new RsSmaJoint_Search(this);
            dr = fRsSmaJointSearch.ShowDialog();
            if (dr == DialogResult.OK )
            {
                RsMain_Get_Tree();
            }
        }

        // ライセンス表記
        private void ToolStripMenuItem_Version_Click(object sender, EventArgs e)
        {
            // The licence dialog is modal and gets this form in its constructor.
            RsVersion fRsVersion = new RsVersion(this);
            fRsVersion.ShowDialog();
        }
    }
}
