/*
 * A borderless, semi-transparent bar of playback buttons that sits over the player. Each handler
 * calls into displayPanelControl and only sets button images from what it returns. Every control's
 * MouseEnter moves focus to Timelb, so Alt+F4 reaches Timelb's PreviewKeyDown. Escape is caught at
 * form level in ProcessCmdKey, and it toggles full screen. Mouse moves over the form or its inner
 * panel call SDL_Mouse_Move, so the owning control re-checks whether the bar should stay shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using com.briveria.MACTrackBarLib;

#pragma warning disable 0108

namespace com.briveria.FlashDisplayPanel
{
	/// <summary>
	/// Borderless, 80%-opaque bar that forwards every action to displayPanelControl and only swaps
	/// button images itself.
	/// </summary>
	internal class ControlForm : Form
	{
		/// <summary>
		/// Set once in the constructor; every button, slider and key handler goes through it.
		/// </summary>
		private displayPanelControl control;

		private IContainer components;

		public Label lbFSCurrentPlaying;

		public Label Separator;

		public Label lbFSProgressCurrent;

		public Label lbFSProgressTotal;

		public PictureBox pbFSMute;

		public MACTrackBar tbFSProgress;

		public PictureBox pbFStoMain;

		public PictureBox Playbtn;

		public PictureBox ExitBtn;

		public Label Timelb;

		public controlpanel controlpanel;

		public ControlForm(displayPanelControl _control)
		{
			// Must run first: controlpanel and Timelb are created here, and the loop and the event
			// hook below would otherwise meet null fields.
			InitializeComponent();
			control = _control;
			// Only direct children of controlpanel are double-buffered here; nested controls keep
			// their default.
			foreach (Control c in controlpanel.Controls)
			{
				SetDoubleBuffered(c);
			}
			// BackColor is also WhiteSmoke, so any area left uncovered shows through.
			TransparencyKey = Color.WhiteSmoke;
			// On Timelb, where every control sends the focus.
			Timelb.PreviewKeyDown += Timelb_PreviewKeyDown;
		}

		private void Timelb_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Application.Exit ends the whole program, not just this form.
			if (e.Alt && e.KeyCode == Keys.F4)
			{
				Application.Exit();
				return;
			}
		}

		private void pbFSMute_MouseClick(object sender, MouseEventArgs e)
		{
			// Left and extra buttons toggle mute; right and middle clicks do nothing.
			if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
			{
				return;
			}
			pbFSMute.Image = control.Mute();
		}

		/// <summary>
		/// Value is in slider units, 0 to 420, not in time.
		/// </summary>
		private void tbFSProgress_Scroll(object sender, EventArgs e)
		{
			// Only tbFSProgress is wired to this handler, so the cast always holds.
			control.tbFSProgress_valueChange(((MACTrackBar)sender).Value);
		}

		private void tbFSProgress_MouseUp(object sender, MouseEventArgs e)
		{
			// Focus goes back to Timelb after a drag so the Alt+F4 handling there keeps working;
			// Stopdrag then re-enables timerProgress.
			Timelb.Focus();
			control.tbFSProgress_Stopdrag();
		}

		private void pbFSMute_MouseLeave(object sender, EventArgs e)
		{
			control.volFormhide();
		}

		private void pbFSMute_MouseHover(object sender, EventArgs e)
		{
			// Leave hides the volume form and hover shows it again.
			control.volFormvisable();
			Timelb.Focus();
		}

		/// <summary>
		/// Wired to MouseEnter on every control so that focus goes to Timelb.
		/// </summary>
		private void shiftToFocus(object sender, EventArgs e)
		{
			Timelb.Focus();
		}

		private void ControlForm_MouseMove(object sender, MouseEventArgs e)
		{
			// Leads to SetControlFormstate, which shows the bar only when the cursor is at least
			// 50 pixels inside the play area, and otherwise restarts its 2-second hide delay.
			control.SDL_Mouse_Move();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Handled here so Escape works whichever child has focus; returning true consumes the
			// key.
			if (keyData == Keys.Escape)
			{
				control.Fillscreen();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void ExitBtn_MouseDown(object sender, MouseEventArgs e)
		{
			// MouseDown only shows the pressed image; the stop itself happens on MouseUp.
			ExitBtn.Image = Properties.Resources.FSCP_Btn_STOP_Pressed;
		}

		private void ExitBtn_MouseUp(object sender, MouseEventArgs e)
		{
			// Stopping always returns the play button to its play image.
			Playbtn.Image = Properties.Resources.FSCP_Btn_Play_Normal;
			ExitBtn.Image = Properties.Resources.FSCP_Btn_STOP_Normal;
			control.Stop();
		}

		private void Playbtn_MouseDown(object sender, MouseEventArgs e)
		{
			// Only state 1 shows the pressed pause image; any other state shows pressed play.
			if (control.GetplayerState() == 1)
			{
				Playbtn.Image = Properties.Resources.FSCP_Btn_Pause_Pressed;
			}
			else
			{
				Playbtn.Image = Properties.Resources.FSCP_Btn_Play_Pressed;
			}
		}

		private void Playbtn_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
			{
				return;
			}
			// Right and middle clicks return above, before the control's play handler is called.
			Image image = control.Btplayclick();
			// A null result keeps the current image.
			if (image != null)
			{
				Playbtn.Image = image;
			}
		}

		private void pbFStoMain_MouseDown(object sender, MouseEventArgs e)
		{
			// The pressed image shows the mode to switch to: normal screen while in full screen,
			// full screen otherwise.
			if (control.GetIsfullScreen())
			{
				pbFStoMain.Image = Properties.Resources.NormalScreen_Pressed;
			}
			else
			{
				pbFStoMain.Image = Properties.Resources.Fullscreen_Pressed;
			}
		}

		private void pbFStoMain_MouseUp(object sender, MouseEventArgs e)
		{
			// The toggle only happens while timerProgress is enabled, which Play turns on and Stop
			// turns off.
			control.SDL_FullScreen_MouseClick();
		}

		public static void SetDoubleBuffered(Control c)
		{
			// In remote sessions controls keep their default buffering.
			if (SystemInformation.TerminalServerSession)
			{
				return;
			}
			// DoubleBuffered is protected on Control, so it is set through reflection.
			PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
			// Only the direct children of controlpanel pass through here, once each, from the
			// constructor.
			property.SetValue(c, true, null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components holds only what the designer registers with it; the child controls are
			// disposed by base.Dispose through the Controls collection.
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
			this.pbFStoMain = new System.Windows.Forms.PictureBox();
			this.ExitBtn = new System.Windows.Forms.PictureBox();
			this.controlpanel = new com.briveria.FlashDisplayPanel.controlpanel();
			this.Timelb = new System.Windows.Forms.Label();
			this.pbFSMute = new System.Windows.Forms.PictureBox();
			this.Playbtn = new System.Windows.Forms.PictureBox();
			this.tbFSProgress = new com.briveria.MACTrackBarLib.MACTrackBar();
			this.lbFSProgressTotal = new System.Windows.Forms.Label();
			this.lbFSProgressCurrent = new System.Windows.Forms.Label();
			this.Separator = new System.Windows.Forms.Label();
			this.lbFSCurrentPlaying = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbFStoMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ExitBtn)).BeginInit();
			this.controlpanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFSMute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Playbtn)).BeginInit();
			this.SuspendLayout();
			// 
			// pbFStoMain
			// 
			this.pbFStoMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbFStoMain.BackColor = System.Drawing.Color.Transparent;
			this.pbFStoMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pbFStoMain.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbFStoMain.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.Fullscreen_Normal;
			this.pbFStoMain.Location = new System.Drawing.Point(724, 18);
			this.pbFStoMain.Margin = new System.Windows.Forms.Padding(0);
			this.pbFStoMain.Name = "pbFStoMain";
			this.pbFStoMain.Padding = new System.Windows.Forms.Padding(1);
			this.pbFStoMain.Size = new System.Drawing.Size(61, 61);
			this.pbFStoMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbFStoMain.TabIndex = 38;
			this.pbFStoMain.TabStop = false;
			this.pbFStoMain.Visible = false;
			this.pbFStoMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbFStoMain_MouseDown);
			this.pbFStoMain.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.pbFStoMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbFStoMain_MouseUp);
			// 
			// ExitBtn
			// 
			this.ExitBtn.BackColor = System.Drawing.Color.Transparent;
			this.ExitBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ExitBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ExitBtn.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Normal;
			this.ExitBtn.Location = new System.Drawing.Point(15, 18);
			this.ExitBtn.Margin = new System.Windows.Forms.Padding(0);
			this.ExitBtn.Name = "ExitBtn";
			this.ExitBtn.Padding = new System.Windows.Forms.Padding(1);
			this.ExitBtn.Size = new System.Drawing.Size(61, 61);
			this.ExitBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.ExitBtn.TabIndex = 44;
			this.ExitBtn.TabStop = false;
			this.ExitBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ExitBtn_MouseDown);
			this.ExitBtn.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.ExitBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ExitBtn_MouseUp);
			// 
			// controlpanel
			// 
			this.controlpanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.controlpanel.BackColor = System.Drawing.Color.Transparent;
			this.controlpanel.Controls.Add(this.Timelb);
			this.controlpanel.Controls.Add(this.pbFSMute);
			this.controlpanel.Controls.Add(this.Playbtn);
			this.controlpanel.Controls.Add(this.tbFSProgress);
			this.controlpanel.Controls.Add(this.lbFSProgressTotal);
			this.controlpanel.Controls.Add(this.lbFSProgressCurrent);
			this.controlpanel.Controls.Add(this.Separator);
			this.controlpanel.Controls.Add(this.lbFSCurrentPlaying);
			this.controlpanel.Location = new System.Drawing.Point(90, 0);
			this.controlpanel.Name = "controlpanel";
			this.controlpanel.Size = new System.Drawing.Size(620, 97);
			this.controlpanel.TabIndex = 43;
			this.controlpanel.Visible = false;
			this.controlpanel.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.controlpanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ControlForm_MouseMove);
			// 
			// Timelb
			// 
			this.Timelb.AutoSize = true;
			this.Timelb.Font = new System.Drawing.Font("微軟正黑體", 12F);
			this.Timelb.ForeColor = System.Drawing.Color.White;
			this.Timelb.Location = new System.Drawing.Point(21, 65);
			this.Timelb.Name = "Timelb";
			this.Timelb.Size = new System.Drawing.Size(71, 20);
			this.Timelb.TabIndex = 44;
			this.Timelb.Text = "00:00:00";
			this.Timelb.Visible = false;
			this.Timelb.MouseEnter += new System.EventHandler(this.shiftToFocus);
			// 
			// pbFSMute
			// 
			this.pbFSMute.BackColor = System.Drawing.Color.Transparent;
			this.pbFSMute.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbFSMute.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Unmute_Normal;
			this.pbFSMute.Location = new System.Drawing.Point(541, 18);
			this.pbFSMute.Margin = new System.Windows.Forms.Padding(0);
			this.pbFSMute.Name = "pbFSMute";
			this.pbFSMute.Padding = new System.Windows.Forms.Padding(1);
			this.pbFSMute.Size = new System.Drawing.Size(61, 61);
			this.pbFSMute.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbFSMute.TabIndex = 32;
			this.pbFSMute.TabStop = false;
			this.pbFSMute.Visible = false;
			this.pbFSMute.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbFSMute_MouseClick);
			this.pbFSMute.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.pbFSMute.MouseLeave += new System.EventHandler(this.pbFSMute_MouseLeave);
			this.pbFSMute.MouseHover += new System.EventHandler(this.pbFSMute_MouseHover);
			// 
			// Playbtn
			// 
			this.Playbtn.BackColor = System.Drawing.Color.Transparent;
			this.Playbtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Playbtn.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Play_Normal;
			this.Playbtn.Location = new System.Drawing.Point(471, 18);
			this.Playbtn.Margin = new System.Windows.Forms.Padding(0);
			this.Playbtn.Name = "Playbtn";
			this.Playbtn.Padding = new System.Windows.Forms.Padding(1);
			this.Playbtn.Size = new System.Drawing.Size(61, 61);
			this.Playbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.Playbtn.TabIndex = 43;
			this.Playbtn.TabStop = false;
			this.Playbtn.Visible = false;
			this.Playbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Playbtn_MouseDown);
			this.Playbtn.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.Playbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Playbtn_MouseUp);
			// 
			// tbFSProgress
			// 
			this.tbFSProgress.BackColor = System.Drawing.Color.Transparent;
			this.tbFSProgress.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.tbFSProgress.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tbFSProgress.DuringColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(73)))), ((int)(((byte)(63)))));
			this.tbFSProgress.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbFSProgress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
			this.tbFSProgress.IndentHeight = 0;
			this.tbFSProgress.IndentWidth = 0;
			this.tbFSProgress.Location = new System.Drawing.Point(26, 39);
			this.tbFSProgress.Margin = new System.Windows.Forms.Padding(0);
			this.tbFSProgress.Maximum = 420;
			this.tbFSProgress.Minimum = 0;
			this.tbFSProgress.Name = "tbFSProgress";
			this.tbFSProgress.Size = new System.Drawing.Size(420, 15);
			this.tbFSProgress.TabIndex = 31;
			this.tbFSProgress.TextTickStyle = System.Windows.Forms.TickStyle.None;
			this.tbFSProgress.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
			this.tbFSProgress.TickHeight = 4;
			this.tbFSProgress.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbFSProgress.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(201)))), ((int)(((byte)(232)))));
			this.tbFSProgress.TrackerSize = new System.Drawing.Size(15, 15);
			this.tbFSProgress.TrackLineColor = System.Drawing.Color.White;
			this.tbFSProgress.TrackLineHeight = 5;
			this.tbFSProgress.Value = 0;
			this.tbFSProgress.Visible = false;
			this.tbFSProgress.Scroll += new System.EventHandler(this.tbFSProgress_Scroll);
			this.tbFSProgress.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.tbFSProgress.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbFSProgress_MouseUp);
			// 
			// lbFSProgressTotal
			// 
			this.lbFSProgressTotal.AutoEllipsis = true;
			this.lbFSProgressTotal.BackColor = System.Drawing.Color.Transparent;
			this.lbFSProgressTotal.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.lbFSProgressTotal.ForeColor = System.Drawing.Color.White;
			this.lbFSProgressTotal.Location = new System.Drawing.Point(105, 65);
			this.lbFSProgressTotal.Margin = new System.Windows.Forms.Padding(0);
			this.lbFSProgressTotal.Name = "lbFSProgressTotal";
			this.lbFSProgressTotal.Size = new System.Drawing.Size(72, 16);
			this.lbFSProgressTotal.TabIndex = 33;
			this.lbFSProgressTotal.Text = "00:00:00";
			this.lbFSProgressTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbFSProgressTotal.Visible = false;
			this.lbFSProgressTotal.MouseEnter += new System.EventHandler(this.shiftToFocus);
			// 
			// lbFSProgressCurrent
			// 
			this.lbFSProgressCurrent.AutoEllipsis = true;
			this.lbFSProgressCurrent.BackColor = System.Drawing.Color.Transparent;
			this.lbFSProgressCurrent.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.lbFSProgressCurrent.ForeColor = System.Drawing.Color.White;
			this.lbFSProgressCurrent.Location = new System.Drawing.Point(21, 65);
			this.lbFSProgressCurrent.Margin = new System.Windows.Forms.Padding(0);
			this.lbFSProgressCurrent.Name = "lbFSProgressCurrent";
			this.lbFSProgressCurrent.Size = new System.Drawing.Size(72, 16);
			this.lbFSProgressCurrent.TabIndex = 39;
			this.lbFSProgressCurrent.Text = "00:00:00";
			this.lbFSProgressCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lbFSProgressCurrent.Visible = false;
			this.lbFSProgressCurrent.MouseEnter += new System.EventHandler(this.shiftToFocus);
			// 
			// Separator
			// 
			this.Separator.BackColor = System.Drawing.Color.Transparent;
			this.Separator.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.Separator.ForeColor = System.Drawing.Color.White;
			this.Separator.Location = new System.Drawing.Point(90, 65);
			this.Separator.Margin = new System.Windows.Forms.Padding(0);
			this.Separator.Name = "Separator";
			this.Separator.Size = new System.Drawing.Size(12, 16);
			this.Separator.TabIndex = 40;
			this.Separator.Text = "/";
			this.Separator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Separator.Visible = false;
			this.Separator.MouseEnter += new System.EventHandler(this.shiftToFocus);
			// 
			// lbFSCurrentPlaying
			// 
			this.lbFSCurrentPlaying.AutoEllipsis = true;
			this.lbFSCurrentPlaying.BackColor = System.Drawing.Color.Transparent;
			this.lbFSCurrentPlaying.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.lbFSCurrentPlaying.ForeColor = System.Drawing.Color.White;
			this.lbFSCurrentPlaying.Location = new System.Drawing.Point(31, 18);
			this.lbFSCurrentPlaying.Margin = new System.Windows.Forms.Padding(0);
			this.lbFSCurrentPlaying.MaximumSize = new System.Drawing.Size(300, 18);
			this.lbFSCurrentPlaying.MinimumSize = new System.Drawing.Size(150, 15);
			this.lbFSCurrentPlaying.Name = "lbFSCurrentPlaying";
			this.lbFSCurrentPlaying.Size = new System.Drawing.Size(300, 18);
			this.lbFSCurrentPlaying.TabIndex = 42;
			this.lbFSCurrentPlaying.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbFSCurrentPlaying.Visible = false;
			this.lbFSCurrentPlaying.MouseEnter += new System.EventHandler(this.shiftToFocus);
			// 
			// ControlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.BackgroundImage = global::com.briveria.FlashDisplayPanel.Properties.Resources.ControlBg;
			this.ClientSize = new System.Drawing.Size(800, 97);
			this.Controls.Add(this.ExitBtn);
			this.Controls.Add(this.pbFStoMain);
			this.Controls.Add(this.controlpanel);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimumSize = new System.Drawing.Size(711, 97);
			this.Name = "ControlForm";
			this.Opacity = 0.8D;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ControlForm";
			this.MouseEnter += new System.EventHandler(this.shiftToFocus);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ControlForm_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.pbFStoMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ExitBtn)).EndInit();
			this.controlpanel.ResumeLayout(false);
			this.controlpanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFSMute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Playbtn)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
	/// <summary>
	/// Subclass exists only to turn on the protected DoubleBuffered property.
	/// </summary>
	public class controlpanel : Panel
	{
		public controlpanel()
		{
			this.DoubleBuffered = true;
		}
	}
}
