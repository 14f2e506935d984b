/*
 * Shows a window whose single line chart plots each line of rawdata.csv, elapsed milliseconds on
 * the X axis against the analog count on the Y axis, and leaves out the third field.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GarreZo.Readers
{
	public class EVTARA200RawDataGraph : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
		
		public EVTARA200RawDataGraph()
		{
			// Must run before the loop, because chart1 and its only series exist only after this
			// call.
			InitializeComponent();
			//rawdata.csv is written to the current working directory by EVTARA200Reader: milliseconds, counts, at reference
			foreach (string line in File.ReadAllLines("rawdata.csv"))
			{
				string[] fields = line.Split(',');
				chart1.Series[0].Points.AddXY(Convert.ToDouble(fields[0]), Convert.ToDouble(fields[1]));
			}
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
			ChartArea chartArea1 = new ChartArea();
			Legend legend1 = new Legend();
			Series series1 = new Series();
			this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			this.SuspendLayout();
			//
			// chartArea1
			// 
			chartArea1.Name = "ChartArea1";
			this.chart1.ChartAreas.Add(chartArea1);
			//
			// legend1
			// 
			legend1.Name = "Legend1";
			this.chart1.Legends.Add(legend1);
			this.chart1.Location = new System.Drawing.Point(2, -3);
			this.chart1.Name = "chart1";
			//
			// series1
			// 
			series1.ChartArea = "ChartArea1";
			series1.ChartType = SeriesChartType.Line;
			series1.Legend = "Legend1";
			series1.Name = "Series1";
			this.chart1.Series.Add(series1);
			this.chart1.Size = new System.Drawing.Size(837, 645);
			this.chart1.TabIndex = 0;
			this.chart1.Text = "chart1";
			//
			// EVTARA200RawDataGraph
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 641);
			this.Controls.Add(this.chart1);
			this.Name = "EVTARA200RawDataGraph";
			this.Text = "EVTARA200RawDataGraph";
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
