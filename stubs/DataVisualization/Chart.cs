// Stand-in for the chart control of System.Windows.Forms.DataVisualization: Mono's build of that
// assembly is unfinished (Chart.BeginInit and ChartAreas.Add throw NotImplementedException) and no
// registry serves one for net48. Only the members that EVTARA200Graph.cs calls; each series is drawn
// as a line scaled to the chart's area, with the series' name. Not the real control.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum SeriesChartType { Line }

	public class ChartArea
	{
		public string Name { get; set; }
	}

	public class Legend
	{
		public string Name { get; set; }
	}

	public class DataPointCollection : List<PointF>
	{
		public void AddXY(double x, double y)
		{
			Add(new PointF((float)x, (float)y));
		}
	}

	public class Series
	{
		public string Name { get; set; }

		public string ChartArea { get; set; }

		public string Legend { get; set; }

		public SeriesChartType ChartType { get; set; }

		public DataPointCollection Points { get; } = new DataPointCollection();
	}

	public class Chart : Control, ISupportInitialize
	{
		public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();

		public List<Legend> Legends { get; } = new List<Legend>();

		public List<Series> Series { get; } = new List<Series>();

		public Chart()
		{
			ResizeRedraw = true;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = ClientRectangle;
			area.Inflate(-30, -30);
			e.Graphics.DrawRectangle(Pens.Gray, area);
			foreach (Series series in Series.Where(s => s.Points.Count > 1))
			{
				float left = series.Points.Min(p => p.X), bottom = series.Points.Min(p => p.Y);
				float width = Math.Max(series.Points.Max(p => p.X) - left, 1);
				float height = Math.Max(series.Points.Max(p => p.Y) - bottom, 1);
				PointF[] line = series.Points.Select(p => new PointF(
					area.Left + (p.X - left) / width * area.Width,
					area.Bottom - (p.Y - bottom) / height * area.Height)).ToArray();
				e.Graphics.DrawLines(Pens.Blue, line);
				e.Graphics.DrawString(series.Name, Font, Brushes.Black, area.Left, area.Top - 20);
			}
		}
	}
}
