using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// The main window of the EVTARA-100: the reader's identity, the Absorbance at the chosen
	/// wavelength, zero and the measurements taken with the big red button.
	/// </summary>
	public class EVTARA100Form : MeasurementForm
	{
		private System.Windows.Forms.Label identityLabel;
		private System.Windows.Forms.Label absorbanceLabel;
		private System.Windows.Forms.Button zeroButton;
		private System.Windows.Forms.RadioButton wavelength1Button;
		private System.Windows.Forms.RadioButton wavelength2Button;

		/// <summary>
		/// The reader shown in this window
		/// </summary>
		private EVTARA100Reader reader;

		public EVTARA100Form(EVTARA100Reader reader)
		{
			this.reader = reader;
			InitializeComponent();
			identityLabel.Text = "Model " + reader.Model + "   SN " + reader.SN + "   Gain " + reader.Gain;
			wavelength1Button.Text = "WL1 " + reader.WL1 + " nm";
			wavelength2Button.Text = "WL2 " + reader.WL2 + " nm";
		}

		protected override bool ButtonPushed()
		{
			return reader.ButtonPushed();
		}

		protected override bool DosimeterPresent()
		{
			return reader.DosimterPresent();
		}

		protected override void Measure(UInt64 dosimeterID)
		{
			AddMeasurement(dosimeterID, wavelength2Button.Checked ? reader.WL2 : reader.WL1, reader.Absorbance);
			reader.Beep();
			reader.Blink();
		}

		private void EVTARA100Form_Load(object sender, EventArgs e)
		{
			reader.PropertyChanged += reader_PropertyChanged;
		}

		/// <summary>
		/// Raised on the reader's worker thread after each measurement
		/// </summary>
		private void reader_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BeginInvoke(new MethodInvoker(ShowAbsorbance));
		}

		private void ShowAbsorbance()
		{
			absorbanceLabel.Text = "Absorbance " + reader.Absorbance.ToString("0.000");
		}

		private void zeroButton_Click(object sender, EventArgs e)
		{
			reader.zero();
		}

		/// <summary>
		/// Selects the wavelength that was checked; the reader zeroes again.
		/// </summary>
		private void wavelength2Button_CheckedChanged(object sender, EventArgs e)
		{
			if (wavelength2Button.Checked)
			{
				reader.SetWavelength2();
			}
			else
			{
				reader.SetWavelength1();
			}
		}

		/// <summary>
		/// Stops the worker thread, which would keep the program running
		/// </summary>
		private void EVTARA100Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			reader.PropertyChanged -= reader_PropertyChanged;
			reader.stop();
		}

		private void InitializeComponent()
		{
			this.identityLabel = new System.Windows.Forms.Label();
			this.absorbanceLabel = new System.Windows.Forms.Label();
			this.zeroButton = new System.Windows.Forms.Button();
			this.wavelength1Button = new System.Windows.Forms.RadioButton();
			this.wavelength2Button = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//
			// identityLabel
			// 
			this.identityLabel.Location = new System.Drawing.Point(12, 12);
			this.identityLabel.Name = "identityLabel";
			this.identityLabel.Size = new System.Drawing.Size(676, 40);
			//
			// absorbanceLabel
			// 
			this.absorbanceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
			this.absorbanceLabel.Location = new System.Drawing.Point(12, 60);
			this.absorbanceLabel.Name = "absorbanceLabel";
			this.absorbanceLabel.Size = new System.Drawing.Size(676, 40);
			this.absorbanceLabel.Text = "Absorbance -";
			//
			// zeroButton
			// 
			this.zeroButton.Location = new System.Drawing.Point(12, 115);
			this.zeroButton.Name = "zeroButton";
			this.zeroButton.Size = new System.Drawing.Size(90, 28);
			this.zeroButton.TabIndex = 3;
			this.zeroButton.Text = "Zero";
			this.zeroButton.Click += new System.EventHandler(this.zeroButton_Click);
			//
			// wavelength1Button
			// 
			this.wavelength1Button.Checked = true;
			this.wavelength1Button.Location = new System.Drawing.Point(120, 118);
			this.wavelength1Button.Name = "wavelength1Button";
			this.wavelength1Button.Size = new System.Drawing.Size(120, 24);
			this.wavelength1Button.TabIndex = 4;
			//
			// wavelength2Button
			// 
			this.wavelength2Button.Location = new System.Drawing.Point(250, 118);
			this.wavelength2Button.Name = "wavelength2Button";
			this.wavelength2Button.Size = new System.Drawing.Size(120, 24);
			this.wavelength2Button.TabIndex = 5;
			this.wavelength2Button.CheckedChanged += new System.EventHandler(this.wavelength2Button_CheckedChanged);
			//
			// EVTARA100Form
			// 
			this.Controls.Add(this.identityLabel);
			this.Controls.Add(this.absorbanceLabel);
			this.Controls.Add(this.zeroButton);
			this.Controls.Add(this.wavelength1Button);
			this.Controls.Add(this.wavelength2Button);
			this.Name = "EVTARA100Form";
			this.Text = "GarlaLix - EVTARA-100";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EVTARA100Form_FormClosing);
			this.Load += new System.EventHandler(this.EVTARA100Form_Load);
			this.ResumeLayout(false);

		}
	}
}
