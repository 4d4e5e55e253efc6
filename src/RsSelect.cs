using System;
using System.Windows.Forms;
using Microsoft.Win32;


namespace SmartMultiTap
{
    /// <summary>
    /// Display settings of RsGraph and RsNewData: the eight shown outlets, the ten saved
    /// combinations, the graph kind and the comparison with an earlier period. Everything is
    /// kept under HKCU\Software\SYRATIX Systems\SmartMultiTap\(SmaJointName), where the callers
    /// read it back after OK.
    /// </summary>
    public partial class RsSelect : Form
    {
        RsMain RsmainForm;              // 親フォーム
        //
        private const int TapCountMax = 4;
        private const int ConcentCountMax = 8;
        private const int SlotCountMax = 8;         // 表示するコンセントの数
        private const int ProfileCountMax = 10;     // 組み合わせ設定の数
        private const int KindCountMax = 5;         // グラフの種類の数
        private const string RegKeyBase = "Software\\SYRATIX Systems\\SmartMultiTap\\";
        public string SmaJointName;             // SmaJointの名称
        private bool fLoad;                     // 読込完了


        public RsSelect(RsMain Parent)
        {
            RsmainForm = Parent;
            fLoad = false;
            InitializeComponent();
        }


        /* 名称 : RsSelect_Load()
         * 機能 : レジストリの現在の設定を表示する
         * 備考 : なし
         */
        private void RsSelect_Load(object sender, EventArgs e)
        {
            int i;
            uint slot;
            ushort prof;
            ushort kind;
            ushort comp;

            fLoad = false;

            // Taps are listed 0-based, as the slot value and the point ids count them.
            for (i = 0; i < SlotCountMax; i++)
            {
                comboBox_Tap[i].Items.Clear();
                for (int t = 0; t < TapCountMax; t++)
                {
                    comboBox_Tap[i].Items.Add(String.Format("{0:d2} : ", t) + RsmainForm.MainTapName[t]);
                }
            }
            comboBox_Profile.Items.Clear();
            for (i = 1; i <= ProfileCountMax; i++)
            {
                comboBox_Profile.Items.Add(i.ToString());
            }

            RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegKeyBase + SmaJointName);
            // Missing values convert to 0: empty slots, profile 1, kind 0, no comparison.
            for (i = 0; i < SlotCountMax; i++)
            {
                slot = Convert.ToUInt32(rk.GetValue(String.Format("{0}", i + 1)));
                RsSelect_ShowSlot(i, slot);
            }
            prof = Convert.ToUInt16(rk.GetValue("RsGraphProfile"));
            kind = Convert.ToUInt16(rk.GetValue("RsGraphKind"));
            comp = Convert.ToUInt16(rk.GetValue("RsGraphComp"));
            rk.Close();

            if (prof >= ProfileCountMax) prof = 0;
            if (kind >= KindCountMax) kind = 0;

            // fLoad is still false, so selecting the profile here keeps the current slots.
            comboBox_Profile.SelectedIndex = prof;
            textBox_ProfileName.Text = RsSelect_GetProfileName(prof);
            comboBox_Kind.SelectedIndex = kind;
            // 1 shows the current period only, 2 adds the earlier one.
            checkBox_Comp.Checked = (comp == 2);

            fLoad = true;
        }

        /* 名称 : RsSelect_ShowSlot()
         * 引数 : int No    (I) 表示枠 0～7
         *        uint Slot (I) tap << 8 | outlet （outlet 1～8, 0 = 未設定）
         * 機能 : 表示枠にタップとコンセントを表示する
         */
        private void RsSelect_ShowSlot(int No, uint Slot)
        {
            int tap = (int)((Slot >> 8) & 0xff);
            int outlet = (int)(Slot & 0xff);

            // A value outside the tables shows as an empty slot.
            if (tap >= TapCountMax || outlet > ConcentCountMax)
            {
                tap = 0;
                outlet = 0;
            }
            // Selecting the tap refills the outlet list of this row first.
            comboBox_Tap[No].SelectedIndex = tap;
            comboBox_Concent[No].SelectedIndex = outlet;
        }

