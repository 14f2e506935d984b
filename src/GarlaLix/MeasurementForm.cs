using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// What the windows of both readers hold: the reader's identity, its absorbance, zero, the operator's
	/// name, the dosimeter ID, the grid of the Measurements taken and a status line.  A timer watches the
	/// big red button, and each new press with a dosimeter in takes a measurement.
	/// </summary>
	public abstract class MeasurementForm : Form
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Label identityLabel;
		private System.Windows.Forms.Label absorbanceLabel;
		private System.Windows.Forms.Button zeroButton;
		private System.Windows.Forms.Label operatorLabel;
		private System.Windows.Forms.TextBox operatorBox;
		private System.Windows.Forms.Label dosimeterIDLabel;
		private System.Windows.Forms.TextBox dosimeterIDBox;
		private System.Windows.Forms.DataGridView measurementGrid;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Timer buttonTimer;

		/// <summary>
		/// The measurements taken, shown in the grid
		/// </summary>
		internal BindingList<Measurement> measurements = new BindingList<Measurement>();

		/// <summary>
		/// Was the button pressed when the timer last looked?
		/// </summary>
		private bool wasPushed;

		/// <summary>
		/// The MeasurementID of the next row
		/// </summary>
		private UInt64 nextMeasurementID = 1;

		/// <summary>
		/// The reader, which tells when its absorbance changes
		/// </summary>
		private INotifyPropertyChanged reader;

		protected MeasurementForm(INotifyPropertyChanged reader)
		{
			this.reader = reader;
			InitializeComponent();
		}

		/// <summary>
		/// Is the big red button pressed?
		/// </summary>
		/// <returns></returns>
		protected abstract bool ButtonPushed();

		/// <summary>
		/// Is a dosimeter in the reader?
		/// </summary>
		/// <returns></returns>
		protected abstract bool DosimeterPresent();

		/// <summary>
		/// Adds the rows of one measurement of the dosimeter and signals the user.
		/// </summary>
		/// <param name="dosimeterID"></param>
		protected abstract void Measure(UInt64 dosimeterID);

		/// <summary>
		/// Takes the reader's zero
		/// </summary>
		protected abstract void Zero();

		/// <summary>
		/// The reader's absorbance as the window shows it
		/// </summary>
		/// <returns></returns>
		protected abstract string AbsorbanceText();

		/// <summary>
		/// Stops the reader's thread
		/// </summary>
		protected abstract void StopReader();

		private void MeasurementForm_Load(object sender, EventArgs e)
		{
			reader.PropertyChanged += reader_PropertyChanged;
		}

		/// <summary>
		/// Raised on the reader's own thread
		/// </summary>
		private void reader_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BeginInvoke(new MethodInvoker(ShowAbsorbance));
		}

		private void ShowAbsorbance()
		{
			absorbanceLabel.Text = AbsorbanceText();
		}

		private void zeroButton_Click(object sender, EventArgs e)
		{
			Zero();
		}

		private void MeasurementForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			reader.PropertyChanged -= reader_PropertyChanged;
			StopReader();
		}

		/// <summary>
		/// Adds one row to the measurements.
		/// </summary>
		/// <param name="dosimeterID"></param>
		/// <param name="wavelength">as read from the eeprom</param>
		/// <param name="absorbance"></param>
		protected void AddMeasurement(UInt64 dosimeterID, string wavelength, double absorbance)
		{
			Measurement m = new Measurement();
			m.MeasurementID = nextMeasurementID++;
			m.DosimeterID = dosimeterID;
			m.OperatorName = operatorBox.Text;
			m.TimeRead = DateTime.Now;
			m.Wavelength = Convert.ToInt16(wavelength);
			m.Absorbance = absorbance;
			measurements.Add(m);
		}

		/// <summary>
		/// Takes a measurement on a new press of the button.
		/// </summary>
		internal void buttonTimer_Tick(object sender, EventArgs e)
		{
			bool pushed = ButtonPushed();
			if (pushed && !wasPushed)
			{
				UInt64 dosimeterID;
				if (!DosimeterPresent())
				{
					statusLabel.Text = "No dosimeter in the reader: nothing was measured.";
				}
				else if (!UInt64.TryParse(dosimeterIDBox.Text, out dosimeterID))
				{
					statusLabel.Text = "The dosimeter ID must be a number: nothing was measured.";
				}
				else
				{
					Measure(dosimeterID);
					statusLabel.Text = "Dosimeter " + dosimeterID + " measured.";
				}
			}
			wasPushed = pushed;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.identityLabel = new System.Windows.Forms.Label();
			this.absorbanceLabel = new System.Windows.Forms.Label();
			this.zeroButton = new System.Windows.Forms.Button();
			this.operatorLabel = new System.Windows.Forms.Label();
			this.operatorBox = new System.Windows.Forms.TextBox();
			this.dosimeterIDLabel = new System.Windows.Forms.Label();
			this.dosimeterIDBox = new System.Windows.Forms.TextBox();
			this.measurementGrid = new System.Windows.Forms.DataGridView();
			this.statusLabel = new System.Windows.Forms.Label();
			this.buttonTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.measurementGrid)).BeginInit();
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
			// operatorLabel
			// 
			this.operatorLabel.Location = new System.Drawing.Point(12, 163);
			this.operatorLabel.Name = "operatorLabel";
			this.operatorLabel.Size = new System.Drawing.Size(90, 20);
			this.operatorLabel.Text = "Operator";
			//
			// operatorBox
			// 
			this.operatorBox.Location = new System.Drawing.Point(110, 160);
			this.operatorBox.Name = "operatorBox";
			this.operatorBox.Size = new System.Drawing.Size(200, 20);
			this.operatorBox.TabIndex = 0;
			//
			// dosimeterIDLabel
			// 
			this.dosimeterIDLabel.Location = new System.Drawing.Point(12, 193);
			this.dosimeterIDLabel.Name = "dosimeterIDLabel";
			this.dosimeterIDLabel.Size = new System.Drawing.Size(90, 20);
			this.dosimeterIDLabel.Text = "Dosimeter ID";
			//
			// dosimeterIDBox
			// 
			this.dosimeterIDBox.Location = new System.Drawing.Point(110, 190);
			this.dosimeterIDBox.Name = "dosimeterIDBox";
			this.dosimeterIDBox.Size = new System.Drawing.Size(200, 20);
			this.dosimeterIDBox.TabIndex = 1;
			//
			// measurementGrid
			// 
			this.measurementGrid.AllowUserToAddRows = false;
			this.measurementGrid.DataSource = this.measurements;
			this.measurementGrid.Location = new System.Drawing.Point(12, 220);
			this.measurementGrid.Name = "measurementGrid";
			this.measurementGrid.ReadOnly = true;
			this.measurementGrid.Size = new System.Drawing.Size(676, 220);
			this.measurementGrid.TabIndex = 2;
			//
			// statusLabel
			// 
			this.statusLabel.Location = new System.Drawing.Point(12, 450);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(676, 20);
			this.statusLabel.Text = "Put a dosimeter in and press the button to measure it.";
			//
			// buttonTimer
			// 
			this.buttonTimer.Enabled = true;
			this.buttonTimer.Tick += new System.EventHandler(this.buttonTimer_Tick);
			//
			// MeasurementForm
			// 
			this.ClientSize = new System.Drawing.Size(700, 480);
			this.Controls.Add(this.identityLabel);
			this.Controls.Add(this.absorbanceLabel);
			this.Controls.Add(this.zeroButton);
			this.Controls.Add(this.operatorLabel);
			this.Controls.Add(this.operatorBox);
			this.Controls.Add(this.dosimeterIDLabel);
			this.Controls.Add(this.dosimeterIDBox);
			this.Controls.Add(this.measurementGrid);
			this.Controls.Add(this.statusLabel);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MeasurementForm_FormClosing);
			this.Load += new System.EventHandler(this.MeasurementForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.measurementGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
