using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// The main window of the EVTARA-200: the reader's identity, A1 and A2, zero, the raw data graph
	/// and the measurements taken with the big red button.
	/// </summary>
	public class EVTARA200Form : MeasurementForm
	{
		private System.Windows.Forms.Label identityLabel;
		private System.Windows.Forms.Label absorbanceLabel;
		private System.Windows.Forms.Button zeroButton;
		private System.Windows.Forms.Button rawDataButton;

		/// <summary>
		/// The reader shown in this window
		/// </summary>
		private EVTARA200Reader reader;

		public EVTARA200Form(EVTARA200Reader reader)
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
			return reader.IsDosimterPresent();
		}

		protected override void Measure(UInt64 dosimeterID)
		{
			AddMeasurement(dosimeterID, reader.WL1, reader.A1);
			AddMeasurement(dosimeterID, reader.WL2, reader.A2);
			reader.Beep();
			reader.BlinkLight();
		}

		private void EVTARA200Form_Load(object sender, EventArgs e)
		{
			reader.PropertyChanged += reader_PropertyChanged;
		}

		/// <summary>
		/// Raised on the reader's data thread after each turn of the wheel
		/// </summary>
		private void reader_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BeginInvoke(new MethodInvoker(ShowAbsorbance));
		}

		private void ShowAbsorbance()
		{
			absorbanceLabel.Text = "A1 " + reader.A1.ToString("0.000") + "   A2 " + reader.A2.ToString("0.000");
		}

		private void zeroButton_Click(object sender, EventArgs e)
		{
			reader.pleaseZero = true;
		}

		private void rawDataButton_Click(object sender, EventArgs e)
		{
			new EVTARA200RawDataGraph().Show();
		}

		/// <summary>
		/// Stops the wheel's motor
		/// </summary>
		private void EVTARA200Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			reader.PropertyChanged -= reader_PropertyChanged;
			reader.stop();
		}

		private void InitializeComponent()
		{
			this.identityLabel = new System.Windows.Forms.Label();
			this.absorbanceLabel = new System.Windows.Forms.Label();
			this.zeroButton = new System.Windows.Forms.Button();
			this.rawDataButton = new System.Windows.Forms.Button();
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
			this.absorbanceLabel.Text = "A1 -   A2 -";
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
			this.Controls.Add(this.identityLabel);
			this.Controls.Add(this.absorbanceLabel);
			this.Controls.Add(this.zeroButton);
			this.Controls.Add(this.rawDataButton);
			this.Name = "EVTARA200Form";
			this.Text = "GarlaLix - EVTARA-200";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EVTARA200Form_FormClosing);
			this.Load += new System.EventHandler(this.EVTARA200Form_Load);
			this.ResumeLayout(false);

		}
	}
}
