using System.Drawing;
using System.Windows.Forms;

namespace CoreAudioApi
{
	/// <summary>
	/// A peak meter that fills from the bottom by Value / Maximum. It paints itself, so it looks
	/// the same wherever it runs.
	/// </summary>
	public class VerticalProgressBar : ProgressBar
	{
		public VerticalProgressBar()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public new int Value
		{
			get { return base.Value; }
			set
			{
				// The meters are set on every peak tick, so only a real change repaints.
				if (base.Value != value)
				{
					base.Value = value;
					this.Invalidate();
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int filled = this.Height * (this.Value - this.Minimum) / (this.Maximum - this.Minimum);
			e.Graphics.FillRectangle(SystemBrushes.Control, 0, 0, this.Width, this.Height);
			e.Graphics.FillRectangle(Brushes.LimeGreen, 0, this.Height - filled, this.Width, filled);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1);
		}
	}
}
