/*
 * Draws a three-column header (Name, Value, Type) above the tree view and lets the user drag the
 * two column separators. Column right edges are kept as fractions of the width in
 * m_columnWidthPercentage, and ChangeSeperatorRect turns the first two into 3-pixel-wide hit
 * rectangles shifted by Xoffset. MouseMove with the left button up records which separator is
 * under the pointer. MouseUp then moves that separator to the pointer's x, rebuilds the
 * rectangles, raises columWidthChanged with the fraction array and repaints.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows  
{
	/// <summary>
	/// A header ListControl for the treeview
	/// </summary>
	public class VeeListHeadCtrl : Control
	{
		private int m_xOffset =0; // x offset for switching between two level of VTL trees
		private int m_columnNumber = 3;//ColumnNum!
		/// <summary>
		/// Each entry is the right edge of a column as a fraction of the width: 0.33 ends the first
		/// column a third of the way across, and the last entry is always the full width.
		/// </summary>
		private float[] m_columnWidthPercentage = new float[]{0.33f,0.67f,1.00f}; // specifies the perentage of width for columns
		private string[] m_columnText = new string[]{"Name", "Value", "Type"};
		private Rectangle m_rectFirstSeperator; //the rectangle between First and Second column
		private Rectangle m_rectSecondSeperator;//the rectangle between Second and Third column
		/// <summary>
		/// 0 means no separator, 1 the first and 2 the second. MouseMove only changes it while the
		/// left button is up, so it stays fixed for the whole drag.
		/// </summary>
		private int m_dragColumnSeperator;      // first or second seperator to drag

		public event ColumnWidthChangeEventHandler columWidthChanged;
		public delegate void ColumnWidthChangeEventHandler(object sender, VTLHeaderEventArgs e);

		public VeeListHeadCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Both rectangles stay empty until the first size change or Xoffset change, so no
			// separator can be grabbed before that.
			m_rectSecondSeperator = new Rectangle();
			m_rectFirstSeperator = new Rectangle();
		}

	    public int Xoffset
	    {
	        get { return m_xOffset; }
	        set 
	        {
			    // Only a real change rebuilds the hit rectangles and repaints.
			    if(m_xOffset!= value)
			    {
			        m_xOffset = value;
	                ChangeSeperatorRect();
			        Invalidate();
			    }
	        }
	    }

	    public VeeListHeadCtrl(int columnNum)
		{
			m_columnNumber = columnNum;
			InitializeComponent();
		}

	    private void InitializeComponent()
	    {
			MouseDown +=new MouseEventHandler(VeeListHeadCtrl_MouseDown);
			MouseMove +=new MouseEventHandler(VeeListHeadCtrl_MouseMove);
			MouseUp +=new MouseEventHandler(VeeListHeadCtrl_MouseUp);
	    }
		
		private void ChangeSeperatorRect()
		{
			  // Example: width 300, Xoffset 0 gives a first rectangle from x 98 to 100, around the
			  // drawn line at 99, inset 2 pixels top and bottom.
			  m_rectFirstSeperator = new Rectangle((int)(Size.Width*m_columnWidthPercentage[0]-1+Xoffset),2,3,Size.Height-4);
			  m_rectSecondSeperator=new Rectangle((int)(Size.Width*m_columnWidthPercentage[1]-1+Xoffset),2,3,Size.Height-4);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			ChangeSeperatorRect();

			base.OnSizeChanged(e);	
			// Refresh repaints at once with the rebuilt rectangles rather than waiting for a
			// queued paint.
			Refresh();
		}

		/// <summary>
		/// paint it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gp = e.Graphics;
			Rectangle rect = ClientRectangle;
			//Draw Boarder
			rect.X = m_xOffset;
			ControlPaint.DrawBorder3D(e.Graphics,rect);
			//Draw background
			Rectangle clientRec = rect;
			clientRec.X+=1;
			clientRec.Width-=2;
			clientRec.Y+=1;
			clientRec.Height-=2;
			LinearGradientBrush linearGradBrush = new LinearGradientBrush(clientRec,Color.WhiteSmoke,Color.LightGray,LinearGradientMode.Vertical);
			gp.FillRectangle(linearGradBrush,clientRec);

			// Draw seperators
			Point point1 = new Point();
			Point point2 = new Point();
			// Draws one line fewer than the column count, since the last edge is the border.
			for(int i=0;i<m_columnNumber-1;i++)
			{
				point1.X = (int)(rect.Width* m_columnWidthPercentage[i])+Xoffset;
				point1.Y = rect.Top+3;
				point2.X = point1.X;
				point2.Y = rect.Bottom -3;
				gp.DrawLine(Pens.DarkGray,point1,point2);
			}	
			// draw text
			for(int i=0;i<m_columnNumber;i++)
			{
				if(i==0)
				{
					clientRec.X = Xoffset+1;
					// Example: width 300 gives column 0 a text box from x 1 to 97, leaving a gap
					// before the separator line at 99.
					clientRec.Width = (int)(rect.Width* m_columnWidthPercentage[0])-3;
				}
				else
				{
					clientRec.X = (int)(rect.Width*m_columnWidthPercentage[i-1])+1+Xoffset;
					clientRec.Width = (int)(rect.Width*(m_columnWidthPercentage[i]-m_columnWidthPercentage[i-1]))-3;

				}
				clientRec.Y = rect.Top+3;
				clientRec.Height = rect.Height-6;
				gp.DrawString(m_columnText[i],Font,Brushes.Black,clientRec);

			}
			
			base.OnPaint(e);
		}

		private void VeeListHeadCtrl_MouseUp(object sender, MouseEventArgs e)
		{	
			int adjustOffset=2;	
			switch(m_dragColumnSeperator)
			{
				case 0:break;
				case 1:				
					// The first separator must stay at least 2 pixels left of the second, at least
					// 2 pixels from the left edge, and at least 70 pixels from the right edge.
					if(e.X<=m_rectSecondSeperator.Left-adjustOffset && e.X>=adjustOffset )
					{
						// avoid editable boxes be too small
						if(e.X>ClientRectangle.Width-70)return;
						// Example: release at x 150 on a 300-pixel header with Xoffset 0 sets the
						// first edge to 0.5.
						m_columnWidthPercentage[0] = 1f*e.X/(Size.Width-Xoffset);
						ChangeSeperatorRect();
						if(columWidthChanged!=null)
						{
							// The same array object is passed on, so handlers see the header's
							// live fractions.
							columWidthChanged(this,new VTLHeaderEventArgs(m_columnWidthPercentage));
						}
						Invalidate();
					}
					break;
				case 2:
					// The second separator must stay at least 2 pixels right of the first and at
					// least 2 pixels from the right edge.
					if(e.X>=m_rectFirstSeperator.Right+adjustOffset)
					{
						if(e.X>ClientRectangle.Width-adjustOffset)return;
						m_columnWidthPercentage[1] = 1f*e.X/(Size.Width-Xoffset);
						ChangeSeperatorRect();
						if(columWidthChanged!=null)
						{
							columWidthChanged(this,new VTLHeaderEventArgs(m_columnWidthPercentage));
						}
						Invalidate();
					}
					break;
				default:break;
			}
		}


		private void VeeListHeadCtrl_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button!=MouseButtons.Left)
			{
		        if(m_rectFirstSeperator.Contains(e.X,e.Y))
				{
					m_dragColumnSeperator = 1;
					Cursor = Cursors.VSplit;
				}
				else if(m_rectSecondSeperator.Contains(e.X,e.Y))
				{
					m_dragColumnSeperator=2;
					Cursor = Cursors.VSplit;
				}
				else
				{
					m_dragColumnSeperator=0;
					Cursor = Cursors.Default;
				}
			}

		}

		private void VeeListHeadCtrl_MouseDown(object sender, MouseEventArgs e)
		{
			// Taking focus on a click draws focus away from an open inline editor, which runs that
			// editor's lost-focus handling.
			Focus();
		}

	}

	/// <summary>
	/// Event argument holder class for VeeListHeadCtrl
	/// </summary>
	public sealed class VTLHeaderEventArgs : EventArgs
	{
		// Required event-argument, 
		// current column percentage.
		private float[] m_columnWidthPercentage = new float[]{0.33f,0.67f,1.00f};

		public VTLHeaderEventArgs(float[] columnPercentage)
		{	

			// Keeps the caller's array reference rather than a copy.
			m_columnWidthPercentage= columnPercentage;

		}

		public float[] ColumnWidthPercentage()
		{
			return m_columnWidthPercentage;
		}

	}
}
