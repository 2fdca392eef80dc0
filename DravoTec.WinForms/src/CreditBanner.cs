#region Using directives

using System;
using DravoTec.WinForms.Internal;

#endregion

namespace DravoTec.WinForms
{
#if !Protected
	/// <exclude/>
#endif	
	internal class CreditBanner : IDisposable
	{
		public CreditBanner(System.Windows.Forms.Control parentControl, IAmbient ambient, int depth, int initialStep)
		{
			m_depth = depth;
			m_parentControl = parentControl;
			m_ambient = ambient;
			
			m_random = new Random();
			Init();

			m_timer = new TooltipTimer(new EventHandler(HandleTimerTimeout), initialStep);
			m_timer.Start();
		}

		private void Init()
		{
			m_steps = 0;
			m_angle = 0;

			if(StringIndex == 0)
			{
				m_speedY = 0;
				m_speedX = 2;
				m_startY = m_parentControl.Height / 2;
			}
			else
			{
				m_speedY = 1 - 2 * m_random.NextDouble();
				m_speedX = m_random.Next(9) < 5 ? 2 : -2;
				m_startY = m_random.Next(m_parentControl.Height / 2);
			}

			m_color = ChartHelpers.FromArgbClamped(170, m_ambient.GetDefaultSeriesColor(m_colorIndex));
			m_colorText = ((IAmbientDisplay)m_ambient).GetElementColor(ElementColor.Text);

			m_size = (StringIndex == 0) ? 10 : 14;
			m_text = m_texts[StringIndex];
			StringIndex = (StringIndex + 1) % m_texts.Length;
            m_colorIndex = (m_colorIndex + 1) % 16;
			m_bounds = new System.Drawing.Rectangle(0, 0, 100, 100);
			m_startX = m_speedX > 0 ? -100 : 0;
			m_bounds.X = (m_speedX > 0) ? -100 : m_parentControl.Width;

			if(m_speedY < 0)
				m_startY += (m_parentControl.Height - 100) / 2;
			else
				m_startY -= 50;
		}

		private void HandleTimerTimeout(object sender, EventArgs e)
		{
			if(m_depth > 0 && m_next == null && m_steps == 200)
				m_next = new CreditBanner(m_parentControl, m_ambient, m_depth - 1, 1);

			System.Drawing.Rectangle visible = System.Drawing.Rectangle.Intersect(m_parentControl.ClientRectangle, m_bounds);

			if(visible.IsEmpty)
			{
				Init();
				m_parentControl.Refresh();
				return;
			}

			if(m_speedX > 0)
			{
				m_bounds.X = m_startX;
				m_angle = (m_angle + 10) % 360;
			}
			else
			{
				m_bounds.X = m_parentControl.Width - m_startX;
				m_angle = (m_angle + 360 - 10) % 360;
			}

			m_bounds.Y = (int)(m_startX * m_speedY + m_startY);
			m_startX += 2;
			m_steps += 2;

			if(m_next == null)
				m_parentControl.Refresh();

			m_timer.Interval = 80;
		}

		public void Draw(System.Drawing.Graphics g)
		{
            GraphicsEx gex = new GraphicsEx(g, false);
            gex.Smooth = SmoothFlags.TextRendering | SmoothFlags.PixelOffset;
			
			System.Drawing.Brush brush = new System.Drawing.SolidBrush(m_color);

			try
			{
				g.FillEllipse(brush, m_bounds);
			}
			finally
			{
				if(brush != null)
					brush.Dispose();
			}
			
			System.Drawing.Brush textBrush = new System.Drawing.SolidBrush(m_colorText);
			System.Drawing.Font font = new System.Drawing.Font("Arial", m_size, System.Drawing.FontStyle.Bold);
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();

			format.LineAlignment = System.Drawing.StringAlignment.Center;
			format.Alignment = System.Drawing.StringAlignment.Center;

			gex.DrawStringAngle(m_text, font, textBrush, (System.Drawing.PointF)new System.Drawing.Point((m_bounds.X + m_bounds.Right)/2, (m_bounds.Y + m_bounds.Bottom)/2), format, m_angle);
			
			format.Dispose();
			textBrush.Dispose();
			font.Dispose();

			if(m_next != null)
				m_next.Draw(g);

			gex.Dispose();
		}

		public void Dispose()
		{
			m_timer.SetInterval(1, true);
			m_timer.Dispose();

			if(m_next != null)
				m_next.Dispose();
		}

		private static string[] m_texts = new string[] {
														   "The\nDravoTec\nTeam",
														   "AlexK",
														   "BenM",
														   "CaraL",
														   "DanR",
														   "EvaS",
														   "FinnT",
														   "GinaW",
														   "HugoB",
														   "IdaN",
														   "JonasV",
														   "KimO"
													   };
		private IAmbient m_ambient;
		private System.Drawing.Color m_color;
		private System.Drawing.Color m_colorText;
		private int m_size;
		private int m_angle;
		private int m_startX;
		private int m_startY;
		private double m_speedY;
		private int m_speedX;
		private System.Drawing.Rectangle m_bounds;
		private string m_text;
		private IToolTipTimer m_timer;
		private int m_steps;
		private const int SmallestSide = 100;
		private const int BallSize = 100;
		private System.Windows.Forms.Control m_parentControl;
		private System.Random m_random;
		private CreditBanner m_next;
		private const int Speed = 2;
		private static int StringIndex;
        private static int m_colorIndex;
		private const int MaxChildren = 10000;
		private int m_depth;
		private const int Spacing = 40;
	}
}
