using System;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// The main window of the EVTARA-200: the reader's identity, A1 and A2, zero, the raw data graph
	/// and the measurements taken with the big red button.
	/// </summary>
	public class EVTARA200Form : MeasurementForm
	{
		private System.Windows.Forms.Button rawDataButton;

		/// <summary>
		/// The reader shown in this window
		/// </summary>
		private EVTARA200Reader reader;

		public EVTARA200Form(EVTARA200Reader reader) : base(reader)
		{
			this.reader = reader;
			InitializeComponent();
			identityLabel.Text = "Model " + reader.Model + "   SN " + reader.SN + "   Gain " + reader.Gain +
				"\r\nWL1 " + reader.WL1 + " nm   WL2 " + reader.WL2 + " nm   WL3 " + reader.WL3 + " nm";
		}

		protected override bool ButtonPushed()
		{
			return reader.IsButtonPushed();
		}

		protected override bool DosimeterPresent()
		{
			return reader.IsDosimeterPresent();
		}

		protected override void Measure(UInt64 dosimeterID)
		{
			// One press gives two rows with the same dosimeter ID: WL1 with A1, then WL2 with A2.
			// WL3 is shown but gets no row.
			AddMeasurement(dosimeterID, reader.WL1, reader.A1);
			AddMeasurement(dosimeterID, reader.WL2, reader.A2);
			reader.Beep();
			reader.BlinkLight();
		}

		/// <summary>
		/// The next turn of the wheel becomes the zero
		/// </summary>
		protected override void Zero()
		{
			// This only sets the flag, so A1 and A2 do not change until the reader acts on it.
			reader.pleaseZero = true;
		}

		protected override string AbsorbanceText()
		{
			return "A1 " + reader.A1.ToString("0.000") + "   A2 " + reader.A2.ToString("0.000");
		}

		/// <summary>
		/// Stops the wheel's motor too
		/// </summary>
		protected override void StopReader()
		{
			reader.stop();
		}

		private void rawDataButton_Click(object sender, EventArgs e)
		{
			// Each click opens another graph window. None is reused or closed here.
			new EVTARA200RawDataGraph().Show();
		}

		private void InitializeComponent()
		{
			this.rawDataButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// rawDataButton
			// 
			this.rawDataButton.Location = new System.Drawing.Point(110, 115);
			this.rawDataButton.Name = "rawDataButton";
			this.rawDataButton.Size = new System.Drawing.Size(90, 28);
			this.rawDataButton.TabIndex = 4;
			this.rawDataButton.Text = "Raw data";
			this.rawDataButton.Click += new System.EventHandler(this.rawDataButton_Click);
			//
			// EVTARA200Form
			// 
			this.Controls.Add(this.rawDataButton);
			this.Name = "EVTARA200Form";
			this.Text = "GarlaLix - EVTARA-200";
			this.ResumeLayout(false);

		}
	}
}
