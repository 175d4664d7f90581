/*
 * A user control that shows album art, album name, a song grid and a lyrics label, and passes user
 * actions to the IInternalControl host given to its constructor. Grid clicks, lyric presses and
 * resizes go to the host, and the control keeps only the lyric flag the host returns.
 */
using System;
using System.Windows.Forms;
using WMPLib;
using com.briveria.MusicDisplayPanel.Properties;

namespace com.briveria.MusicDisplayPanel
{
    internal partial class MusicDisplayPanel : UserControl
    {
       
        IInternalControl control;
      
        bool isLyricOpen;
        public MusicDisplayPanel(IInternalControl _control)
        {
           
            InitializeComponent();
            // The host is null until this assignment, so the SizeChanged handler checks for null.
            control = _control;
        }   

     
        private void Randombtn_MouseUp(object sender, MouseEventArgs e)
        {
          
        }

       

        #region 隨機播放，隨機/循環固定格式，目前播放歌曲
        private void lyricbtn_MouseDown(object sender, MouseEventArgs e)
        {

           // The host toggles the lyrics on press.
           isLyricOpen=control.ToggleLyricState();
           
            
        }

        private void lyricbtn_MouseUp(object sender, MouseEventArgs e)
        {
        }

        
        private void Songlist_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
           
        }

        private void Songlist_SelectedIndexChanged(object sender, EventArgs e)
        {    
        }

        #endregion


        private void Mylist_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex is -1 for header clicks, and right or middle clicks are ignored.
            if (e.RowIndex < 0 || e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
            {
                return;
            }
            control.gridselectchange(sender);
        }

        private void Mylist_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ( e.RowIndex < 0 || e.Button == MouseButtons.Right ||e.Button == MouseButtons.Middle)
            {
                return;
            }
            //雙按
            control.griddoubleclick(sender);
        }


        //舞台改變大小啦
        private void MusicDisplayPanel_SizeChanged(object sender, EventArgs e)
        {
            if (control != null)
            {
               
                control.Resize(this.Width, this.Height);
            }
        }


        private void Mylist_Resize(object sender, EventArgs e)
        {
            try
            {
                // The first and third columns get fixed widths, and the Fill mode shares the rest.
                // With fewer than three columns the index throws and the handler returns.
                Mylist.Columns[0].Width = 50;
                Mylist.Columns[2].Width = 100;
            }
            catch (Exception)
            {
                return;
            }
        }

        private void LB_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Both borderpanel and LB use this handler, so the lyrics area takes focus back.
            borderpanel.Focus();
        }
    }
}
