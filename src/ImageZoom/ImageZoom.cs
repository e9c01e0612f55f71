/*
 * A WinForms user control that places the pages of a multi-frame bitmap or a PDF side by side on
 * one canvas and lets the user pan, zoom, rotate, page through and print them. Loading first fills
 * the pages array with placeholder entries. Each page is then rendered on demand by LoadPage and
 * stored through setImage, which copies the bitmap, builds the rotated copy and rerun the layout
 * in distributePages. Input handlers and public methods only change target values
 * (targetZoomFactor, targetCanvasX/Y, targetRotationAngle). Every 10 ms timerZoom eases the live
 * values toward those targets and repaints, and OnPaint draws from the live values. Two other
 * timers load pending pages once a second and slide the top button panel, and printing steps
 * through a page range via a PrintDocument.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Pdf2Image;

namespace ImageZoom
{
	public class ImageZoom : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Spacing multiplier used by distributePages for both columns and rows: a 1000-pixel-wide
		/// page moves the next page's left edge 1100 units along, which leaves a 100-unit gap.
		/// </summary>
		private const float PAGE_MARGIN = 1.1F;

		/// <summary>
		/// Pan direction taken by MoveImage.
		/// </summary>
		public enum Direction {Up, Right, Down, Left };

		//events
		public event PageClickDelegate PageClick;

		//surface buttons
		private System.Windows.Forms.Button btPagAnt;
		private System.Windows.Forms.Button btPagPrim;
		private System.Windows.Forms.Button btPagSig;
		private System.Windows.Forms.Button btPagUlt;
		private System.Windows.Forms.Button btPrint;
		private System.Windows.Forms.Button btPrintCenter;
		private System.Windows.Forms.Button btPrintConfig;
		private System.Windows.Forms.Button btPrintFit;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.Button btRotDer;
		private System.Windows.Forms.Button btRotIzq;
		private System.Windows.Forms.Button btZoom11;
		private System.Windows.Forms.Button btZoomInfinite;

		/// <summary>
		/// Live pan offset in unscaled page units, eased toward targetCanvasX by timerZoom_Tick;
		/// OnPaint multiplies it by zoomFactor to get screen pixels.
		/// </summary>
		private float canvasX = 0F;
		private float canvasY = 0F;
		/// <summary>
		/// True while the last timer tick animated something, so OnPaint draws with low
		/// interpolation; the first quiet tick clears it and repaints once at full quality.
		/// </summary>
		private bool changes= false;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// One-based index of the selected page; Image and PrintShowDialog treat 0 as no page.
		/// </summary>
		private int currentPage = 0;
		/// <summary>
		/// Set during a left-button drag so that OnMouseClick, which WinForms raises before
		/// OnMouseUp clears this flag, does not treat the end of a pan as a page click.
		/// </summary>
		private bool dragging = false;
		/// <summary>
		/// Format tag ("PDF", "TIF", "BMP", ...) that LoadPage switches on to choose how a page is
		/// rendered.
		/// </summary>
		private string imageFormat;
		/// <summary>
		/// Resting top position of panel1 in TimerPanelEventProcessor, also added to the top-edge
		/// hover threshold in OnMouseMove.
		/// </summary>
		private int innerMargin = 0;
		/// <summary>
		/// Previous pointer position during a drag; 0 means no sample yet, so the first move after
		/// OnMouseDown only records a position.
		/// </summary>
		private int lastMouseX = 0;
		private int lastMouseY = 0;
		/// <summary>
		/// Blocks mouse panning in OnMouseMove while a document is being loaded.
		/// </summary>
		private bool loading = false;

		/// <summary>
		/// Number of pages in the current document; it drives the layout and paint loops, and the
		/// PDF loader sets it to 0 so the control repaints empty.
		/// </summary>
		private int maxPages = 0;
		private bool mouseDown = false;
		/// <summary>
		/// One entry per page at index page number minus one, holding the page bitmap, its rotated
		/// copy, layout centre, target size, paint rectangle and load flags.
		/// </summary>
		private pagePic[] pages;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelPrint;
		/// <summary>
		/// Hidden picture box whose 1x1 image serves as the placeholder bitmap for every page that
		/// has not been rendered yet.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureDocument;

		//inner controls
		private bool popUpPanel = false;
		/// <summary>
		/// Page currently being sent by printDocument_PrintPage; it advances by one on each
		/// PrintPage event.
		/// </summary>
		private int printCurrentPage = 0;
		private int printEndPage = 0;
		/// <summary>
		/// Inclusive one-based print range, set by PrintShowDialog or PrintPage.
		/// </summary>
		private int printFirstPage = 0;

		/// <summary>
		/// True to scale each printed page to fill the margin box; false to shrink it only if it
		/// does not fit.
		/// </summary>
		private bool printFitPage = false;
		/// <summary>
		/// Pan and zoom targets that input and navigation write; timerZoom_Tick moves the live
		/// values toward them.
		/// </summary>
		private float targetCanvasX = 0F;
		private float targetCanvasY = 0F;
		private float targetZoomFactor = 1F;
		/// <summary>
		/// Loads at most one pending page per tick; see timerLoadVisiblePage_Tick.
		/// </summary>
		private System.Windows.Forms.Timer timerLoadVisiblePage = new System.Windows.Forms.Timer();
		private System.Windows.Forms.Timer timerPanel = new System.Windows.Forms.Timer();
		private System.Windows.Forms.Timer timerZoom = new System.Windows.Forms.Timer();
		private System.Windows.Forms.PrintDialog pd;
		private System.Drawing.Printing.PrintDocument printDocument;
		/// <summary>
		/// Source bitmap of a non-PDF document, kept so LoadPage can select and copy individual
		/// frames later.
		/// </summary>
		private System.Drawing.Bitmap tiffImage;

		//work vars
		private float zoomInterval = 0F, zoomFactor = 1F, zoomStart = 1F;

		private Pen borderStyle = new Pen(Color.Black,1F); //border style
		private string imageFileName ="";
		private InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;
		private bool menuEnabled = true;
		private int rasterResolution = 96; //resolution in dpi for pdf conversion
		private bool quickRotate = false; //rotates image instantly
		private bool quickScroll = false; //scrolls image instantly
		private bool quickZoom = false; //real time zoom

		/// <summary>
		/// Matches the signature LoadPage binds to the converter's GetImage, so that the render can
		/// run through BeginInvoke while the UI thread keeps pumping messages.
		/// </summary>
		private delegate void MethodDelegate(string outputPath, int pageStart, int pageEnd, int resolution, Pdf2ImageFormat format);

		//properties

		/// <summary>
		/// Border style
		/// </summary>
		public Pen BorderStyle 
		{
			get { return borderStyle; }
			set { borderStyle = value;
				// The panel's hidden position depends on its height, so it is parked again when
				// the border changes.
				resizePanel();
				Invalidate();}
		}

		public int CurrentPage
		{
			get
			{
				return currentPage;
			}
		}

		/// <summary>
		/// Current image
		/// </summary>
		public System.Drawing.Image Image
		{
			get 
			{
				// currentPage is one-based, hence the minus one; 0 yields null.
				if (currentPage>0)
					return pages[currentPage-1].img;
				else
					return null;
			}
			set {
				if (currentPage>0)
				{
					// setImage draws the value into a new bitmap, so the page keeps no reference
					// to the caller's image.
					setImage(value,currentPage);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Margin between panel and the image
		/// </summary>
		public int InnerMargin 
		{
			get { return innerMargin; }
			set { innerMargin = value; 
				Invalidate();}
		}

		/// <summary>
		/// Drawing quality
		/// </summary>
		public InterpolationMode InterpolationMode
		{
			get { return interpolationMode; }
			set { interpolationMode = value; }
		}

		/// <summary>
		/// Show top middle menu
		/// </summary>
		public bool MenuEnabled
		{
			get {return menuEnabled; }
			set {menuEnabled = value; panel1.Visible = value; }
		}

		public int PageCount
		{
			get
			{
				// Array length, which matches maxPages after any load.
				return pages.Length;
			}
		}

		/// <summary>
		/// Animation between angles
		/// </summary>
		public bool QuickRotate 
		{
			get { return quickRotate; } 
			set { quickRotate = value; }
		}

		/// <summary>
		/// Animation between scroll steps
		/// </summary>
		public bool QuickScroll 
		{
			get { return quickScroll; }
			set { quickScroll = value; }
		}

		/// <summary>
		/// Animation between zoom steps
		/// </summary>
		public bool QuickZoom 
		{
			get { return quickZoom; }
			set { quickZoom = value; }
		}

		/// <summary>
		/// Resolution in dpi for pdf conversion
		/// </summary>
		public int RasterResolution 
		{
			get { return rasterResolution; }
			set {rasterResolution = value; }
		}

		/// <summary>
		/// Zoom Factor
		/// </summary>
		public float ZoomFactor
		{
			get {return zoomFactor;}
			// Only the target is stored; timerZoom_Tick eases toward it and clamps it between
			// zoomInterval and 90, so the getter returns the old value until the animation catches
			// up.
			set {targetZoomFactor = value;}
		}

		public ImageZoom()
		{
			//
			// inits
			//
			InitializeComponent();

			//events
			currentPage = 1;
			maxPages = 1;
			// With the placeholder document there is only one page, so all navigation buttons
			// start disabled.
			btPagPrim.Enabled = btPagAnt.Enabled = btPagSig.Enabled = btPagUlt.Enabled = false;

			// Marker that LoadImage(Image) replaces with an empty name when the first in-memory
			// image is loaded.
			imageFileName = "internal";
			// The panel slides one pixel per 10 ms tick.
			timerPanel.Interval = 10;
			timerPanel.Tick += new EventHandler(TimerPanelEventProcessor);

			panel1.Paint += new PaintEventHandler(PaintPanelEvent);

			//Zoom control
			timerZoom.Interval = 10;
			timerZoom.Tick += new EventHandler(timerZoom_Tick); //processes zoom change
			// The zoom timer runs every 10 ms and performs all pan, zoom, rotation and grow-in
			// animation.
			timerZoom.Enabled = true;

			//Load visible page
			timerLoadVisiblePage.Interval = 1000;
			// Runs once a second and renders at most one pending page per tick.
			timerLoadVisiblePage.Tick += new EventHandler (timerLoadVisiblePage_Tick); //processes loading of pages
			timerLoadVisiblePage.Enabled = true;

			//Printing 
			printDocument = new System.Drawing.Printing.PrintDocument();
			// Each PrintPage event renders one page of the range kept in
			// printFirstPage..printEndPage.
			printDocument.PrintPage += new PrintPageEventHandler (printDocument_PrintPage);
			pd = new PrintDialog();

			//paint panel_print border
			panelPrint.Paint += new PaintEventHandler(PaintPanelPrintEvent);

			//Load document
			LoadImage(pictureDocument.Image);
		}

		private void btPagAnt_Click(object sender, System.EventArgs e)
		{
			NavigateToPreviousPage();
		}

		private void btPagPrim_Click(object sender, System.EventArgs e)
		{
			NavigateToFirstPage();
		}

		private void btPagSig_Click(object sender, System.EventArgs e)
		{
			NavigateToNextPage();
		}

		private void btPagUlt_Click(object sender, System.EventArgs e)
		{
			NavigateToLastPage();
		}

		private void btPrint_Click(object sender, System.EventArgs e)
		{
			// btPrintConfig sits inside panelPrint, and WinForms reports a child as not visible
			// while its parent is hidden, so this toggles the print pop-up.
			togglePrintingOptions(!btPrintConfig.Visible);
		}

		private void btPrintCenter_Click_1(object sender, EventArgs e)
		{
			// PrintShowDialog stores the chosen range in printFirstPage and printEndPage before it
			// returns OK.
			if (PrintShowDialog(true)==DialogResult.OK)
			{
				PrintPage(printFirstPage, printEndPage, false);
			}
		}

		private void btPrintConfig_Click_1(object sender, EventArgs e)
		{
			PrintShowDialog(false);
		}

		private void btPrintFit_Click(object sender, System.EventArgs e)
		{
			if (PrintShowDialog(true)==DialogResult.OK)
			{
				PrintPage(printFirstPage, printEndPage, true);
			}
		}
		
		private void btReset_Click(object sender, System.EventArgs e)
		{
			// NavigateToPage resets the target to zoomStart minus 1.5 intervals, so the target
			// saved here decides the toggle.
			float lastZoom = targetZoomFactor;
			ZoomToCurrentPage();

			// Target already at exactly the fit zoom: zoom out by two steps, otherwise go to the
			// fit. Example: zoomStart 0.5, step 0.05 gives 0.4 or 0.5.
			if (lastZoom == zoomStart)
				targetZoomFactor = zoomStart - zoomInterval*2;
			else
				targetZoomFactor = zoomStart;
		}

		private void btRotDer_Click_1(object sender, EventArgs e)
		{
			RotateToTheRight(currentPage);
		}

		private void btRotIzq_Click(object sender, System.EventArgs e)
		{
			RotateToTheLeft(currentPage);

		}

		private void btZoom11_Click(object sender, System.EventArgs e)
		{
			// A factor of 1 draws one image pixel per screen pixel.
			targetZoomFactor=1;
		}

		private void btZoomInfinite_Click(object sender, System.EventArgs e)
		{
			// zoomInterval is the lower clamp in timerZoom_Tick, so this zooms out to the smallest
			// allowed factor.
			targetZoomFactor=zoomInterval;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				LoadImage("");
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays the pages out in one row: X is each page's centre, the first page's centre is 0,
		/// and each later page starts 1.1 widths after the previous one starts. Example: widths 800
		/// then 600 give X = 0 and X = 780 (left edge -400, then 480). Y is set to minus half the
		/// row's tallest height.
		/// </summary>
		private void distributePages()
		{
			int linesQty, columnsQty;

			//calculate columns and rows
			linesQty = 1;
			// The column count equals the page count, so the first row takes every page.
			columnsQty = maxPages;

			int tempPage, x, y;
			x=0;
			y=0;
			for (int i = 0; i <= linesQty; i++)
			{
				int maxWidth=0;
				tempPage = x;
				int maxHeight = 0;
				for (int j = 0; j <= columnsQty; j++)
				{
					if (x < maxPages)
					{
						if (pages[x]!=null)
						{
							int targetImgWidth, targetImgHeight;

							targetImgWidth = pages[x].targetImgWidth; 
							targetImgHeight = pages[x].targetImgHeight;
							// The first page is shifted left by half its width so its centre lands
							// at 0.
							if (j==0)
								maxWidth -= targetImgWidth/2;
							pages[x].X = maxWidth+targetImgWidth/2;
							pages[x].Y = y;
							maxWidth += (int)(targetImgWidth*PAGE_MARGIN);

							if (targetImgHeight>maxHeight)
								maxHeight = targetImgHeight;
						}
						x++;
					}
				}

				// Second pass over the same row, now that its tallest page is known.
				x = tempPage;

				for (int j = 0; j <= columnsQty; j++)
				{
					if (x < maxPages)
					{
						if (pages[x]!=null)
						{
							pages[x].Y = y - maxHeight/2;
						}
						x++;
					}
				}
				// Start of the next row, 1.1 times this row's height lower.
				y += (int)(maxHeight*PAGE_MARGIN);
			}
		}

		private void doZoom()
		{
			// The zoom lives in zoomFactor, which OnPaint reads, so a repaint is all that is
			// needed.
			Invalidate();
		}

		private string GetImageFormat(System.Drawing.Image img)
		{
			// Compares the decoder's RawFormat with the standard ImageFormat values; of the tags
			// returned, LoadPage treats only "TIF" specially.
			ImageFormat f = img.RawFormat;
			string Format = "unidentified format";

			if (f.Equals(ImageFormat.Bmp))
				return "BMP";
			else if (f.Equals(ImageFormat.Emf))
				return "EMF";
			else if (f.Equals(ImageFormat.Exif))
				return "EXIF";
			else if (f.Equals(ImageFormat.Gif))
				return "GIF";
			else if (f.Equals(ImageFormat.Icon))
				return "Icon";
			else if (f.Equals(ImageFormat.Jpeg))
				return "JPEG";
			else if (f.Equals(ImageFormat.MemoryBmp))
				return "MemoryBMP";
			else if (f.Equals(ImageFormat.Png))
				return "PNG";
			else if (f.Equals(ImageFormat.Tiff))
				return "TIF";
			else if (f.Equals(ImageFormat.Wmf))
				Format = "WMF";
			return Format;
		}

		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.btPrint = new System.Windows.Forms.Button();
			this.btPagSig = new System.Windows.Forms.Button();
			this.btPagAnt = new System.Windows.Forms.Button();
			this.btZoomInfinite = new System.Windows.Forms.Button();
			this.btZoom11 = new System.Windows.Forms.Button();
			this.btReset = new System.Windows.Forms.Button();
			this.btRotDer = new System.Windows.Forms.Button();
			this.btPagUlt = new System.Windows.Forms.Button();
			this.btRotIzq = new System.Windows.Forms.Button();
			this.btPagPrim = new System.Windows.Forms.Button();
			this.pictureDocument = new System.Windows.Forms.PictureBox();
			this.panelPrint = new System.Windows.Forms.Panel();
			this.btPrintConfig = new System.Windows.Forms.Button();
			this.btPrintCenter = new System.Windows.Forms.Button();
			this.btPrintFit = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureDocument)).BeginInit();
			this.panelPrint.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.btPrint);
			this.panel1.Controls.Add(this.btPagSig);
			this.panel1.Controls.Add(this.btPagAnt);
			this.panel1.Controls.Add(this.btZoomInfinite);
			this.panel1.Controls.Add(this.btZoom11);
			this.panel1.Controls.Add(this.btReset);
			this.panel1.Controls.Add(this.btRotDer);
			this.panel1.Controls.Add(this.btPagUlt);
			this.panel1.Controls.Add(this.btRotIzq);
			this.panel1.Controls.Add(this.btPagPrim);
			this.panel1.Cursor = this.Cursor;
			this.panel1.Location = new System.Drawing.Point(3, 117);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(259, 30);
			this.panel1.TabIndex = 0;
			// 
			// btPrint
			// 
			this.btPrint.BackColor = System.Drawing.Color.White;
			this.btPrint.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btPrint.FlatAppearance.BorderSize = 0;
			this.btPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPrint.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btPrint.Location = new System.Drawing.Point(225, 0);
			this.btPrint.Margin = new System.Windows.Forms.Padding(0);
			this.btPrint.Name = "btPrint";
			this.btPrint.Size = new System.Drawing.Size(25, 23);
			this.btPrint.TabIndex = 9;
			this.btPrint.UseVisualStyleBackColor = false;
			this.btPrint.Click += new System.EventHandler(this.btPrint_Click);
			// 
			// btPagSig
			// 
			this.btPagSig.BackColor = System.Drawing.Color.White;
			this.btPagSig.FlatAppearance.BorderSize = 0;
			this.btPagSig.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPagSig.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPagSig.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPagSig.Location = new System.Drawing.Point(100, 0);
			this.btPagSig.Margin = new System.Windows.Forms.Padding(0);
			this.btPagSig.Name = "btPagSig";
			this.btPagSig.Size = new System.Drawing.Size(25, 23);
			this.btPagSig.TabIndex = 4;
			this.btPagSig.UseVisualStyleBackColor = false;
			this.btPagSig.Click += new System.EventHandler(this.btPagSig_Click);
			// 
			// btPagAnt
			// 
			this.btPagAnt.BackColor = System.Drawing.Color.White;
			this.btPagAnt.FlatAppearance.BorderSize = 0;
			this.btPagAnt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPagAnt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPagAnt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPagAnt.Location = new System.Drawing.Point(27, 0);
			this.btPagAnt.Margin = new System.Windows.Forms.Padding(0);
			this.btPagAnt.Name = "btPagAnt";
			this.btPagAnt.Size = new System.Drawing.Size(25, 23);
			this.btPagAnt.TabIndex = 1;
			this.btPagAnt.UseVisualStyleBackColor = false;
			this.btPagAnt.Click += new System.EventHandler(this.btPagAnt_Click);
			// 
			// btZoomInfinite
			// 
			this.btZoomInfinite.BackColor = System.Drawing.Color.White;
			this.btZoomInfinite.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btZoomInfinite.FlatAppearance.BorderSize = 0;
			this.btZoomInfinite.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btZoomInfinite.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btZoomInfinite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btZoomInfinite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btZoomInfinite.Location = new System.Drawing.Point(200, 0);
			this.btZoomInfinite.Margin = new System.Windows.Forms.Padding(0);
			this.btZoomInfinite.Name = "btZoomInfinite";
			this.btZoomInfinite.Size = new System.Drawing.Size(25, 23);
			this.btZoomInfinite.TabIndex = 8;
			this.btZoomInfinite.UseVisualStyleBackColor = false;
			this.btZoomInfinite.Click += new System.EventHandler(this.btZoomInfinite_Click);
			// 
			// btZoom11
			// 
			this.btZoom11.BackColor = System.Drawing.Color.White;
			this.btZoom11.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btZoom11.FlatAppearance.BorderSize = 0;
			this.btZoom11.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btZoom11.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btZoom11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btZoom11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btZoom11.Location = new System.Drawing.Point(175, 0);
			this.btZoom11.Margin = new System.Windows.Forms.Padding(0);
			this.btZoom11.Name = "btZoom11";
			this.btZoom11.Size = new System.Drawing.Size(25, 23);
			this.btZoom11.TabIndex = 7;
			this.btZoom11.UseVisualStyleBackColor = false;
			this.btZoom11.Click += new System.EventHandler(this.btZoom11_Click);
			// 
			// btReset
			// 
			this.btReset.BackColor = System.Drawing.Color.White;
			this.btReset.FlatAppearance.BorderSize = 0;
			this.btReset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btReset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btReset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btReset.Location = new System.Drawing.Point(150, 0);
			this.btReset.Margin = new System.Windows.Forms.Padding(0);
			this.btReset.Name = "btReset";
			this.btReset.Size = new System.Drawing.Size(25, 23);
			this.btReset.TabIndex = 6;
			this.btReset.UseVisualStyleBackColor = false;
			this.btReset.Click += new System.EventHandler(this.btReset_Click);
			// 
			// btRotDer
			// 
			this.btRotDer.BackColor = System.Drawing.Color.White;
			this.btRotDer.FlatAppearance.BorderSize = 0;
			this.btRotDer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btRotDer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btRotDer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btRotDer.Location = new System.Drawing.Point(77, 0);
			this.btRotDer.Margin = new System.Windows.Forms.Padding(0);
			this.btRotDer.Name = "btRotDer";
			this.btRotDer.Size = new System.Drawing.Size(25, 23);
			this.btRotDer.TabIndex = 3;
			this.btRotDer.UseVisualStyleBackColor = false;
			this.btRotDer.Click += new System.EventHandler(this.btRotDer_Click_1);
			// 
			// btPagUlt
			// 
			this.btPagUlt.BackColor = System.Drawing.Color.White;
			this.btPagUlt.FlatAppearance.BorderSize = 0;
			this.btPagUlt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPagUlt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPagUlt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPagUlt.Location = new System.Drawing.Point(125, 0);
			this.btPagUlt.Margin = new System.Windows.Forms.Padding(0);
			this.btPagUlt.Name = "btPagUlt";
			this.btPagUlt.Size = new System.Drawing.Size(25, 23);
			this.btPagUlt.TabIndex = 5;
			this.btPagUlt.UseVisualStyleBackColor = false;
			this.btPagUlt.Click += new System.EventHandler(this.btPagUlt_Click);
			// 
			// btRotIzq
			// 
			this.btRotIzq.BackColor = System.Drawing.Color.White;
			this.btRotIzq.FlatAppearance.BorderSize = 0;
			this.btRotIzq.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btRotIzq.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btRotIzq.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btRotIzq.Location = new System.Drawing.Point(52, 0);
			this.btRotIzq.Margin = new System.Windows.Forms.Padding(0);
			this.btRotIzq.Name = "btRotIzq";
			this.btRotIzq.Size = new System.Drawing.Size(25, 23);
			this.btRotIzq.TabIndex = 2;
			this.btRotIzq.UseVisualStyleBackColor = false;
			this.btRotIzq.Click += new System.EventHandler(this.btRotIzq_Click);
			// 
			// btPagPrim
			// 
			this.btPagPrim.BackColor = System.Drawing.Color.White;
			this.btPagPrim.FlatAppearance.BorderSize = 0;
			this.btPagPrim.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPagPrim.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPagPrim.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPagPrim.Location = new System.Drawing.Point(4, 0);
			this.btPagPrim.Margin = new System.Windows.Forms.Padding(0);
			this.btPagPrim.Name = "btPagPrim";
			this.btPagPrim.Size = new System.Drawing.Size(25, 23);
			this.btPagPrim.TabIndex = 0;
			this.btPagPrim.UseVisualStyleBackColor = false;
			this.btPagPrim.Click += new System.EventHandler(this.btPagPrim_Click);
			// 
			// pictureDocument
			// 
			this.pictureDocument.Image = new System.Drawing.Bitmap(1, 1);
			this.pictureDocument.Location = new System.Drawing.Point(0, 0);
			this.pictureDocument.Name = "pictureDocument";
			this.pictureDocument.Size = new System.Drawing.Size(100, 50);
			this.pictureDocument.TabIndex = 4;
			this.pictureDocument.TabStop = false;
			this.pictureDocument.Visible = false;
			// 
			// panelPrint
			// 
			this.panelPrint.BackColor = System.Drawing.Color.White;
			this.panelPrint.Controls.Add(this.btPrintConfig);
			this.panelPrint.Controls.Add(this.btPrintCenter);
			this.panelPrint.Controls.Add(this.btPrintFit);
			this.panelPrint.Location = new System.Drawing.Point(226, 14);
			this.panelPrint.Name = "panelPrint";
			this.panelPrint.Size = new System.Drawing.Size(31, 73);
			this.panelPrint.TabIndex = 10;
			this.panelPrint.Visible = false;
			// 
			// btPrintConfig
			// 
			this.btPrintConfig.BackColor = System.Drawing.Color.White;
			this.btPrintConfig.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPrintConfig.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btPrintConfig.FlatAppearance.BorderSize = 0;
			this.btPrintConfig.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPrintConfig.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPrintConfig.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPrintConfig.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btPrintConfig.Location = new System.Drawing.Point(3, 0);
			this.btPrintConfig.Margin = new System.Windows.Forms.Padding(0);
			this.btPrintConfig.Name = "btPrintConfig";
			this.btPrintConfig.Size = new System.Drawing.Size(25, 23);
			this.btPrintConfig.TabIndex = 15;
			this.btPrintConfig.UseVisualStyleBackColor = false;
			this.btPrintConfig.Click += new System.EventHandler(this.btPrintConfig_Click_1);
			// 
			// btPrintCenter
			// 
			this.btPrintCenter.BackColor = System.Drawing.Color.White;
			this.btPrintCenter.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPrintCenter.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btPrintCenter.FlatAppearance.BorderSize = 0;
			this.btPrintCenter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPrintCenter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPrintCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPrintCenter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btPrintCenter.Location = new System.Drawing.Point(3, 23);
			this.btPrintCenter.Margin = new System.Windows.Forms.Padding(0);
			this.btPrintCenter.Name = "btPrintCenter";
			this.btPrintCenter.Size = new System.Drawing.Size(25, 23);
			this.btPrintCenter.TabIndex = 14;
			this.btPrintCenter.UseVisualStyleBackColor = false;
			this.btPrintCenter.Click += new System.EventHandler(this.btPrintCenter_Click_1);
			// 
			// btPrintFit
			// 
			this.btPrintFit.BackColor = System.Drawing.Color.White;
			this.btPrintFit.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPrintFit.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btPrintFit.FlatAppearance.BorderSize = 0;
			this.btPrintFit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PapayaWhip;
			this.btPrintFit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
			this.btPrintFit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btPrintFit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btPrintFit.Location = new System.Drawing.Point(3, 46);
			this.btPrintFit.Margin = new System.Windows.Forms.Padding(0);
			this.btPrintFit.Name = "btPrintFit";
			this.btPrintFit.Size = new System.Drawing.Size(25, 23);
			this.btPrintFit.TabIndex = 13;
			this.btPrintFit.UseVisualStyleBackColor = false;
			this.btPrintFit.Click += new System.EventHandler(this.btPrintFit_Click);
			// 
			// ImageZoom
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.Controls.Add(this.panelPrint);
			this.Controls.Add(this.pictureDocument);
			this.Controls.Add(this.panel1);
			this.Cursor = this.Cursor;
			this.DoubleBuffered = true;
			this.Name = "ImageZoom";
			this.Size = new System.Drawing.Size(326, 150);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureDocument)).EndInit();
			this.panelPrint.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Load an image to the screen
		/// </summary>
		/// <param name="img"></param>
		public void LoadImage(System.Drawing.Image img)
		{
			// Stopped so that no animation tick runs against a half-built pages array; setImage
			// re-enables it.
			timerZoom.Enabled = false;
			loading = true;
			
			// Number of frames along the page dimension; a single-frame image gives 1.
			maxPages = img.GetFrameCount(FrameDimension.Page);
			imageFormat = GetImageFormat(img);
			// Kept so LoadPage can pick frames out of it later.
			tiffImage = (Bitmap)img;

			if (imageFileName=="internal")
				imageFileName = "";

			// Every entry starts as the shared 1x1 placeholder, so its layout size is 1x1 until
			// the page is rendered.
			pages = new pagePic[maxPages];

			for (int i=0;i<maxPages;i++)
			{
				pages[i] = new pagePic();
				pages[i].img = pictureDocument.Image;
				pages[i].loaded = false;
				pages[i].targetImgWidth = pages[i].img.Width;
				pages[i].targetImgHeight = pages[i].img.Height;
			}

			// Near-zero zoom so the first page visibly grows in as timerZoom eases toward the
			// target that NavigateToPage sets.
			zoomFactor = 0.000001F;
			targetCanvasX = targetCanvasY = 0;
			canvasX = canvasY = 0;
			currentPage = 1;
			// Renders page 1 at once; NavigateToPage then computes the fit zoom from its real
			// size.
			LoadPage(1);
			NavigateToPage(1);
			loading = false;

			// Multi-page documents slide the button panel into view so the navigation buttons are
			// available.
			if (maxPages>1)
			{
				popUpPanel = true;
				timerPanel.Enabled = true;
			}

			Invalidate();
		}

		/// <summary>
		/// Load an image on disk onto the screen
		/// </summary>
		/// <param name="path"></param>
		public void LoadImage(string path)
		{
			//test if it's a pdf
			Pdf2ImageConverter pdfconv = null;
			// The format tag is the last three characters of the path in upper case; for non-PDF
			// files it is overwritten later by LoadImage(Image) from the decoded format.
			imageFormat = path.ToUpper().Substring(path.Length-3);
			bool pdf = (imageFormat=="PDF");

			//loading flags
			this.loading = true;
			this.timerZoom.Enabled = false; //zoom timer must be disabled to keep image quality

			//cursor "waiting"
			this.Cursor = Cursors.WaitCursor;

			// With maxPages at 0, OnPaint draws no pages, and DoEvents lets that empty frame and
			// the wait cursor show before the blocking load.
			maxPages=0;
			Invalidate();
			Application.DoEvents();

			imageFileName = path;

			tiffImage = null;
			if (pdf)
			{
				pdfconv = new Pdf2ImageConverter(path);
				maxPages = pdfconv.GetPageCount();						
			}
			else
			{
				// The whole file is read into memory, so the Bitmap is built on a memory stream
				// rather than on the file itself.
				System.IO.MemoryStream stream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(imageFileName));
				// Bitmaps go through the image overload, which sets the page count, format and
				// placeholders itself.
				LoadImage(new Bitmap(stream));
				this.Cursor = Cursors.Default;
				return;
			}

			// PDF pages get placeholders that keep the page size reported by the converter.
			pages = new pagePic[maxPages];

			for (int i=0;i<maxPages;i++)
			{
				pages[i] = new pagePic();
				pages[i].img = pictureDocument.Image;
				pages[i].targetImgWidth = pages[i].img.Width;
				pages[i].targetImgHeight = pages[i].img.Height;

				if (pdf)
				{
					//recalculate the size of the page
					int xx, yy;
					pdfconv.GetPageSize(i+1, out xx, out yy);

					// A size of 0 or less keeps the 1x1 placeholder size.
					if (xx>0 && yy>0)
					{
						// Both sides are scaled by the same 1.334, so the placeholder keeps the
						// page's proportions: 600x800 becomes 800x1067.
						pages[i].targetImgWidth = (int)(xx * 1.334);
						pages[i].targetImgHeight = (int)(yy * 1.334);						
					}
				}
			}

			zoomFactor = 0.000001F;
			targetCanvasX = targetCanvasY = 0;
			canvasX = canvasY = 0;
			currentPage = 1;
			LoadPage(1);
			NavigateToPage(1);
			loading = false;
			this.Cursor = Cursors.Default;

			if (maxPages>1)
			{
				popUpPanel = true;
				timerPanel.Enabled = true;
			}

			Invalidate();
		}

		/// <summary>
		/// Loads a page from the file
		/// </summary>
		/// <param name="page"></param>
		private void LoadPage(int page)
		{
			// page is one-based.
			if (page >= 0 && page <= pages.Length)
			{
				try
				{
					//labels
					System.GC.Collect();
					// Navigation buttons are refreshed on every load request, whether or not a
					// render follows.
					btPagPrim.Enabled = btPagAnt.Enabled = currentPage>1;
					btPagUlt.Enabled = btPagSig.Enabled = currentPage<maxPages;

					// The DoEvents loops below can fire timer ticks that ask for the same page
					// again; this flag makes those calls return at once.
					if (pages[page-1].loading) 
						return;
				
					pages[page-1].loading = true;
				
					if (!pages[page-1].loaded)
					{
						if (imageFormat=="PDF")
						{
							// The converter writes the rendered page to this temporary file.
							string filename = System.IO.Path.GetTempFileName();
							Pdf2ImageConverter pdf = new Pdf2ImageConverter(imageFileName);

							MethodDelegate md = new MethodDelegate(pdf.GetImage);
							// Renders only this page, at rasterResolution, as PNG on another
							// thread; the loop keeps the UI repainting until it finishes.
							IAsyncResult iar = md.BeginInvoke(filename, page,page, rasterResolution, Pdf2ImageFormat.PNG, null, null );
							//Do something while asynchronous call completes.
							while (!iar.IsCompleted)
								Application.DoEvents();
							md.EndInvoke(iar);
							md = null;
							pdf = null;

							// setImage copies the bitmap, so the stream can be closed and the
							// temporary file deleted right afterwards.
							System.IO.FileStream stream=new System.IO.FileStream(filename,System.IO.FileMode.Open);
							Bitmap bmp = new Bitmap(stream);

							setImage(bmp, page);
							bmp.Dispose();
							bmp = null;

							stream.Close();
							System.IO.File.Delete(filename);
						}
						else if (imageFormat=="TIF")
						{
							// Makes frame page-1 the active frame, then setImage copies that
							// frame.
							tiffImage.SelectActiveFrame(FrameDimension.Page, page-1);
							setImage(tiffImage,page);
						}
						else
						{
							// Single-frame formats copy the whole image.
							setImage(tiffImage,page);
						}
					}
					else
						Invalidate();
				} 
				catch {}

				// Reached even after a swallowed exception, so a failed page can be retried on a
				// later tick.
				pages[page-1].loading = false;

			}
		}

		/// <summary>
		/// Rebuilds the rotated copy of the page at this zero-based index for its current
		/// rotationAngle, and sets targetImgWidth/Height to the page's size at its target angle.
		/// While the angle is still animating, it draws a quarter-size draft with nearest-neighbour
		/// interpolation. Once the angle has settled, right angles get an exact RotateFlip copy and
		/// any other angle gets a full-size interpolated rotation.
		/// </summary>
		private void makeRotatedImage(int page)
		{
			int x, y;
			InterpolationMode quality;

			// C# modulo keeps the sign: -450 % 360 is -90, which is why both signs of each right
			// angle are tested.
			float iAngle = (int)(pages[page].targetRotationAngle % 360);

			// At 0 or 180 the page keeps its size; at any other angle width and height are swapped
			// for layout.
			if (iAngle == -180 || iAngle == 0 || iAngle == 180)
			{
				pages[page].targetImgHeight = pages[page].img.Height;
				pages[page].targetImgWidth = pages[page].img.Width;
			}
			else
			{
				pages[page].targetImgHeight = pages[page].img.Width;
				pages[page].targetImgWidth = pages[page].img.Height;
			}

			if (pages[page].rotationAngle != pages[page].targetRotationAngle)
			{
				// Draft size during animation. Example: a 1000x800 page gives x = 250 and y = 200,
				// a 500x400 bitmap, and a reported size of 2000x1600. OnPaint stretches the draft
				// to the reported size, so the page still appears at full scale.
				x = pages[page].img.Width / 4;
				y = pages[page].img.Height / 4;
				quality = InterpolationMode.NearestNeighbor;

				pages[page].rotatedImgWidth = x * 4 + x * 4;
				pages[page].rotatedImgHeight = y * 4 + y * 4;
			}
			else
			{
				// The angle has settled, so right angles are handled exactly without resampling.
				iAngle = (int)(pages[page].rotationAngle % 360);
				if (iAngle == -270 || iAngle == 90)
				{
					//redim
					pages[page].rotatedImg = new Bitmap(pages[page].img);
					// 90 and -270 are the same quarter turn clockwise.
					pages[page].rotatedImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
					pages[page].rotatedImgWidth = pages[page].rotatedImg.Width; 
					pages[page].rotatedImgHeight = pages[page].rotatedImg.Height;
					return;
				}
				else if (iAngle == -180 || iAngle==180)
				{
					//redim
					pages[page].rotatedImg = new Bitmap(pages[page].img);
					pages[page].rotatedImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
					pages[page].rotatedImgWidth = pages[page].rotatedImg.Width; 
					pages[page].rotatedImgHeight = pages[page].rotatedImg.Height;
					return;
				}
				else if (iAngle == -90 || iAngle== 270)
				{
					//redim
					pages[page].rotatedImg = new Bitmap(pages[page].img);
					pages[page].rotatedImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
					pages[page].rotatedImgWidth = pages[page].rotatedImg.Width; 
					pages[page].rotatedImgHeight = pages[page].rotatedImg.Height;
					return;
				}

				//else, it's not 90,180,270,-90...
				x = pages[page].img.Width;
				y = pages[page].img.Height;
				quality = interpolationMode;

				pages[page].rotatedImgWidth = x + x;
				pages[page].rotatedImgHeight = y + y;

			}

			// Drafts of pages smaller than 4 pixels come out 0 wide or high and are skipped,
			// leaving the previous rotated copy.
			if (x >= 1 && y >= 1)
			{
				//redims
				int extra_partX, extra_partY;

				// Half the page size is added on each side, so the canvas is twice the page size
				// and any rotation of the page fits inside it.
				extra_partX = (int)(x * 0.5F);
				extra_partY = (int)(y * 0.5F);

				//source
				pages[page].rotatedImg = new Bitmap(x + extra_partX * 2, y + extra_partY * 2, PixelFormat.Format32bppPArgb);
				Graphics dest_gr = Graphics.FromImage(pages[page].rotatedImg);
				dest_gr.InterpolationMode = quality;

				// Rotation is about the canvas centre, and the page is drawn centred, so it turns
				// in place.
				dest_gr.TranslateTransform((x + extra_partX * 2) / 2F, (y + extra_partY * 2) / 2F); // Move 0,0 to center of image. 
				dest_gr.RotateTransform(pages[page].rotationAngle);     // Rotate.
				dest_gr.TranslateTransform(-(float)(x + extra_partX * 2) / 2F, -(float)(y + extra_partY * 2) / 2F); // Move 0,0 back. 

				dest_gr.DrawImage(pages[page].img, new Rectangle(extra_partX, extra_partY, x, y));
			}

			//Free GDI
			GC.Collect();
		}

		/// <summary>
		/// Convert mouse coordinates to page and try to give the origin
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="bitmapX"></param>
		/// <param name="bitmapY"></param>
		/// <returns></returns>
		public int mouseToBitmap(int x, int y, out int bitmapX, out int bitmapY)
		{
			// Hit-tests against the destRect that the last OnPaint stored for each page, and
			// returns the first match as a one-based page number, or 0. Example: destRect.X 100,
			// zoom 0.5 and click x 300 give bitmapX 400.
			for (int i=0;i<maxPages;i++)
			{
				if (pages[i]!=null)
				{
					//make a rect to test
					Rectangle r = pages[i].destRect;
				
					if (r.Contains(x,y))
					{
						int relX = x-r.X;
						int relY = y-r.Y;

						bitmapX = (int)(relX / zoomFactor);
						bitmapY = (int)(relY / zoomFactor);

						return i+1;
					}
				}
			}

			//not found
			bitmapX = bitmapY = 0;
			return 0;
		}
		
		/// <summary>
		/// Moves the canvas to direciton
		/// </summary>
		/// <param name="d"></param>
		public void MoveImage(Direction d, int amount)
		{
			// amount is in page units, because OnPaint multiplies the canvas offset by zoomFactor;
			// only the target moves, and the timer animates the pan.
			switch(d)
			{
				case Direction.Up:
					targetCanvasY -= amount;
					break;

				case Direction.Right:
					targetCanvasX += amount;
					break;

				case Direction.Down:
					targetCanvasY += amount;
					break;

				case Direction.Left:
					targetCanvasX -= amount;
					break;
			}
		}
		
		public void NavigateToFirstPage()
		{
			currentPage = 1;
			NavigateToPage(currentPage);
		}

		public void NavigateToLastPage()
		{
			currentPage = maxPages;
			NavigateToPage(currentPage);
		}

		public void NavigateToNextPage()
		{
			// Stops at the last page; past the end the call does nothing.
			if (currentPage < pages.Length)
				NavigateToPage(++currentPage);

		}

		/// <summary>
		/// Loads the page if needed and pans so its centre is on the control's centre. It also sets
		/// the zoom scale: zoomStart fits the page inside the control, zoomInterval is a tenth of
		/// that and serves as both the zoom step and the lowest allowed zoom, and the target starts
		/// 1.5 steps below the fit.
		/// </summary>
		public void NavigateToPage(int page)
		{
			LoadPage(page);

			if (pages[page-1]!=null)
			{
				int targetImgWidth, targetImgHeight, linesQty, columnsQty;
				
				targetImgWidth = pages[page-1].targetImgWidth;
				targetImgHeight = pages[page-1].targetImgHeight;

				linesQty = 1;

				columnsQty = (page - 1) / linesQty;

				// X is the page's centre, and OnPaint adds canvasX and X together, so -X centres
				// this page horizontally.
				targetCanvasX = -pages[page-1].X;
				targetCanvasY = 0;

				// A landscape page that fits by width is fitted by width; any other page is fitted
				// by height. Example: control 800x600 and page 1600x1000 give 500 <= 600, so 0.5;
				// a 1000x1600 page gives 600/1600 = 0.375.
				if (pages[page-1].targetImgWidth>pages[page-1].targetImgHeight && (pages[page - 1].targetImgHeight * (float)Width / pages[page - 1].targetImgWidth) <= Height)
					zoomInterval = Width / (float)pages[page-1].targetImgWidth;
				else
					zoomInterval = Height / (float)pages[page-1].targetImgHeight;

				// Example: a fit of 0.5 gives a step of 0.05 and a starting target of 0.425.
				zoomStart = zoomInterval;
				zoomInterval = zoomInterval /10;
				targetZoomFactor = zoomStart;
				targetZoomFactor -= zoomInterval*1.5F;

			}
		}

		public void NavigateToPreviousPage()
		{
			if (currentPage > 1)
				NavigateToPage(--currentPage);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);

			// A click that ends a drag is ignored, so panning never switches page.
			if (e.Button == System.Windows.Forms.MouseButtons.Left && !dragging)
			{
				int bmpX, bmpY;
				int clickedPage = mouseToBitmap(e.X, e.Y, out bmpX, out bmpY);

				if (clickedPage > 0)
				{
					// Passes the one-based page, the screen point and the point in unscaled page
					// pixels; the event fires before the view moves to that page.
					if (PageClick != null)
						PageClick(clickedPage, e.X, e.Y, bmpX, bmpY);

					if (currentPage != clickedPage)
					{
						currentPage = clickedPage;
						NavigateToPage(currentPage);
					}
				}
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick (e);
			if (e.Button == MouseButtons.Left && menuEnabled)
			{
				// Recentres only when the horizontal pan has settled within 2 units, so repeated
				// double-clicks during an animation do not stack offsets. Example: width 800,
				// click at x 600 and zoom 0.5 give a shift of -400 units.
				if (Math.Abs((int)(targetCanvasX - canvasX)) < 2)
				{
					targetCanvasX += ((Width/2) - e.X)/zoomFactor;
					targetCanvasY += ((Height/2) - e.Y)/zoomFactor;
				}

				// Below the fit zoom, jump back to the fit; otherwise zoom in by seven steps.
				if (targetZoomFactor < zoomStart)
					targetZoomFactor = zoomStart;
				else
					targetZoomFactor += zoomInterval * 7F;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// Clears the drag sample so the first move of a new drag only records a position.
			lastMouseX = lastMouseY = 0;

			if (e.Button == MouseButtons.Right)
			{
				// Right-click toggles the button panel, and closing it also hides the print
				// pop-up.
				popUpPanel = !popUpPanel;
				if (!popUpPanel)
					togglePrintingOptions(false);

				timerPanel.Start();				
				Invalidate();
			}
			else if (e.Button == MouseButtons.Left)
				mouseDown = true;					
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			try
			{
				base.OnMouseLeave (e);
				// Starts the panel timer, which moves panel1 toward the state popUpPanel holds,
				// when the pointer is outside Bounds; failures such as FindForm returning null are
				// swallowed.
				Point p = Cursor.Position;
				p = this.FindForm().PointToClient(p);
				if (!Bounds.Contains(p))
					timerPanel.Start();
			}
			catch {}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (!loading)
			{
				if (e.Button == MouseButtons.Left && mouseDown)
				{
					//move canvas
					if (lastMouseX!=0)
						targetCanvasX += (e.X - lastMouseX) / zoomFactor;

					lastMouseX = e.X;

					if (lastMouseY!=0)
						targetCanvasY += (e.Y - lastMouseY) / zoomFactor;
			
					lastMouseY = e.Y;

					dragging = true;
				}
				else
				{
					// Hovering within 5 pixels, plus margin and border width, of the top edge
					// slides the panel in.
					if (e.Y < (5 + innerMargin + borderStyle.Width) && !popUpPanel)
					{
						popUpPanel = true;
						timerPanel.Start();
					}				
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			dragging = false;
			mouseDown = false;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			try
			{
				base.OnMouseWheel (e);
                
				float direction = 1;

				if (e.Delta < 0)
					direction = -1;

                // Only a plain Control modifier gives the fixed step; without it the wheel scales
                // the target by 20%, so 0.5 becomes 0.6 on a wheel-up and 0.4 on a wheel-down.
                if (ModifierKeys == Keys.Control)
					targetZoomFactor += zoomInterval * direction;
				else
					targetZoomFactor += targetZoomFactor * direction * 0.2F;
			}
			catch {}

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				int targetImgWidth=1, targetImgHeight=1, linesQty=1, columnsQty=1;

				//calculate columns and rows
				linesQty = (int)Math.Sqrt(maxPages);
				if ((linesQty*linesQty) < maxPages)
					linesQty++;

				// Low interpolation while animating keeps ticks cheap; the final quiet tick
				// repaints at full quality.
				if (changes)
					e.Graphics.InterpolationMode = InterpolationMode.Low;
				else
					e.Graphics.InterpolationMode = interpolationMode;

				//clear background
				e.Graphics.Clear(BackColor);
				Image img;

				//draw pages
				for (int i=0; i < maxPages; i++)
				{
					columnsQty = i/linesQty;

					if (pages[i]!= null)
					{
						// A page turned off a multiple of 360 degrees draws its rotated copy,
						// which comes with the larger box that copy occupies.
						if ((pages[i].rotationAngle % 360)!=0)
						{
							img = pages[i].rotatedImg;
							targetImgWidth = pages[i].rotatedImgWidth;
							targetImgHeight = pages[i].rotatedImgHeight;
						}
						else
						{
							img = pages[i].img;
							targetImgWidth = pages[i].targetImgWidth;
							targetImgHeight = pages[i].targetImgHeight;
						}

						// lifeTime rises once per timer tick, so a new page grows from nothing to
						// full size over its first 10 ticks; at lifeTime 5 it is drawn at half
						// size.
						if (pages[i].lifeTime < 10 && !quickZoom)
						{
							targetImgWidth = targetImgWidth * pages[i].lifeTime/10;
							targetImgHeight = targetImgHeight * pages[i].lifeTime/10;
						}

						int posX;
						int posY;

						// Screen centre plus pan plus page centre, all scaled, minus half the
						// scaled width; the vertical position uses only canvasY, so all pages
						// share one centre line.
						posX = this.Width/2 + (int)(canvasX * zoomFactor) - (int)((targetImgWidth * zoomFactor) / 2)+(int)(pages[i].X * zoomFactor);
						posY = this.Height/2 + (int)(canvasY * zoomFactor) - (int)((targetImgHeight * zoomFactor)  / 2);

						Rectangle destRect = new Rectangle(posX,  posY, (int)(targetImgWidth * zoomFactor),(int) (targetImgHeight * zoomFactor));
						// Stored for the hit-testing in mouseToBitmap.
						pages[i].destRect = destRect;
										
						if (destRect.Width >= 1 && destRect.Height >= 1)
						{
							Rectangle R1 = new Rectangle(new Point (0,0), this.Size);
							if (R1.IntersectsWith(destRect))
							{
								// Marks the page as on screen so timerLoadVisiblePage_Tick renders
								// it next.
								pages[i].mustLoad = true;
								e.Graphics.DrawImage(img, destRect);

								// Shadow, frame and page label are drawn only for settled,
								// rendered pages taller than 100 units before zoom, which excludes
								// the 1x1 placeholders.
								if (pages[i].rotationAngle == pages[i].targetRotationAngle && pages[i].loaded && imageFileName != "internal" && targetImgHeight > 100)
								{
									//shadow
									e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(new Point(destRect.Right+1, destRect.Top+(int)(5*zoomFactor)), new Size((int)(5*zoomFactor)+3, destRect.Height+3)));
									e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(new Point(destRect.Left+(int)(5*zoomFactor), destRect.Bottom+1), new Size(destRect.Width+3, (int)(5*zoomFactor)+3)));
									destRect.Inflate(1,1);

									//border
									e.Graphics.DrawRectangle(new Pen(Color.Black), destRect);

									//page numbering
									if (i == currentPage-1 && maxPages>1)
									{
										// A 3-pixel blue bar 10 pixels under the current page,
										// inset 10 pixels on each side, with the "n/m" label below
										// it in a box widened by 100 pixels so the text is not
										// clipped.
										destRect.Offset(10, destRect.Height + 10);
										destRect.Height = 3;
										destRect.Width -= 20;
										e.Graphics.FillRectangle(new SolidBrush(Color.Blue), destRect);

										destRect = new Rectangle(new Point(destRect.X-50, destRect.Y), new Size(destRect.Width + 100, 20));
										StringFormat format = new StringFormat();
										format.Alignment = StringAlignment.Center;
										format.LineAlignment = StringAlignment.Center;
										format.FormatFlags = StringFormatFlags.NoWrap;
										e.Graphics.DrawString(currentPage.ToString() + "/" + maxPages.ToString(), new Font("Calibri", 8), new SolidBrush(Color.Black), destRect, format);
									}
								}
							}
							else
								pages[i].mustLoad = false;
						}
					}
				}

				//draw border
				int n = (int)borderStyle.Width;

				// The rectangle is inset by half the pen width so the whole stroke lies inside the
				// control.
				e.Graphics.DrawRectangle(borderStyle,new Rectangle(n/2, n/2, this.Width-n, this.Height-n));
			}
			catch {}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			resizePanel();
			
			// Recomputes the fit zoom for the new size from the page's bitmap, using the same rule
			// as NavigateToPage, but sets the target straight to the fit.
			if (currentPage>0 && pages[currentPage-1].img!=null)
			{
				if (pages[currentPage-1].img.Width>pages[currentPage-1].img.Height && (pages[currentPage - 1].img.Height * (float)Width/ pages[currentPage - 1].img.Width) <= Height)
					zoomInterval = Width / (float)pages[currentPage-1].img.Width;
				else
					zoomInterval = Height / (float)pages[currentPage-1].img.Height;

				targetZoomFactor = zoomStart = zoomInterval;
				zoomInterval = zoomInterval /10;					
			}
			Invalidate();
		}

		/// <summary>
		/// Draws the bottom, left and right edges in the border colour and leaves the top edge,
		/// where the panel meets the control's top, open.
		/// </summary>
		private void PaintPanelEvent(object myObject, PaintEventArgs e)
		{
			//border
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), 0, panel1.Height - borderStyle.Width, Width, borderStyle.Width);
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), 0, 0, borderStyle.Width, panel1.Height);
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), panel1.Width - borderStyle.Width, 0, borderStyle.Width, panel1.Height);
		}

		private void PaintPanelPrintEvent(object sender, PaintEventArgs e)
		{
			//border
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), 0,panelPrint.Height - borderStyle.Width, Width, borderStyle.Width);
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), 0, 0, borderStyle.Width, panelPrint.Height);
			e.Graphics.FillRectangle(new SolidBrush(borderStyle.Color), panelPrint.Width - borderStyle.Width, 0, borderStyle.Width, panelPrint.Height);
		}

		private void printDocument_PrintPage (object sender, PrintPageEventArgs e)
		{
			try
			{
				//the following line fixes printing bug
				if (printCurrentPage > printEndPage) 
					printCurrentPage = printFirstPage;

				// Pages not yet viewed are rendered on demand; a page whose render failed is
				// skipped, and its sheet stays blank.
				if (!pages[printCurrentPage-1].loaded)
					LoadPage( printCurrentPage);

				if (pages[printCurrentPage-1].loaded)
				{
					Bitmap img = (Bitmap) pages[printCurrentPage-1].img;
                    
					float width  = img.Width;
					float height = img.Height;                    
					if (printFitPage)
					{
						//fit to page
						if (width * e.MarginBounds.Height > height * e.MarginBounds.Width)
						{
							height = height * (e.MarginBounds.Width / width);
							width  = e.MarginBounds.Width;
						}
						else
						{
							width  = width  * (e.MarginBounds.Height / height);
							height = e.MarginBounds.Height;
						}
					}
					else
					{
						//less than page, keep aspect ratio
						if (width * e.MarginBounds.Height > height * e.MarginBounds.Width)
						{
							// Without fitting, the image is only shrunk when it overflows the box,
							// never enlarged.
							if (width>e.MarginBounds.Width)
							{
								height = height * (e.MarginBounds.Width / width);
								width  = e.MarginBounds.Width;
							}
						}
						else
						{
							if (height>e.MarginBounds.Height)
							{
								width  = width  * (e.MarginBounds.Height / height);
								height = e.MarginBounds.Height;
							}
						}
						 
					}
					//center
					float x = e.MarginBounds.X + e.MarginBounds.Width/2 - width/2.0F ;
					float y = e.MarginBounds.Y + e.MarginBounds.Height/2 - height/2.0F ;

					RectangleF targetRect = new RectangleF(x, y, width, height);
					RectangleF imgRect = new RectangleF(0.0F, 0.0F, img.Width, img.Height);
	                        
					e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					e.Graphics.DrawImage(img,targetRect,imgRect,GraphicsUnit.Pixel);
				}
			}
			catch {}
            
			// Compares before incrementing: for the range 2..3 the first event prints page 2 and
			// continues, and the second prints page 3 and stops, leaving the counter at 4.
			e.HasMorePages = printCurrentPage++ < printEndPage;
		}
        
		/// <summary>
		/// Print a page
		/// </summary>
		/// <param name="fitPage">True to fit image to page</param>
		public void PrintPage(int firstPage, int endPage, bool fitPage)
		{
			// 0 for either bound means the current page.
			if (firstPage == 0)
				firstPage = currentPage;
			if (endPage == 0)
				endPage = currentPage;
			
			// Ranges outside 1..page count, or reversed, print nothing.
			if (firstPage >= 1 && endPage <= pages.Length && firstPage <= endPage)
			{
				this.printFitPage = fitPage;
				this.printFirstPage = firstPage;
				this.printEndPage = endPage;
				printCurrentPage = printFirstPage;

				// The document goes to a maximised preview window, and printing happens from that
				// window.
				PrintPreviewDialog p = new PrintPreviewDialog();
				p.UseAntiAlias = true;
				p.Document = printDocument;
				p.PrintPreviewControl.UseAntiAlias = true;
				p.WindowState = FormWindowState.Maximized;

				p.ShowDialog();
			}				   
		}

		/// <summary>
		/// Shows print dialog
		/// </summary>
		/// <param name="extra"> False to skip program custom controls</param>
		public DialogResult PrintShowDialog(bool extra)
		{
			// Offers pages 1 through the page count, then copies the user's choice into
			// printFirstPage and printEndPage for a later PrintPage call.
			pd.AllowSomePages = currentPage > 0;
			pd.AllowCurrentPage = currentPage > 0;
			pd.PrinterSettings.FromPage = 1;
			pd.PrinterSettings.ToPage = pages.Length;
			pd.UseEXDialog = extra;
			
			//ask for a confirmation, shows the print dialog and prints if confirmed
			DialogResult result = pd.ShowDialog();
			if (result == DialogResult.OK)
			{
				// Converts the dialog's range choice into a one-based inclusive page range.
				switch (pd.PrinterSettings.PrintRange)
				{
					case PrintRange.AllPages:
						printFirstPage = 1;
						printEndPage = pages.Length;
						break;
					case PrintRange.SomePages:
						printFirstPage = pd.PrinterSettings.FromPage;
						printEndPage = pd.PrinterSettings.ToPage;
						break;
					case PrintRange.CurrentPage:
						printFirstPage = printEndPage = currentPage;
						break;
				}

				// Copies the chosen printer and options into the document that is printed.
				printDocument.PrinterSettings = pd.PrinterSettings;
			}
			return result;
		}

		/// <summary>
		/// Calls a redraw
		/// </summary>
		private void RefreshCanvas()
		{
			Invalidate();
		}

		/// <summary>
		/// Rejusts panel coordenates
		/// </summary>
		private void resizePanel()
		{
			// Parks the panel fully above the top edge, centred horizontally;
			// TimerPanelEventProcessor slides it down from there.
			panel1.Top = -panel1.Height;
			panel1.Left = Width/2 - panel1.Width/2;
		}

		/// <summary>
		/// Rotates an image to the left (-90 degrees)
		/// </summary>
		/// <param name="pageNumber"></param>
		public void RotateToTheLeft(int pageNumber)
		{
			if (pageNumber > 0 && pageNumber <= pages.Length)
			{
				pagePic p = pages[pageNumber-1];
				// Only the target changes; the angle keeps accumulating (for example -450), and
				// makeRotatedImage reduces it with modulo 360.
				p.targetRotationAngle = p.targetRotationAngle - 90;
			}
		}

		/// <summary>
		/// Rotates an image to the right (90 degrees)
		/// </summary>
		/// <param name="pageNumber"></param>
		public void RotateToTheRight(int pageNumber)
		{
			if (pageNumber > 0 && pageNumber <= pages.Length)
			{
				pagePic p = pages[pageNumber-1];
				// Adds a quarter turn to the target angle; timerZoom_Tick animates the turn.
				p.targetRotationAngle = p.targetRotationAngle + 90;
			}
		}

		/// <summary>
		/// Define an image to the page
		/// </summary>
		/// <param name="bm"></param>
		/// <param name="page"></param>
		public void setImage(System.Drawing.Image bm, int page)
		{
			// page is one-based; pages beyond the array are ignored.
			if (pages != null && pages.Length>= page)
			{
				if (pages[page-1]==null)
					pages[page-1] = new pagePic();
				
				// Draws the source into a new premultiplied 32-bit bitmap, so the caller can
				// dispose its image afterwards, as LoadPage does.
				pages[page-1].img = new Bitmap(bm.Width, bm.Height, PixelFormat.Format32bppPArgb);
				Graphics dest_gr = Graphics.FromImage(pages[page-1].img);

				dest_gr.DrawImage(bm,0,0,bm.Width, bm.Height);
				dest_gr.Dispose();
				dest_gr = null;

				pages[page-1].loaded = true;
				// The page's real size is now known, so its rotated copy is rebuilt and the row is
				// laid out again to shift its neighbours.
				makeRotatedImage(page-1);
				distributePages();

				timerZoom.Enabled = true; //re-anables the zoom time in order to keep image quality
				Invalidate();
				// Pumps messages so the new page appears before a caller's long loop continues.
				Application.DoEvents();			
			}
		}

		private void timerLoadVisiblePage_Tick(object sender, EventArgs e)
		{
			if (pages!=null)
			{
				// Renders the first unloaded page that was on screen at the last paint or lies
				// within one page of the current page, and only one per tick.
				for (int i = 1; i <= maxPages; i++)
				{
					if (!pages[i-1].loaded)
					{
						if (pages[i-1].mustLoad || Math.Abs (i - currentPage) < 2)
						{
							LoadPage (i);
							Invalidate();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Process the tasks of showing/hiding the top menu
		/// </summary>
		/// <param name="myObject"></param>
		/// <param name="myEventArgs"></param>
		private void TimerPanelEventProcessor(Object myObject,EventArgs myEventArgs) 
		{
			int marginHeight = innerMargin;
            
			if (popUpPanel)
			{
				// Slides down one pixel per tick to innerMargin; hiding stops with the border
				// width still showing, so a 30-pixel panel with a 1-pixel border rests at -29.
				if (panel1.Top < marginHeight)
					panel1.Top++;
				else
					timerPanel.Stop();
			}
			else
			{
				if (panel1.Top > -panel1.Height+(int)borderStyle.Width)
					panel1.Top--;
				else
					timerPanel.Stop();
			}
		}

		private void timerZoom_Tick(object sender, EventArgs e)
		{
			bool mustRefresh = false;

			if (pages!=null)
			{
				//zoom animation
				if (Math.Abs(targetZoomFactor - zoomFactor) > zoomInterval / 10)
				{
					if (quickZoom)
						zoomFactor = targetZoomFactor;
					else
						zoomFactor += (targetZoomFactor - zoomFactor) / 5;

					// Clamps the zoom between one step (a tenth of the fit) and 90, and clamps the
					// target with it so the animation stops there.
					if (zoomFactor < zoomInterval)
						zoomFactor = targetZoomFactor = zoomInterval;
					else if (zoomFactor > 90)
						targetZoomFactor = zoomFactor = 90;

					mustRefresh = true;
				}

				//move
				if (Math.Abs(targetCanvasX - canvasX) > 1)
				{
					// Pans by a fifth of the remaining distance, or jumps when quickScroll is set;
					// differences of 1 unit or less count as settled.
					if (quickScroll)
						canvasX = targetCanvasX;
					else
						canvasX += (targetCanvasX - canvasX) / 5;

					mustRefresh = true;
				}

				if (Math.Abs(targetCanvasY - canvasY) > 1)
				{
					if (quickScroll)
						canvasY = targetCanvasY;
					else
						canvasY += (targetCanvasY - canvasY) / 5;

					mustRefresh = true;
				}

				//life

				for (int i = 0; i < pages.Length; i++)
				{
					if (pages[i] != null)
					{
						//rotation
						if (pages[i].rotationAngle != pages[i].targetRotationAngle)
						{
							if (quickRotate)
								pages[i].rotationAngle = pages[i].targetRotationAngle;
							else
							{
								// Eases the angle by a fifth and snaps the last degree; each step
								// rebuilds the rotated copy and the layout, since a turning page
								// changes its box.
								if (Math.Abs(pages[i].targetRotationAngle-pages[i].rotationAngle)>1)
									pages[i].rotationAngle += (pages[i].targetRotationAngle - pages[i].rotationAngle) / 5;
								else
									pages[i].rotationAngle = pages[i].targetRotationAngle;
							}

							//makes a image with same quality
							makeRotatedImage(i);
							distributePages();

							mustRefresh = true;
						}

						//life to image
						if (++pages[i].lifeTime < 10)
							mustRefresh = true;
					}
				}

				//true to activate anti alias, false for normal draw
				if (mustRefresh)
				{
					changes = true;
					doZoom();
				}
				else if (changes)
				{
					// One extra repaint after motion stops, now at full interpolation quality.
					changes = false;
					doZoom();
				}
				
				Application.DoEvents();
			}
		}

		private void togglePrintingOptions(bool va)
		{
			// btPrint.Left is relative to panel1, so panel1's left edge is added to place the
			// pop-up under the button in control coordinates, 2 pixels further left.
			int tempWidth= panel1.Left-2;

			panelPrint.Location = new Point(tempWidth+btPrint.Left, btPrint.Top+btPrint.Height+3);
			panelPrint.Visible = va;
		}

		/// <summary>
		/// Adjust zoom to fit all the page
		/// </summary>
		public void ZoomFit()
		{
			ZoomToCurrentPage();
			// Fit zoom minus two steps; with a fit of 0.5 and a step of 0.05 the target is 0.4.
			targetZoomFactor = zoomStart - (zoomInterval*2);
		}

		/// <summary>
		/// Adjust zoom and scroll view to fit the current page
		/// </summary>
		public void ZoomToCurrentPage() 
		{
			// Recentres the current page and resets the zoom targets the way NavigateToPage does.
			NavigateToPage(currentPage);
		}
	}
}
