/*
 * Shows a scaled snapshot of a native workspace detail view in a picture box, with a red rectangle
 * marking the part currently visible, and lets the user move that view by clicking or dragging.
 * Each refresh pulls a bitmap handle plus the detail view's scroll position and size from native
 * methods. It stores the image and the ratios between image and control size, then maps the
 * visible area into minimap pixels. Clicks and drags produce offsets in minimap pixels that go out
 * through the ScrollWorkspace event, while ScrollDetailView multiplies offsets by the stored
 * ratios before scrolling natively. The SizeAll cursor on the picture box doubles as the
 * drag-in-progress flag that suspends refreshes, and a latched error flag stops refreshes after
 * drawing or scaling fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Services;       // for ServiceManager

namespace Agilent.Vee.Ide.ToolWindows
{   
   /// <summary>
   /// Carries the offset, in minimap pixels, that a click or drag asks the workspace to scroll by.
   /// </summary>
   public sealed class ScrollWorkspaceEventArgs : EventArgs
   {
      private Point m_offset;
      public ScrollWorkspaceEventArgs(Point offset)
      {
         m_offset = offset;
      }

      public Point Offset
      {
         get { return m_offset; }
      }
   }

   public class MiniMapControl : UserControl,IMiniMapView
   {
      private const int MINIMAP_MAX_SIZE = 5000;
      /// <summary>
      /// Latest minimap image, disposed and replaced on each fetch; null until the first successful
      /// fetch.
      /// </summary>
      private Image m_Image;
      /// <summary>
      /// Size of the bitmap as returned natively, before any downscaling; the resize handler does
      /// nothing while it is still zero.
      /// </summary>
      private Size m_ImageOriSize;
      /// <summary>
      /// Ratio of native image width to control width, e.g. 2000 / 200 = 10; zero until the first
      /// fetch, so offsets passed to ScrollTheDetailView scale to zero until then.
      /// </summary>
      private float m_scaleX = 0.0f;
      private float m_scaleY = 0.0f;  
      /// <summary>
      /// Red view rectangle in picture box pixels; moved live while dragging and recomputed from
      /// the native scroll position on each fetch.
      /// </summary>
      private Rectangle m_ImageRectangle;
      private Point m_MouseDownPoint;
      /// <summary>
      /// Rectangle position at the last fetch; MouseUp subtracts it from the dragged position to
      /// get the total move.
      /// </summary>
      private Point m_OriginePoint;
      private Point m_MouseLatestPoint;
      /// <summary>
      /// Set while a fetch replaces the image; DrawTheBitmap skips painting while it is set.
      /// </summary>
      private bool m_isGettingImage=false;
      private bool m_isMouseMoveChanged = false;
      private bool m_isMouserON = false;
      private bool m_isPrinting = false;
      private bool m_isPrintingAutoFit = false;
      /// <summary>
      /// Latched after a scaling, drawing or fetching failure; refreshes stop until a complete draw
      /// clears it or IsException is reset.
      /// </summary>
      private bool m_isMinimapException = false;
      private Pen m_RectanglePen;
      /// <summary>
      /// Native bitmap handle filled by each fetch and released in ReleaseSource.
      /// </summary>
      private IntPtr m_HBitMap = System.IntPtr.Zero;
      private IWindowManager m_windowManager;
      private IStatusBar m_statusBar;
      /// <summary>
      /// Window manager and status bar come from the service manager; they are used only in the
      /// error paths that close this tool window and post a status message.
      /// </summary>
      public MiniMapControl()
      {
         InitializeComponent();
         m_ImageRectangle = new Rectangle(0,0,0,0);
         m_RectanglePen = new Pen(Color.Red,2.0f);
         m_windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as Agilent.Vee.ObjectModel.IWindowManager;
         m_statusBar = ServiceManager.Instance.GetService(typeof(SStatusBar)) as Agilent.Vee.ObjectModel.IStatusBar;
      }

      /// <summary>
      /// Raised with offsets in minimap pixels, not detail view units; ScrollDetailView is the path
      /// that performs that conversion.
      /// </summary>
      public event EventHandler<ScrollWorkspaceEventArgs> ScrollWorkspace;

      #region  IMiniMapView methods
   
      /// <summary>
      /// Hidden or failed minimaps skip the native fetch entirely; otherwise the image is refreshed
      /// and the box repainted.
      /// </summary>
      public void UpdateMiniMap()
      {
         if (!this.Visible)
         {
            return;
         }
         if (m_isMinimapException)
         {
            return;
         }
         ResponseToGetTheBmp();
         m_pictureBox.Invalidate();
      }

      public void RaiseScrollWorkspaceEvent(Point offset)
      {
         // Copying the delegate to a local before the null check keeps a handler removed in
         // between from causing a null call.
         EventHandler<ScrollWorkspaceEventArgs> scrollWorkspaceEvent = this.ScrollWorkspace;
         if (scrollWorkspaceEvent != null)
         {
            ScrollWorkspaceEventArgs args = new ScrollWorkspaceEventArgs(offset);
            scrollWorkspaceEvent(this, args);
         }
      }

      /// <summary>
      /// Public entry point that converts minimap offsets to detail units, scrolls natively and
      /// redraws; see ScrollTheDetailView.
      /// </summary>
      public void ScrollDetailView(int aiOffx, int aiOffy)
      {
         ScrollTheDetailView(aiOffx,aiOffy);
      }

      public bool IsException
      {
         get
         {
            return m_isMinimapException;
         }
         set
         {
            m_isMinimapException = value;
         }
      }

      #endregion IMiniMapView methods
  
      
      #region Private Methods

      /// <summary>
      /// Order matters: because || stops at the first true condition, the native fetch only runs
      /// when the pointer is off the box, no drag or print is in progress and no error is latched.
      /// If the fetch succeeds while the left button is down, the new image is kept and only drawn
      /// at the next paint.
      /// </summary>
      private void ResponseToGetTheBmp()
      {
         if (m_isMouserON 
             || m_pictureBox.Cursor == Cursors.SizeAll 
             || m_isPrinting 
             || m_isMinimapException 
             || !GetTheBMPFromUnManaged()
             || (MouseButtons == MouseButtons.Left)
             )
         {
            return;
         }
         Graphics graphics = m_pictureBox.CreateGraphics();
         DrawTheBitmap(graphics);
         graphics.Dispose();
      }   
   
      /// <summary>
      /// Releases the image, the pen and the native bitmap handle together.
      /// </summary>
      private void ReleaseSource()
      {
         if (m_Image != null)
         {
            m_Image.Dispose();
         }
         if (m_RectanglePen != null)
         {
            m_RectanglePen.Dispose();
         }
         VeerunNativeMethods.ReleaseBMPhandle(ref m_HBitMap);
      }

      /// <summary>
      /// Lays out the picture box and resets the scale ratios before the first fetch, which sets
      /// them again.
      /// </summary>
      private void MiniMapWindow_Load(object sender, EventArgs e)
      {   
         AdjustAllRectangle();
         m_scaleX = m_scaleY = 0.0f;
         ResponseToGetTheBmp();
      }

      private void MiniMapWindow_Resize(object sender, EventArgs e)
      {
         // Until a first image has been fetched, or while the control has zero size, resizing does
         // nothing.
         if (0 == m_ImageOriSize.Width || 0 == m_ImageOriSize.Height || 0 == this.Height || 0 == this.Width)
         {
            return;
         }
         AdjustAllRectangle();
         ResponseToGetTheBmp();
         m_pictureBox.Invalidate();         
      }

      private void pictureBox_Paint(object sender, PaintEventArgs e)
      {
         DrawTheBitmap(e.Graphics);
      }

      /// <summary>
      /// Returns a copy sized to percent of the original, e.g. 1200x800 at 12 gives 144x96.
      /// Out-of-memory returns null; an argument error latches the error flag, closes the minimap
      /// window and posts a status message.
      /// </summary>
      public System.Drawing.Image ScaleByPercent(System.Drawing.Image image, int percent)
      {
         if (image == null)
         {
            return null;
         }
         // The integer percent becomes a fraction before multiplying, so 12 becomes 0.12.
         float Percents = ((float)percent / 100);
         int srcWidth = image.Width;
         int srcHeight = image.Height;
         int sourceX = 0;
         int sourceY = 0;
         int destX = 0;
         int destY = 0;          
         int dstWidth = (int)(srcWidth * Percents);
         int dstHeight = (int)(srcHeight * Percents);
                  
         System.Drawing.Bitmap bitmap = null;
         System.Drawing.Graphics g = null;
         try
         {
            bitmap = new System.Drawing.Bitmap(dstWidth, dstHeight);
            // The copy keeps the source image's resolution.
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            g = System.Drawing.Graphics.FromImage(bitmap);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.DrawImage(image,
               new Rectangle(destX, destY, dstWidth, dstHeight),
               new Rectangle(sourceX, sourceY, srcWidth, srcHeight),
               GraphicsUnit.Pixel);
         }
         catch (OutOfMemoryException)
         {
            return null;
         }
         catch (System.ArgumentException)
         {
            m_isMinimapException = true;
            m_windowManager.ToolWindows[ToolWindowId.MiniMapWindow].Close();
            m_statusBar.WriteStatus(Properties.Resources.MinimapExceptionString,
               StatusBarMessageImportance.Normal, 1000);
         }
         finally
         {
            if (g != null)
            {
               g.Dispose();
            }
         }
         return bitmap;
      }

      /// <summary>
      /// Insets the client area by 3 pixels per side, then shifts it up and left by one: a 100x80
      /// client gives picture box bounds (2,2,94,74).
      /// </summary>
      private void AdjustAllRectangle()
      {
         Rectangle rect = this.ClientRectangle;
         BuildRectByOffset(rect, ref rect, 3);
         m_pictureBox.SetBounds(rect.X-1, rect.Y-1, rect.Width, rect.Height);
      }

      /// <summary>
      /// The outline is drawn one pixel narrower and shorter than aRect, straight onto the box with
      /// no image behind it.
      /// </summary>
      private void DrawRectAngle(ref Rectangle aRect)  
      {
         Graphics g = m_pictureBox.CreateGraphics();
         g.DrawRectangle(m_RectanglePen,aRect.X,aRect.Y,aRect.Width-1,aRect.Height-1);
         g.Dispose();
      }

      /// <summary>
      /// Skips drawing before any image exists or while a fetch is replacing it. The image is
      /// stretched to the box's client area and the view rectangle drawn over it in an off-screen
      /// buffer, which is then copied to the target in one step.
      /// </summary>
      private void DrawTheBitmap(Graphics g)
      {
         if (null == m_Image || m_isGettingImage)
         {
            return;
         }
         
         // with BufferedGraphics, it should avoid the cursor sympton
         BufferedGraphicsContext buffGraContext = BufferedGraphicsManager.Current;
         BufferedGraphics buffGraphics = buffGraContext.Allocate(g, m_pictureBox.ClientRectangle);
         try
         {
            buffGraphics.Graphics.DrawImage(m_Image, m_pictureBox.ClientRectangle);
            buffGraphics.Graphics.DrawRectangle(m_RectanglePen, m_ImageRectangle.X, m_ImageRectangle.Y, m_ImageRectangle.Width, m_ImageRectangle.Height);            
            buffGraphics.Render();
            buffGraphics.Render(g);
            // A complete draw clears the latched error flag, letting UpdateMiniMap and
            // ResponseToGetTheBmp fetch again.
            m_isMinimapException = false;
         }
         catch (System.ArgumentException)
         {
            // Argument and out-of-memory failures take the same path: latch the flag, close the
            // minimap tool window and post a status message.
            m_isMinimapException = true;
            m_windowManager.ToolWindows[ToolWindowId.MiniMapWindow].Close();
            m_statusBar.WriteStatus(Properties.Resources.MinimapExceptionString,
               StatusBarMessageImportance.Normal, 1000);
         }
         catch (System.OutOfMemoryException)
         {
            m_isMinimapException = true;
            m_windowManager.ToolWindows[ToolWindowId.MiniMapWindow].Close();
            m_statusBar.WriteStatus(Properties.Resources.MinimapExceptionString,
               StatusBarMessageImportance.Normal, 1000);
         }
         finally
         {
            // The buffer is released whether drawing succeeded or failed.
            buffGraphics.Dispose();
         }         
      }

      /// <summary>
      /// Writes into DRect a copy of SRect inset by aiOffset on every side; SRect is passed by
      /// value, so both arguments may name the same variable.
      /// </summary>
      private static void BuildRectByOffset(Rectangle SRect,ref Rectangle DRect, int aiOffset)
      {
         DRect.X = SRect.X + aiOffset;
         DRect.Y = SRect.Y + aiOffset;
         DRect.Width = SRect.Width - (aiOffset * 2);
         DRect.Height = SRect.Height - (aiOffset * 2);
      }
      
      /// <summary>
      /// Strict comparisons: points lying on the rectangle's edge count as outside.
      /// </summary>
      private static bool IsptInRectangle(Point apoint, Rectangle arect)
      {
         if (apoint.X > arect.X
            && apoint.X < arect.X + arect.Width
            && apoint.Y > arect.Y
            && apoint.Y < arect.Y + arect.Height)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Integer division rounds down: rectangle (40,30,20,10) gives center (50,35).
      /// </summary>
      private static void GetCenterPoint(Rectangle rect,ref Point point)
      {
         point.X = rect.X + rect.Width / 2;
         point.Y = rect.Y + rect.Height / 2;
      }         

      /// <summary>
      /// Converts minimap offsets to detail view units with the ratios from the last fetch, so a
      /// 5-pixel move at scale 10 scrolls by 50. After the native scroll it fetches and draws a
      /// fresh image, returning false if the fetch does not complete.
      /// </summary>
      private bool ScrollTheDetailView(int aiOffx, int aiOffy)
      {
         aiOffx = (int)(aiOffx * m_scaleX);
         aiOffy = (int)(aiOffy * m_scaleY);
         VeerunNativeMethods.ScrollDetailView(aiOffx, aiOffy);
         if (!GetTheBMPFromUnManaged())
         {
            return false;
         }
         Graphics graphics = m_pictureBox.CreateGraphics();
         DrawTheBitmap(graphics);
         graphics.Dispose();
         return true;
      }

      /// <summary>
      /// Returns false without touching the image while dragging or when no workspace windows
      /// exist. Otherwise it disposes the old image and asks natively for a bitmap plus the detail
      /// view's scroll position and size. It then stores the image (downscaled if very large), the
      /// scale ratios and the view rectangle in minimap pixels.
      /// </summary>
      private bool GetTheBMPFromUnManaged()
      {
         if (m_pictureBox.Cursor == Cursors.SizeAll)
         {
            return false;
         }
         if (!VeerunNativeMethods.workspaceOpenWindowsExist())
         {
            return false;
         }      
         if (m_Image != null)
         {
            m_Image.Dispose();
            m_Image = null;
         }
         m_isGettingImage = true;
         // Working copy; m_ImageRectangle is only replaced at the end once every field has been
         // computed.
         Rectangle rect = m_ImageRectangle;
         int hPos = 0;
         int vPos = 0;
         int detailWidth = 0;
         int detailHeight = 0;
         if (!VeerunNativeMethods.MiniMapWindowGetBMP(ref m_HBitMap, ref hPos, ref vPos, ref detailWidth, ref detailHeight))
         {
            return false;
         }
         if (m_HBitMap == IntPtr.Zero)
         {
            m_isGettingImage = false;
            return false;
         }
         Image img=null;
         try
         {
            img = Image.FromHbitmap(m_HBitMap);
         }
         catch (OutOfMemoryException)
         {
            if (img != null)
            {
               img.Dispose();
            }
            m_isMinimapException = true;
            m_windowManager.ToolWindows[ToolWindowId.MiniMapWindow].Close();   
            m_statusBar.WriteStatus(Properties.Resources.MinimapExceptionString,
               StatusBarMessageImportance.Normal, 1000);
            return false;
         }
         m_ImageOriSize = img.Size;
         
         // Downscaling only happens when the native image exceeds ten times the picture box in
         // either dimension. The larger integer ratio becomes the percent: a 1200x800 image in a
         // 100x100 box gives ratios 12 and 8, so ScaleByPercent receives 12.
         if (m_pictureBox.ClientRectangle.Height > 0 && m_pictureBox.ClientRectangle.Width > 0
            && (m_ImageOriSize.Height > m_pictureBox.ClientRectangle.Height * 10
            || m_ImageOriSize.Width > m_pictureBox.ClientRectangle.Width * 10))
         {
            int percent = (m_ImageOriSize.Height / m_pictureBox.ClientRectangle.Height) > (m_ImageOriSize.Width / m_pictureBox.ClientRectangle.Width)?
               (m_ImageOriSize.Height / m_pictureBox.ClientRectangle.Height):(m_ImageOriSize.Width / m_pictureBox.ClientRectangle.Width);
            if ((m_Image = ScaleByPercent(img, percent)) == null)
            {
               return false;
            }
         }
         else
         {
            // Below that size a second image is made from the same handle, and the first one is
            // disposed just after.
            m_Image = Image.FromHbitmap(m_HBitMap);               
         }
         img.Dispose();
         
         // A zero-sized control would divide by zero in the ratios below, so the fetch returns
         // false first.
         if (0.0f >= this.Width || 0.0f >= this.Height)
         {
            return false;
         }
         // Ratios use the pre-scaling image size and the whole control size: a 2000-pixel image in
         // a 200-pixel control gives 10, so a scroll position of 500 maps to a rectangle X of 50.
         m_scaleX = (float)m_ImageOriSize.Width/(float)this.Width;
         m_scaleY = (float)m_ImageOriSize.Height/(float)this.Height;
         if (rect.X != (int)(hPos / m_scaleX))
         {
            rect.X = (int)(hPos / m_scaleX);
         }
         if (rect.Y != (int)(vPos / m_scaleY))
         {
            rect.Y = (int)(vPos / m_scaleY);
         }
         if (rect.Height != (int)(detailHeight / m_scaleY))
         {
            rect.Height = (int)(detailHeight / m_scaleY);
         }
         if (rect.Width != (int)(detailWidth / m_scaleX))
         {
            rect.Width = (int)(detailWidth / m_scaleX);
         }
         Rectangle pictureboxClientRect = m_pictureBox.ClientRectangle;
         // A view size that rounds to zero falls back to the whole picture box on that axis.
         if (0 == rect.Width)
         {
            rect.X = pictureboxClientRect.X;
            rect.Width = pictureboxClientRect.Width;
         }
         if (0 == rect.Height)
         {
            rect.Y = pictureboxClientRect.Y;
            rect.Height = pictureboxClientRect.Height;
         }        
         if(m_ImageRectangle != rect)
         {
            m_ImageRectangle = rect;
         }
         
         // Records where the rectangle started so MouseUp can measure the total drag.
         m_OriginePoint.X = m_ImageRectangle.X;
         m_OriginePoint.Y = m_ImageRectangle.Y;
         m_isGettingImage = false;
         return true;
      }

      /// <summary>
      /// A left click outside the view rectangle asks to scroll by the distance from the
      /// rectangle's center to the cursor: center (50,35) and click (80,35) give (30,0). Clicks
      /// inside are left to the drag handlers.
      /// </summary>
      private void pictureBox_Click(object sender, EventArgs e)
      {
         MouseEventArgs MouseEvent = (MouseEventArgs)e;
         if (MouseEvent.Button != MouseButtons.Left)
         {
            return;
         }            
         Point CursorPoint= new Point(MouseEvent.X,MouseEvent.Y);      
         Point CenterPoint = new Point(0,0);     
         if (IsptInRectangle(CursorPoint,m_ImageRectangle))
         {
            return;
         }
         GetCenterPoint(m_ImageRectangle,ref CenterPoint);
         RaiseScrollWorkspaceEvent(new Point(CursorPoint.X - CenterPoint.X,CursorPoint.Y - CenterPoint.Y));         
      }
      
      private void pictureBox_MouseMove(object sender, MouseEventArgs e)
      {         
         // The latest position is kept on every move, dragging or not, so the hover handler can
         // test it.
         m_MouseLatestPoint = e.Location;
         // Only drags that started inside the rectangle, marked by the SizeAll cursor, move it.
         if (e.Button != MouseButtons.Left || m_pictureBox.Cursor != Cursors.SizeAll)
         {
            return;
         }
         if (m_MouseDownPoint.X == m_MouseLatestPoint.X &&
            m_MouseDownPoint.Y == m_MouseLatestPoint.Y)
         {
            return;
         }
         // Moves by the delta since the previous event and then rebases, so a drag from x 10 to 14
         // to 17 moves by 4 and then by 3.
         MoveTheRectAngle(m_MouseLatestPoint.X - m_MouseDownPoint.X,m_MouseLatestPoint.Y - m_MouseDownPoint.Y);
         m_MouseDownPoint = m_MouseLatestPoint;
         m_isMouseMoveChanged = true;
      }

      private void pictureBox_MouseEnter(object sender, EventArgs e)
      {
         // While the pointer is over the box, ResponseToGetTheBmp skips refreshes.
         m_isMouserON = true;
      }

      private void pictureBox_MouseLeave(object sender, EventArgs e)
      {
         m_isMouserON = false;
      }

      /// <summary>
      /// Pressing inside the rectangle starts a drag: the SizeAll cursor marks it and blocks native
      /// refreshes until release.
      /// </summary>
      private void pictureBox_MouseDown(object sender, MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Left)
         {
            return;
         }         
         Point DownPoint = e.Location;
         if (IsptInRectangle(DownPoint, m_ImageRectangle))
         {
            m_MouseDownPoint = DownPoint;
            m_pictureBox.Cursor = Cursors.SizeAll;
            m_isMouseMoveChanged = false;
         }
      }
       
      /// <summary>
      /// Ends a drag by restoring the arrow cursor and raising ScrollWorkspace with the total move
      /// since the last fetch; X going from 40 to 70 gives (30,0). A press and release with no
      /// movement raises nothing.
      /// </summary>
      private void pictureBox_MouseUp(object sender, MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Left || m_pictureBox.Cursor != Cursors.SizeAll)
         {
            return;
         }

         if (m_pictureBox.Cursor == Cursors.SizeAll)
         {
            m_pictureBox.Cursor = Cursors.Arrow;
         }       
         int iMoved_x = m_ImageRectangle.X - m_OriginePoint.X;
         int iMoved_y = m_ImageRectangle.Y - m_OriginePoint.Y;
         if (!m_isMouseMoveChanged)
         {
            return;
         }
         RaiseScrollWorkspaceEvent(new Point(iMoved_x, iMoved_y));
      }
      
      /// <summary>
      /// Left and top edges are clamped to 2 and 7, tested on the position before the move; right
      /// and bottom edges stop at the box's client width and height minus the rectangle's size.
      /// With box width 200, rectangle width 50, X 140 and a move of +20, 160 reaches 150, so X
      /// becomes 150. The box is redrawn immediately and true is always returned.
      /// </summary>
      private bool MoveTheRectAngle(int aiMovex, int aiMovey)
      {         
         //calculate x
         //move to left, keeping the border
         if (m_ImageRectangle.X <= 2)
         {
            m_ImageRectangle.X = 2;
         }
         //move the rectangle to right
         if (m_ImageRectangle.X + aiMovex >= m_pictureBox.ClientRectangle.Width - m_ImageRectangle.Width)
         {
            m_ImageRectangle.X = m_pictureBox.ClientRectangle.Width - m_ImageRectangle.Width;
         }
         else
         {
            m_ImageRectangle.X += aiMovex;   
         }
 
         //calculate y
         //rectangle move up,keeping the border
         if (m_ImageRectangle.Y <= 7)
         {
            m_ImageRectangle.Y = 7;
         }
         //move down a rectangle
         if (m_ImageRectangle.Y + aiMovey >= m_pictureBox.ClientRectangle.Height - m_ImageRectangle.Height)
         {
            m_ImageRectangle.Y = m_pictureBox.ClientRectangle.Height - m_ImageRectangle.Height;
         }
         else
         {
            m_ImageRectangle.Y += aiMovey;
         }
         Graphics graphics = m_pictureBox.CreateGraphics();
         DrawTheBitmap(graphics);
         graphics.Dispose();
         return true;
      }
      
      /// <summary>
      /// Right clicks open the context menu at the click position converted to screen coordinates.
      /// </summary>
      private void pictureBox_MouseClick(object sender, MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Right)
         {
            return;
         }
         Point conPoint = this.PointToScreen(new Point(e.X,e.Y));
         RightClictMenu.Show(conPoint);
      }
    
      /// <summary>
      /// m_isPrinting makes ResponseToGetTheBmp skip refreshes during the dialog and the job; it is
      /// cleared on cancel, after an error and after success.
      /// </summary>
      private void printToolStripMenuItem_Click(object sender, EventArgs e)
      {
         // With no program window there is no image to print.
         if (m_Image == null)
         {
            return;
         }
         m_isPrinting = true;
         //add the document to the dialog box...        
         printDialog.Document = printDocument;             
         //show the dialog
         if (printDialog.ShowDialog() != DialogResult.OK)
         {
            m_isPrinting = false;
            return;
         }
         try
         {
            printDocument.Print();
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Properties.Resources.Minimap_PrintError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // After a print error the controller is told printing has ended, and the printing
            // flag is cleared below after the message is shown.
            printDocument.PrintController.OnEndPrint(printDocument, new PrintEventArgs());
         }
         m_isPrinting = false;
      }

      /// <summary>
      /// Auto-fit scales the image to the margin width keeping its aspect, then caps the height: a
      /// 200x100 image with a 650 margin width gives 650x325. Otherwise the picture box size is
      /// used, clipped to the margins. The arrow cursor is restored even if drawing throws.
      /// </summary>
      private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
      {
         try
         {  
            int actualWidth = 0;
            int actualHeight = 0;
            this.Cursor = Cursors.WaitCursor;
            Graphics g = e.Graphics;
            if (this.m_isPrintingAutoFit)
            {
               actualWidth = e.MarginBounds.Width;
               float percent = ((float)actualWidth / (float)m_Image.Width);
               actualHeight = (int)(m_Image.Height * percent);
               if (actualHeight > e.MarginBounds.Height)
               {
                  actualHeight = e.MarginBounds.Height;
               }
            }               
            else
            {
               actualWidth = m_pictureBox.Width > e.MarginBounds.Width ? e.MarginBounds.Width : m_pictureBox.Width;
               actualHeight = m_pictureBox.Height > e.MarginBounds.Height ? e.MarginBounds.Height : m_pictureBox.Height;                  
            }
            g.DrawImage(m_Image, e.MarginBounds.Left, e.MarginBounds.Top, actualWidth, actualHeight);
         }
         finally
         {
            this.Cursor = Cursors.Arrow;
         }
      }

      /// <summary>
      /// Runs the normal print path with the auto-fit flag set only for the duration of that call.
      /// </summary>
      private void printAutoFitToolStripMenuItem_Click(object sender, EventArgs e)
      {
         m_isPrintingAutoFit = true;
         printToolStripMenuItem_Click(sender, e);
         m_isPrintingAutoFit = false;
      }

      /// <summary>
      /// The clipboard receives the image resized to the picture box's client size, without the red
      /// rectangle.
      /// </summary>
      private void copyToClipBoardToolStripMenuItem_Click(object sender, EventArgs e)
      {
         //copy the minimap window into clipboard         
         if (m_Image == null)
         {
            return;
         }
         Bitmap img = new Bitmap(m_Image,m_pictureBox.ClientRectangle.Width,m_pictureBox.ClientRectangle.Height);
         Clipboard.SetData(DataFormats.Bitmap,img);
      }

      /// <summary>
      /// Saves the image at the picture box's size to a fixed name in the temp folder, hands that
      /// path to the native mail call, then deletes the file. A save failure shows an error and
      /// stops before mailing; a delete failure only shows an error.
      /// </summary>
      private void sendByEmailToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (m_Image == null)
         {
            return;
         }
         //get a temp file name
         string tempFileDir = Path.GetTempPath();
         tempFileDir += Properties.Resources.Minimap_ExtentFileName;
         Bitmap img = new Bitmap(m_Image, m_pictureBox.ClientRectangle.Width, m_pictureBox.ClientRectangle.Height);
         try
         {
            //write the bitmap file
            img.Save(tempFileDir);
         }
         catch (ExternalException ex)
         {
            MessageBox.Show(ex.Message, Properties.Resources.Minimap_SendMailError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }
         //Calls the mapi
         VeerunNativeMethods.SendMailForMinimap(tempFileDir, Properties.Resources.Minimap_ExtentFileName);
         try
         {
            //Release resource..
            File.Delete(tempFileDir);
         }
         catch (IOException ex)
         {
            MessageBox.Show(ex.Message, Properties.Resources.Minimap_SendMailError, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }  
      }

      /// <summary>
      /// Shows the tooltip only when the last recorded pointer position is inside the view
      /// rectangle.
      /// </summary>
      private void pictureBox_MouseHover(object sender, EventArgs e)
      {
         if (IsptInRectangle(m_MouseLatestPoint, m_ImageRectangle))
         {
            toolTip.Active = true;
            toolTip.Show(Properties.Resources.Minimap_PictureBoxTooltip,m_pictureBox);
         }
         else
         {
            toolTip.Active = false;                           
         }   
      }

      /// <summary>
      /// An empty file name, as after cancelling the dialog, returns without saving.
      /// </summary>
      private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (m_Image == null)
         {
            return;
         }
         SaveFileDialog saveFileDlg = new SaveFileDialog();
         saveFileDlg.Filter = Properties.Resources.Minimap_SaveDialogFilter;
         saveFileDlg.Title = Properties.Resources.Minimap_SaveDialogTitle;
         saveFileDlg.ShowDialog();
         if (string.IsNullOrEmpty(saveFileDlg.FileName))
         {
            return;
         }         
         Bitmap img = new Bitmap(m_Image, m_pictureBox.ClientRectangle.Width, m_pictureBox.ClientRectangle.Height);
         img.Save(saveFileDlg.FileName);
         saveFileDlg.Dispose();
      }      
      #endregion Private Methods

      /// <summary>
      /// The pen is disposed together with the designer components, and only when a components
      /// container exists.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            if(m_RectanglePen != null)
            {
               m_RectanglePen.Dispose();
            }
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.PictureBox m_pictureBox;
      private System.Windows.Forms.PrintDialog printDialog;
      private System.Windows.Forms.ContextMenuStrip RightClictMenu;
      private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
      private System.Drawing.Printing.PrintDocument printDocument;
      private System.Windows.Forms.ToolStripMenuItem copyToClipBoardToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem sendByEmailToolStripMenuItem;
      private System.Windows.Forms.ToolTip toolTip;
      private System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem printAutoFitToolStripMenuItem;

      /// <summary>
      /// Designer setup: routes the picture box's mouse, click, hover and paint events to the
      /// handlers above, builds the five-item context menu and hooks Load and Resize.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiniMapControl));
         this.m_pictureBox = new System.Windows.Forms.PictureBox();
         this.printDialog = new System.Windows.Forms.PrintDialog();
         this.RightClictMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.printAutoFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.copyToClipBoardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.sendByEmailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.printDocument = new System.Drawing.Printing.PrintDocument();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
         this.RightClictMenu.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_pictureBox
         // 
         this.m_pictureBox.BackColor = System.Drawing.SystemColors.Control;
         this.m_pictureBox.InitialImage = null;
         resources.ApplyResources(this.m_pictureBox, "m_pictureBox");
         this.m_pictureBox.Name = "m_pictureBox";
         this.m_pictureBox.TabStop = false;
         this.m_pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
         this.m_pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
         this.m_pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
         this.m_pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
         this.m_pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
         this.m_pictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
         this.m_pictureBox.MouseHover += new System.EventHandler(this.pictureBox_MouseHover);
         this.m_pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
         this.m_pictureBox.MouseEnter += new System.EventHandler(this.pictureBox_MouseEnter);
         // 
         // printDialog
         // 
         this.printDialog.UseEXDialog = true;
         // 
         // RightClictMenu
         // 
         this.RightClictMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printToolStripMenuItem,
            this.printAutoFitToolStripMenuItem,
            this.copyToClipBoardToolStripMenuItem,
            this.sendByEmailToolStripMenuItem,
            this.saveToFileToolStripMenuItem});
         this.RightClictMenu.Name = "RightClictMenu";
         this.RightClictMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
         resources.ApplyResources(this.RightClictMenu, "RightClictMenu");
         // 
         // printToolStripMenuItem
         // 
         this.printToolStripMenuItem.Name = "printToolStripMenuItem";
         resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
         this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
         // 
         // printAutoFitToolStripMenuItem
         // 
         this.printAutoFitToolStripMenuItem.Name = "printAutoFitToolStripMenuItem";
         resources.ApplyResources(this.printAutoFitToolStripMenuItem, "printAutoFitToolStripMenuItem");
         this.printAutoFitToolStripMenuItem.Click += new System.EventHandler(this.printAutoFitToolStripMenuItem_Click);
         // 
         // copyToClipBoardToolStripMenuItem
         // 
         this.copyToClipBoardToolStripMenuItem.Name = "copyToClipBoardToolStripMenuItem";
         resources.ApplyResources(this.copyToClipBoardToolStripMenuItem, "copyToClipBoardToolStripMenuItem");
         this.copyToClipBoardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipBoardToolStripMenuItem_Click);
         // 
         // sendByEmailToolStripMenuItem
         // 
         this.sendByEmailToolStripMenuItem.Name = "sendByEmailToolStripMenuItem";
         resources.ApplyResources(this.sendByEmailToolStripMenuItem, "sendByEmailToolStripMenuItem");
         this.sendByEmailToolStripMenuItem.Click += new System.EventHandler(this.sendByEmailToolStripMenuItem_Click);
         // 
         // saveToFileToolStripMenuItem
         // 
         this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
         resources.ApplyResources(this.saveToFileToolStripMenuItem, "saveToFileToolStripMenuItem");
         this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
         // 
         // printDocument
         // 
         this.printDocument.DocumentName = "Minimap";
         this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
         // 
         // toolTip
         // 
         this.toolTip.Active = false;
         this.toolTip.AutomaticDelay = 1000;
         this.toolTip.ShowAlways = true;
         // 
         // MiniMapControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.m_pictureBox);
         this.Name = "MiniMapControl";
         this.Load += new System.EventHandler(this.MiniMapWindow_Load);
         this.Resize += new System.EventHandler(this.MiniMapWindow_Resize);
         ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
         this.RightClictMenu.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
