/*
 * A borderless, topmost, semi-transparent popup with a vertical 0–100 slider whose changes go to
 * the IFlashControl it was given, which it also asks to show or hide it as the mouse hovers or
 * leaves. Entering the form or releasing the slider moves focus to an empty label, so that label's
 * key preview can catch Alt+F4.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.briveria.MACTrackBarLib;

#pragma warning disable 0108
namespace com.briveria.FlashDisplayPanel{
	internal class volumeForm : Form
	{
		private IFlashControl control;

		private IContainer components;

		public MACTrackBar tbFSVol;

		private Label hidelable;

		private PictureBox Vol1;

		private PictureBox Vol2;

		public volumeForm(IFlashControl _control)
		{
			InitializeComponent();
			// WhiteSmoke is also the form's BackColor, so uncovered background shows through.
			TransparencyKey = Color.WhiteSmoke;
			control = _control;
		}

		private void tbFSVol_ValueChanged(object sender, decimal value)
		{
			// The slider range is 0 to 100, so the cast only drops any fraction.
			control.vol_valueChange((int)value);
		}

		private void volumeForm_MouseEnter(object sender, EventArgs e)
		{
			// The label is zero-width, so focus sits on something invisible.
			hidelable.Focus();
		}

		private void volumeForm_MouseLeave(object sender, EventArgs e)
		{
			control.volFormhide();
		}

		private void volumeForm_MouseHover(object sender, EventArgs e)
		{
			control.volFormvisable();
		}

		private void tbFSVol_MouseUp(object sender, MouseEventArgs e)
		{
			hidelable.Focus();
		}

		private void volumeForm_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void hidelable_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.Alt && e.KeyCode == Keys.F4)
			{
				// Ends the whole application, not only this popup.
				Application.Exit();
				return;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			tbFSVol = new com.briveria.MACTrackBarLib.MACTrackBar();
			hidelable = new System.Windows.Forms.Label();
			Vol1 = new System.Windows.Forms.PictureBox();
			Vol2 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)Vol1).BeginInit();
			((System.ComponentModel.ISupportInitialize)Vol2).BeginInit();
			SuspendLayout();
			// 
			// tbFSVol
			// 
			tbFSVol.BackColor = System.Drawing.Color.Transparent;
			tbFSVol.BorderColor = System.Drawing.Color.Transparent;
			tbFSVol.Cursor = System.Windows.Forms.Cursors.Hand;
			tbFSVol.DuringColor = System.Drawing.Color.FromArgb(89, 73, 63);
			tbFSVol.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			tbFSVol.ForeColor = System.Drawing.Color.FromArgb(123, 125, 123);
			tbFSVol.IndentHeight = 0;
			tbFSVol.IndentWidth = 0;
			tbFSVol.Location = new System.Drawing.Point(9, 11);
			tbFSVol.Margin = new System.Windows.Forms.Padding(0);
			tbFSVol.Maximum = 100;
			tbFSVol.Minimum = 0;
			tbFSVol.Name = "tbFSVol";
			tbFSVol.Orientation = System.Windows.Forms.Orientation.Vertical;
			tbFSVol.Size = new System.Drawing.Size(13, 90);
			tbFSVol.TabIndex = 42;
			tbFSVol.TabStop = false;
			tbFSVol.TextTickStyle = System.Windows.Forms.TickStyle.None;
			tbFSVol.TickColor = System.Drawing.Color.FromArgb(148, 146, 148);
			tbFSVol.TickHeight = 4;
			tbFSVol.TickStyle = System.Windows.Forms.TickStyle.None;
			tbFSVol.TrackerColor = System.Drawing.Color.Yellow;
			tbFSVol.TrackerSize = new System.Drawing.Size(13, 13);
			tbFSVol.TrackLineColor = System.Drawing.Color.FromArgb(209, 192, 165);
			tbFSVol.TrackLineHeight = 3;
			tbFSVol.Value = 60;
			tbFSVol.ValueChanged += new com.briveria.MACTrackBarLib.ValueChangedHandler(tbFSVol_ValueChanged);
			tbFSVol.MouseEnter += new System.EventHandler(volumeForm_MouseEnter);
			tbFSVol.MouseUp += new System.Windows.Forms.MouseEventHandler(tbFSVol_MouseUp);
			// 
			// hidelable
			// 
			hidelable.AutoSize = true;
			hidelable.Location = new System.Drawing.Point(2, 0);
			hidelable.Name = "hidelable";
			hidelable.Size = new System.Drawing.Size(0, 13);
			hidelable.TabIndex = 43;
			hidelable.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(hidelable_PreviewKeyDown);
			// 
			// Vol1
			// 
			Vol1.BackColor = System.Drawing.Color.Transparent;
			Vol1.Image = Properties.Resources.Vol1;
			Vol1.Location = new System.Drawing.Point(11, 1);
			Vol1.Name = "Vol1";
			Vol1.Size = new System.Drawing.Size(9, 10);
			Vol1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			Vol1.TabIndex = 66;
			Vol1.TabStop = false;
			// 
			// Vol2
			// 
			Vol2.BackColor = System.Drawing.Color.Transparent;
			Vol2.Image = Properties.Resources.Vol2;
			Vol2.Location = new System.Drawing.Point(11, 104);
			Vol2.Name = "Vol2";
			Vol2.Size = new System.Drawing.Size(9, 3);
			Vol2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			Vol2.TabIndex = 65;
			Vol2.TabStop = false;
			// 
			// volumeForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.WhiteSmoke;
			BackgroundImage = Properties.Resources.ControlBg;
			ClientSize = new System.Drawing.Size(30, 110);
			Controls.Add(Vol1);
			Controls.Add(Vol2);
			Controls.Add(tbFSVol);
			Controls.Add(hidelable);
			DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximumSize = new System.Drawing.Size(34, 110);
			Name = "volumeForm";
			Opacity = 0.8D;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "volumeForm";
			TopMost = true;
			MouseEnter += new System.EventHandler(volumeForm_MouseEnter);
			MouseLeave += new System.EventHandler(volumeForm_MouseLeave);
			MouseHover += new System.EventHandler(volumeForm_MouseHover);
			((System.ComponentModel.ISupportInitialize)Vol1).EndInit();
			((System.ComponentModel.ISupportInitialize)Vol2).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
