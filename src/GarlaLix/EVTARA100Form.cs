using System;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// The main window of the EVTARA-100: the reader's identity, the Absorbance at the chosen
	/// wavelength, zero and the measurements taken with the big red button.
	/// </summary>
	public class EVTARA100Form : MeasurementForm
	{
		private System.Windows.Forms.RadioButton wavelength1Button;
		private System.Windows.Forms.RadioButton wavelength2Button;

		/// <summary>
		/// The reader shown in this window
		/// </summary>
		private EVTARA100Reader reader;

		public EVTARA100Form(EVTARA100Reader reader) : base(reader)
		{
			this.reader = reader;
			// InitializeComponent creates the wavelength buttons, so it has to run before their
			// Text is set below.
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
			return reader.DosimeterPresent();
		}

		protected override void Measure(UInt64 dosimeterID)
		{
			// The wavelength in the row follows the checked button. The Absorbance is the reader's
			// current value, which changed wavelength when that button did.
			AddMeasurement(dosimeterID, wavelength2Button.Checked ? reader.WL2 : reader.WL1, reader.Absorbance);
			reader.Beep();
			reader.Blink();
		}

		protected override void Zero()
		{
			reader.zero();
		}

		protected override string AbsorbanceText()
		{
			// Three decimals, e.g. 0.12345 shows as "Absorbance 0.123".
			return "Absorbance " + reader.Absorbance.ToString("0.000");
		}

		/// <summary>
		/// Its worker thread would keep the program running
		/// </summary>
		protected override void StopReader()
		{
			reader.stop();
		}

		/// <summary>
		/// Selects the wavelength that was checked; the reader zeroes again.
		/// </summary>
		private void wavelength2Button_CheckedChanged(object sender, EventArgs e)
		{
			// Only wavelength2Button has a handler. Its CheckedChanged fires on being checked and
			// on being unchecked, so both choices arrive here.
			if (wavelength2Button.Checked)
			{
				reader.SetWavelength2();
			}
			else
			{
				reader.SetWavelength1();
			}
		}

		private void InitializeComponent()
		{
			this.wavelength1Button = new System.Windows.Forms.RadioButton();
			this.wavelength2Button = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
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
			this.Controls.Add(this.wavelength1Button);
			this.Controls.Add(this.wavelength2Button);
			this.Name = "EVTARA100Form";
			this.Text = "GarlaLix - EVTARA-100";
			this.ResumeLayout(false);

		}
	}
}
