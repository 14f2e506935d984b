/*
 * A borderless, screen-centered window whose single label fills it with a two-line starting
 * message.
 */
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// Shown while the program finds the card and reads the reader's EEPROM.
	/// </summary>
	public class SplashScreen : Form
	{
		private System.Windows.Forms.Label label1;

		public SplashScreen()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.label1.Name = "label1";
			this.label1.Text = "GarlaLix\r\nStarting the reader...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// SplashScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 200);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GarlaLix";
			this.ResumeLayout(false);

		}
	}
}