        /* 名称 : RsSelect_GetSlot()
         * 引数 : int No (I) 表示枠 0～7
         * 機能 : 表示枠の値 tap << 8 | outlet を返す。コンセント未設定なら0
         */
        private uint RsSelect_GetSlot(int No)
        {
            int tap = comboBox_Tap[No].SelectedIndex;
            int outlet = comboBox_Concent[No].SelectedIndex;

            // The readers skip only a whole 0, so an empty outlet must clear the tap too.
            if (tap < 0 || outlet <= 0)
            {
                return 0;
            }
            return (uint)((tap << 8) | outlet);
        }

        /* 名称 : RsSelect_GetConcentName()
         * 機能 : 指定タップのコンセント名称の配列を返す
         */
        private string[] RsSelect_GetConcentName(int Tap)
        {
            if (Tap == 1) return RsmainForm.MainConcentName1;
            if (Tap == 2) return RsmainForm.MainConcentName2;
            if (Tap == 3) return RsmainForm.MainConcentName3;
            return RsmainForm.MainConcentName0;
        }

        /* 名称 : RsSelect_GetProfileName()
         * 引数 : int Prof (I) 組み合わせ番号 0～9
         * 機能 : 組み合わせ設定の名称を返す。未登録なら空文字
         */
        private string RsSelect_GetProfileName(int Prof)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegKeyBase + SmaJointName + String.Format("\\{0}", Prof + 1));
            string name = (string)rk.GetValue("Name");
            rk.Close();
            if (name == null)
            {
                name = "";
            }
            return name;
        }

        /* タップ選択時 : そのタップのコンセント名称を並べ直す */
        private void comboBox_Tap_SelectedIndexChanged(object sender, EventArgs e)
        {
            int No = Array.IndexOf(comboBox_Tap, sender);
            int tap = comboBox_Tap[No].SelectedIndex;
            int outlet = comboBox_Concent[No].SelectedIndex;
            string[] names;

            if (tap < 0)
            {
                return;
            }
            names = RsSelect_GetConcentName(tap);
            comboBox_Concent[No].Items.Clear();
            comboBox_Concent[No].Items.Add("未設定");
            for (int i = 0; i < ConcentCountMax; i++)
            {
                comboBox_Concent[No].Items.Add(String.Format("{0:d2} : ", i + 1) + names[i]);
            }
            // The outlet number is kept when only the tap changes.
            comboBox_Concent[No].SelectedIndex = (outlet < 0) ? 0 : outlet;
        }

        /* 組み合わせ選択時 : 保存されている組み合わせを表示する */
        private void comboBox_Profile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fLoad == false)
            {
                return;
            }
            int prof = comboBox_Profile.SelectedIndex;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegKeyBase + SmaJointName + String.Format("\\{0}", prof + 1));
            for (int i = 0; i < SlotCountMax; i++)
            {
                RsSelect_ShowSlot(i, Convert.ToUInt32(rk.GetValue(String.Format("{0}", i + 1))));
            }
            rk.Close();
            textBox_ProfileName.Text = RsSelect_GetProfileName(prof);
        }

        /* 保存ｸﾘｯｸ時 : 表示枠を現在の表示と選択した組み合わせの両方に書き込む */
        private void button_Save_Click(object sender, EventArgs e)
        {
            int i;
            int prof = comboBox_Profile.SelectedIndex;
            int kind = comboBox_Kind.SelectedIndex;
            string name = textBox_ProfileName.Text.Trim();

            if (prof < 0) prof = 0;
            if (kind < 0) kind = 0;

            RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegKeyBase + SmaJointName);
            RegistryKey rkProf = Registry.CurrentUser.CreateSubKey(RegKeyBase + SmaJointName + String.Format("\\{0}", prof + 1));
            for (i = 0; i < SlotCountMax; i++)
            {
                string slot = RsSelect_GetSlot(i).ToString();
                rk.SetValue(String.Format("{0}", i + 1), slot);
                rkProf.SetValue(String.Format("{0}", i + 1), slot);
            }
            // An empty name is removed, so the profile lists show it as "n.未設定".
            if (name.Length == 0)
            {
                rkProf.DeleteValue("Name", false);
            }
            else
            {
                rkProf.SetValue("Name", name);
            }
            rk.SetValue("RsGraphProfile", prof.ToString());
            rk.SetValue("RsGraphKind", kind.ToString());
            rk.SetValue("RsGraphComp", checkBox_Comp.Checked ? "2" : "1");
            rkProf.Close();
            rk.Close();

            this.DialogResult = DialogResult.OK;
        }
    }
}
