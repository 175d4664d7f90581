using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    /// <summary>
    /// Each instance shows one page thumbnail. Rendering runs on one worker thread shared by every
    /// instance, through the static stack, event and flags below.
    /// </summary>
    public class ImageViewer : UserControl
    {
        /// <summary>
        /// Starts unsignaled. While it is reset, the worker blocks before rendering the next popped
        /// viewer, which is how PauseCheckThumb holds it.
        /// </summary>
        private static readonly ManualResetEvent manualEvent = new ManualResetEvent(false);
        private static bool NeedCheckingStack = false;
        private static volatile bool ThumbProcessing = false;
        /// <summary>
        /// Every paint pushes its viewer here, so one viewer can sit on the stack many times. The
        /// Isgetpageed check in CheckThumb skips the repeats. Paints push on the UI thread and
        /// the worker pops, each under a lock on the stack.
        /// </summary>
        private static readonly Stack<ImageViewer> stack = new Stack<ImageViewer>();
        private System.ComponentModel.IContainer components;

        //the delegate for get thumb 
        public delegate void CheckMyThumb();

        private Image m_Image;
        private string m_ImageLocation;
        private bool m_IsThumbnail;
        private bool m_IsActive;
        private int page;
        private int width;
        private int height;
        /// <summary>
        /// Set once the thumbnail is rendered. After that, further pops of this viewer do nothing.
        /// </summary>
        private bool Isgetpageed;
        private static Thread checkThread;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Only a rendered thumbnail is the viewer's own; the default picture is shared.
            if (disposing && Isgetpageed)
            {
                m_Image.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DoubleBuffered = true;
            this.Name = "ImageViewer";
            this.Size = new System.Drawing.Size(227, 210);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The given picture is shown until the worker replaces m_Image with the rendered page.
        /// </summary>
        public ImageViewer(Image defiltpic)
        {
            m_IsThumbnail = false;
            m_IsActive = false;
            InitializeComponent();
            this.Image = defiltpic;
        }

        #region property

        public Image Image
        {
            get { return m_Image; }
            set { m_Image = value; }
        }

        public string ImageLocation
        {
            get { return m_ImageLocation; }
            set { m_ImageLocation = value; }
        }
        public  bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                m_IsActive = value;
                // Repaints at once so the blue active border appears or disappears.
                this.Invalidate();
            }
        }

        public bool IsThumbnail
        {
            get { return m_IsThumbnail; }
            set { m_IsThumbnail = value; }
        }

        #endregion

        #region helper method

       
        /// <summary>
        /// Only records the page number and target box. Rendering happens later on the worker,
        /// after a paint has pushed this viewer.
        /// </summary>
        public void LoadImage(int _page, int _width, int _height)
        {
            page = _page;
            width = _width;
            height = _height;

        }



        /// <summary>
        /// Check the one imageviewer in the stack
        /// </summary>
        private static void CheckThumb()
        {
            // Runs on the worker thread. Only CheckStack calls this, and only after seeing a
            // non-empty stack.
            ImageViewer imageviewer;
            lock (stack)
            {
                imageviewer = stack.Pop();
            }



            //if the page has not been rendered yet
            if (imageviewer != null && imageviewer.Isgetpageed == false)
            {
               
                // 20 becomes 200 in GetPage, which gives 200 * 0.001 * 72 = 14.4 DPI. A
                // low-resolution render is enough for a thumbnail.
                Image image = GetPage(imageviewer.page, 20);
                if (image == null)
                {
                    // A failed render leaves Isgetpageed false. The viewer is retried the next
                    // time a paint pushes it.
                    return;
                }
                int PicWidth = image.Width;
                int PicHeight = image.Height;
                int viewportwidth = imageviewer.width;
                int viewportheight = imageviewer.height;
              
                double xtime = (double)viewportwidth / (double)PicWidth;
                double ytimes = (double)viewportheight / (double)PicHeight;
                // Uses the smaller ratio so the page fits both sides and keeps its aspect.
                // Example: a 120x160 render in a 60x100 box gives ratios 0.5 and 0.625, so 0.5 is
                // used and the result is 60x80.
                double time = xtime <= ytimes ? xtime : ytimes;
                PicWidth = (int)(PicWidth * time);
                PicHeight = (int)(PicHeight * time);
                // Drawn in full before m_Image takes it, so a paint never uses a bitmap that the
                // worker is still drawing into.
                Bitmap thumb = new Bitmap(PicWidth, PicHeight);
                Graphics gra = Graphics.FromImage(thumb);
                gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

          
                gra.DrawImage(image, 0, 0, PicWidth, PicHeight);
                gra.Dispose();
                imageviewer.m_Image = thumb;

                // Set only after m_Image holds the finished bitmap, so a repeated pop never
                // renders the same page twice.
                imageviewer.Isgetpageed = true;




                // The repaint is posted to the viewer's UI thread.
                imageviewer.BeginInvoke(new CheckMyThumb(imageviewer.Invalidate));
            }


        }



        /// <summary>
        /// to check pages in stack,when the stack is not empty
        /// </summary>
        public static void StartCheckThumb()
        {
            //start a thread
            manualEvent.Set();
            // The event is set before the flag. A worker that starts now does not block on a reset
            // event left over from an earlier pause.
            NeedCheckingStack = true;

            if (checkThread == null)
            {
                checkThread = new Thread(CheckStack);
                checkThread.Start();
            }
            else if (!checkThread.IsAlive)
            {
                // The old thread has already ended. Join only reaps it before a new worker takes
                // its place, so at most one worker runs.
                checkThread.Join();
                checkThread = new Thread(CheckStack);
                checkThread.Start();
            }


        }

        /// <summary>
        /// stop check thread
        /// </summary>
        public static void StopCheckThumb()
        {
            // Sets the event to release a worker blocked in WaitOne, so the Join loop below can
            // finish once the flag is seen.
            manualEvent.Set();
            NeedCheckingStack = false;
            if (checkThread != null)
            {
                while ( !checkThread.Join(500)) { };
            }
           

            // Cleared after the worker has exited, so no pop can run alongside the clear.
            stack.Clear();
        }

        /// <summary>
        /// Pause check thread
        /// </summary>
        public static void PauseCheckThumb()
        {
            if (checkThread != null && checkThread.IsAlive)
            {
                // Spins until the worker finishes the thumbnail it is rendering. When this
                // returns, the renderer is idle and the caller can use it.
                manualEvent.Reset();
                while (ThumbProcessing);
            }
        }

        /// <summary>
        /// resume check thread
        /// </summary>
        public static void ResumeCheckThumb()
        {
            if (checkThread != null && checkThread.IsAlive)
                manualEvent.Set();
        }
        


        /// <summary>
        /// serive uses
        /// </summary>
        private static void CheckStack()
        {
            // Busy-polls the stack. It only blocks on the event when there is work to do.
            while (NeedCheckingStack)
            {
                ThumbProcessing = false;
                if (stack.Count > 0)
                {
                    // Checked after the stack count and before the pop. A pause therefore takes
                    // effect between thumbnails, never in the middle of one. The event is checked
                    // again once the flag is up: a pause that came between the wait and the flag
                    // has returned, and this thumbnail waits for the resume.
                    manualEvent.WaitOne();
                    ThumbProcessing = true;
                    if (manualEvent.WaitOne(0))
                    {
                        CheckThumb();
                    }
                }
            }
            ThumbProcessing = false;
        }

        #endregion



        #region paint stuff

        //Use the picture to show
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics gra = e.Graphics;
            if (gra == null)
            {
                return;
            }

            // Scales m_Image to fit inside a 4 px margin on every side. Example: with a 100 px
            // control width, 92 px are usable.
            int PicWidth = m_Image.Width;
            int PicHeight = m_Image.Height;

            //viewport contains 
            int viewportwidth = this.Width - 8;
            int viewportheight = this.Height - 8;

            double xtime = (double)viewportwidth / (double)PicWidth;
            double ytimes = (double)viewportheight / (double)PicHeight;
            double time = xtime <= ytimes ? xtime : ytimes;
            PicWidth = (int)(PicWidth * time);
            PicHeight = (int)(PicHeight * time);
          

            //The outer margin is 4,that means the start location is always(4,4)
            int xbegin = 4 + (viewportwidth - PicWidth) / 2;
            int ybegin = 4 + (viewportheight - PicHeight) / 2;

            gra.DrawRectangle(new Pen(Color.Gray), xbegin, ybegin, PicWidth, PicHeight);

            //Is thumbnail,draw shadow
            if (m_IsThumbnail)
            {
                // Three 1 px lines, offset 3 px, form the shadow along the bottom and right edges.
                for (int i = 0; i < 3; ++i)
                {
                    gra.DrawLine(new Pen(Color.DarkGray), new Point(xbegin + 3, ybegin + PicHeight + 1 + i),
                                 new Point(xbegin + PicWidth + 3, ybegin + PicHeight + 1 + i));
                    gra.DrawLine(new Pen(Color.DarkGray),
                                 new Point(xbegin + PicWidth + 1 + i, ybegin + 3),
                                 new Point(xbegin + PicWidth + 1 + i, ybegin + PicHeight + 3));
                }
            }

            //Use the m_Image to draw the picture pdf page
            gra.DrawImage(m_Image, xbegin, ybegin, PicWidth, PicHeight);

            //If the page is active,add some blue border
            if (m_IsActive)
            {
                //draw a area
                gra.DrawRectangle(new Pen(Color.White, 1f), xbegin, ybegin, PicWidth, PicHeight);
                // Drawn 2 px outside the frame so it does not cover the page image.
                gra.DrawRectangle(new Pen(Color.Blue, 2f), xbegin - 2, ybegin - 2, PicWidth + 4, PicHeight + 4);
            }


            // Every paint re-queues this viewer. Until it is rendered, each repaint gives the
            // worker another chance to pick it up.
            lock (stack)
            {
                stack.Push(this);
            }

        }

        /// <summary>
        /// Set the thumb persent 
        /// </summary>
        private static void SetPagePersentage(float _persentage)
        {
            
            // The percentage is in tenths: 1000 means 100% and becomes 72 DPI.
            float _nParam = _persentage * 0.001f * 72;
            try
            {
                EBookPlayer.SetRenderDPI(_nParam);
            }
            catch (Exception ex)
            {
                if (PDFDisplayPanelControl.log != null)
                {
                    PDFDisplayPanelControl.log(ex);
                }
                
            }

        }

        /// <summary>
        /// Get the image from the pdf file by page number and show it in persentage
        /// </summary>
        /// <returns></returns>
        private static Image GetPage(int _pageNumber, float _persentage)
        {
            MemoryStream ms = null;
            Image originalImage = null;
            try
            {
             

                // The player's page and DPI are global. The steps must stay in order: go to the
                // page, set the DPI, render, read the size, then copy the bitmap.
                EBookPlayer.GoToPage(_pageNumber);
                SetPagePersentage(_persentage * 10);

                EBookPlayer.RenderPage(0, 1);
                int buffersize = (int)EBookPlayer.GetBMPSize();


                // The buffer is sized from the player's reported bitmap size before GetBitMap
                // fills it.
                byte[] dataBuffer = new byte[buffersize]; // the length should be sure


                EBookPlayer.GetBitMap(dataBuffer);



                //Transfer the byte to the image
                if (dataBuffer != null)
                {
                    ms = new MemoryStream(dataBuffer, 0, dataBuffer.Length);
                    // A copy: an image read from a stream needs that stream open while it is
                    // used, and the stream is closed below.
                    using (Image streamed = Image.FromStream(ms))
                    {
                        originalImage = new Bitmap(streamed);
                    }


                }
            }
            catch (Exception ex)
            {

                if (PDFDisplayPanelControl.log != null)
                {
                    PDFDisplayPanelControl.log(ex);
                }
                
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();

                }

            }

            // Returns null if any step threw. The exception is logged only when a log delegate is
            // set.
            return originalImage;
        }
        #endregion

        private void OnResize(object sender, EventArgs e)
        {
            this.Invalidate();
        }
    }
}
