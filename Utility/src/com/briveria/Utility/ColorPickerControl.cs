/*
 * Builds a borderless form that fills a flow panel with one 32×32 swatch per entry of colors and
 * records the one released on. The four-argument constructor chains to the icon-only one, so the
 * swatches already exist when it disables those matching either given colour. Each swatch's Tag
 * carries its 1-based index, which the MouseUp handler copies with its BackColor into the fields
 * the two properties read back after Close. The cancel picture shows a pressed image between its
 * MouseDown and MouseUp and then resets both fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.Utility
{
    /// <summary>
    /// A borderless picker of nine colours. Clicking a swatch sets PickColor and Colortag (1..9 =
    /// black, red, blue, orange, yellow, salmon, green, pink, gray) and closes it; cancelling or
    /// closing it otherwise leaves PickColor at Color.Brown, the callers' sign of no choice.
    /// </summary>
    public class ColorPickerControl : Form
    {
        #region component-related class members

        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.FlowLayoutPanel colorpanel;
        internal System.Windows.Forms.PictureBox CancelBtn;

        #endregion

        /// <summary>
        /// Order matters: colors[i] gets tag i + 1, so reordering this array renumbers every
        /// Colortag that callers see.
        /// </summary>
        private static readonly Color[] colors = new Color[] { Color.Black, Color.Red, Color.Blue, Color.Orange, Color.Yellow, Color.Salmon, Color.Green, Color.Pink, Color.Gray };

        private Color _pickcolor = Color.Brown;
        private int _colortag = 0;

        #region ctor

        public ColorPickerControl(Icon icon)
        {
            InitializeComponent();
            this.Icon = icon;
            for (int i = 0; i < colors.Length; i++)
            {
                Panel swatch = new Panel();
                swatch.BackColor = colors[i];
                swatch.BorderStyle = BorderStyle.FixedSingle;
                swatch.Cursor = Cursors.Hand;
                swatch.Margin = new Padding(6);
                swatch.Size = new Size(32, 32);
                // 1-based so that 0 stays free for "no pick"; for example, Blue at index 2 gets
                // tag 3.
                swatch.Tag = i + 1;
                swatch.MouseUp += new MouseEventHandler(swatch_MouseUp);
                colorpanel.Controls.Add(swatch);
            }
        }

        /// <summary>
        /// mode 1 picks the highlight pen, 2 the font colour, 3 the background colour. The two
        /// colours are the ones already in use for the other two; their swatches are disabled.
        /// </summary>
        public ColorPickerControl(int mode, Icon icon, Color color1, Color color2)
            : this(icon)
        {
            foreach (Control swatch in colorpanel.Controls)
            {
                // Compares ARGB values rather than Color instances, because Color equality also
                // compares names: Color.Red and Color.FromArgb(255, 255, 0, 0) are not Equal but
                // share one ARGB.
                int argb = swatch.BackColor.ToArgb();
                if (argb == color1.ToArgb() || argb == color2.ToArgb())
                    swatch.Enabled = false;
            }
        }

        #endregion

        #region publish field

        public Color PickColor
        {
            get { return _pickcolor; }
        }

        public int Colortag
        {
            get { return _colortag; }
        }

        #endregion

        #region component code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.colorpanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // colorpanel
            // 
            this.colorpanel.Location = new System.Drawing.Point(20, 40);
            this.colorpanel.Name = "colorpanel";
            this.colorpanel.Size = new System.Drawing.Size(135, 135);
            this.colorpanel.TabIndex = 0;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(146, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.TabStop = false;
            this.CancelBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseDown);
            this.CancelBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseUp);
            // 
            // ColorPickerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.ClientSize = new System.Drawing.Size(176, 190);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.colorpanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColorPickerControl";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region event callback

        private void swatch_MouseUp(object sender, MouseEventArgs e)
        {
            // A disabled swatch receives no mouse events, so a colour that is already in use
            // cannot reach this handler.
            _pickcolor = (sender as Control).BackColor;
            _colortag = (int)(sender as Control).Tag;
            Close();
        }

        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelNormal;
            _pickcolor = Color.Brown;
            _colortag = 0;
            Close();
        }

        #endregion
    }
}
