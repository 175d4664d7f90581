/*
 * Shows a borderless, taskbar-hidden 26×26 window at 0.8 opacity hosting one NoteTab with the note
 * icon. White is the transparency key, and StartPosition is Manual, so callers must set Location.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    public class Bookmark : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        internal NoteTab tab;

        public Bookmark()
        {
            InitializeComponent();
        }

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
            this.tab = new NoteTab();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.SuspendLayout();
            // 
            // tab
            // 
            this.tab.BackColor = System.Drawing.Color.Transparent;
            this.tab.BackgroundImage = Properties.Resources.Noteicon;
            this.tab.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tab.count = -1;
            this.tab.Image = Properties.Resources.Noteicon;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.Size = new System.Drawing.Size(26, 26);
            this.tab.TabIndex = 0;
            this.tab.TabStop = false;
            // 
            // Bookmark
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(26, 26);
            this.Controls.Add(this.tab);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Bookmark";
            this.Opacity = 0.8D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Bookmark";
            this.TransparencyKey = System.Drawing.Color.White;
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
