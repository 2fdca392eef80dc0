using System;
using System.Linq;
using System.Windows.Forms;
using DravoTec.WinForms.Statistical;
using DravoTec.WinForms;
using System.Drawing;
using SysaVo.WebForms;
using DravoTec.WinForms.Adornments;


namespace LorriRa
{
    /// <summary>
    /// This class, GraphicsClassBase, holds the data and labels of a DravoTec.WinForms.Chart and provides
    /// methods operating on, or otherwise affecting the chart, written to ensure
    /// correct appearance in both color and black/white formats.
    /// </summary>
    public class GraphicsClassBase
    {
        private const int EditCommandId = 29474;   // id of the command holding the chart's context menu items

        private Chart chart1;           // the chart object

        // labels, titles and attributes
        bool bw_flag;                   // indicates black-white appearance of the chart 
        private string title;           // the chart title
        private string xLabel;          // the xaxis label
        private string yLabel;          // the yaxis label

        // data arrays used to fill the chart
        public string[] Names;          // array containing the Names of the series
        public string[] Observations;   // observation strings, name of data file, used to remove this from the context menu
        public Object[] objVarNames;          // array containing the Names of the series as an Object[]
        public Object[] objObsStrings;   // observation strings as an Object[], name of data file, used to remove this from the context menu
        public Object[] objYData;       // array containing the arrays of Y data values for each of the chart sets
        public Object[] objXData;       // array containing the arrays of X data values for sets with X data
        public Object[] objDxyData;     // array containing the arrays of Delta X Y data values for sets with DXY data

        private Object[] objData;       // array read from data file and transformed into Object[nBins]
		private Object[] Lines;			// array read from data file and transformed into Object[nBins]
        private Object[] NDData;        // normal distribution data transformed into Object[nBins]
        private double[] XData;         // array read from data file in order to fit a normal distribution
        private double[] YData;         // array read from data file and transformed into double[nBins]
        private double[] ZData;         // normal distribution data transformed into double[nBins]
        private int nBins;              // number of bins used with data distribution histogram

        // constructors

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary> 
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="yLabel">a string containing a label for the Y axis</param> 
        /// <param name="newobjYarray">an Object[] array containing the series data</param>
        public GraphicsClassBase(string title, string yLabel,
                                 Object[] newobjYarray)
        {
            this.chart1 = new Chart();                       // no chart is passed, so one is created here

            setTitle(this.chart1, title);                    // the chart title

            setYLabel(this.chart1, yLabel);                  // Y-axis label

            setVarNames(this.chart1, Names);					 // the name of the series to be charted           

            setObjYdata(this.chart1, newobjYarray);           // Object[] containing data to be charted 
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary> 
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="yLabel">a string containing a label for the Y axis</param> 
        /// <param name="Names">an array of strings containing a the names of the Y-axis data series</param>
        /// <param name="newobjYarray">an Object[] array containing the Y-axis data</param>
        /// <param name="newobjDXYarray">an Object[] array containing the DXY Y-axis data</param>
                 public GraphicsClassBase(string title, string yLabel,
                                 string[] Names, Object[] newobjYarray, Object[] newobjDXYarray)
        {
            this.chart1 = new Chart();                       // no chart is passed, so one is created here

            setTitle(this.chart1, title);                    // the chart title

            setYLabel(this.chart1, yLabel);                  // Y-axis label

            setVarNames(this.chart1, Names);					 // the name of the series to be charted           

            setObjYdata(this.chart1, newobjYarray);           // Object[] containing data to be charted 

            setObjDXYdata(this.chart1, newobjDXYarray);       // Object[] containing DXY data
        }

        // constructors

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart, Y-axis only
        /// </summary> 
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="newobjYarray">an Object[] array containing the series data</param>
        public GraphicsClassBase(Chart chart1, string title,
                                 Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setObjYdata(chart1, newobjYarray);           // Object[] containing data to be charted 
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass, Y-axis only
        /// </summary> 
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="Names">the Y-axis names of the series</param>
        /// <param name="newobjYarray">an Object[] array containing the series data</param>
        public GraphicsClassBase(Chart chart1, string title,
                                 string[] Names, Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setVarNames(chart1, Names);					 // the name of the series to be charted           

            setObjYdata(chart1, newobjYarray);           // Object[] containing data to be charted 
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart.
        /// </summary> 
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="yLabel">a string containing a label for the Y axis</param> 
        /// <param name="Names">the Y-axis names of the series</param>
        /// <param name="newobjYarray">an Object[] array containing the series data</param>
        public GraphicsClassBase(Chart chart1, string title, string yLabel,
                                 string[] Names, Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setYLabel(chart1, yLabel);                  // Y-axis label

            setVarNames(chart1, Names);					 // the name of the series to be charted           

            setObjYdata(chart1, newobjYarray);           // Object[] containing data to be charted 
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary> 
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="Names">the Y-axis names of the series</param>
        /// <param name="newobjYarray">an Object[] array containing the Y-axis data</param>
        /// <param name="newobjDXYarray">an Object[] array containing the DXY Y-axis data</param>
        public GraphicsClassBase(Chart chart1, string title,
                                 string[] Names, Object[] newobjYarray, Object[] newobjDXYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title            

            setVarNames(chart1, Names);					 // the name of the series to be charted           

            setObjYdata(chart1, newobjYarray);           // Object[] containing data to be charted 

            setObjDXYdata(chart1, newobjDXYarray);       // Object[] containing DXY data
        }
        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="Names">a string array containing the Y-axis names of the series</param>
        /// <param name="newobjYarray">an Object[] array containing the Y-axis data</param>
        /// <param name="newobjDXYarray">an Object[] array containing the DXY Y-axis data</param>
        public GraphicsClassBase(Chart chart1, string title, string yLabel,
                                 string[] Names, Object[] newobjYarray, Object[] newobjDXYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setYLabel(chart1, yLabel);                  // Y-axis label

            setVarNames(chart1, Names);					 // the name of the series to be charted           

            setObjYdata(chart1, newobjYarray);           // Object[] containing data to be charted 

            setObjDXYdata(chart1, newobjDXYarray);       // Object[] containing DXY data
        }

        /// <summary>
        /// Constructor for GraphicsClass chart containing the distribution of the
        /// values in objData.
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the char</param>
        /// <param name="objData">an Object[] array containing the data</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                 string[] Names, Object[] objData, bool bw_flag, bool curve_flag, int nBins)
        {
            this.chart1 = chart1;                       // the chart object passed in

            setVarNames(chart1, Names);                   // the names of the series
            setBW_flag(bw_flag);                          // black/white appearance
            this.nBins = nBins;                           // number of histogram bins

            setTitle(chart1, title, bw_flag);             // the chart title
            setXLabel(chart1, xLabel, bw_flag);           // X-axis label
            setYLabel(chart1, yLabel, bw_flag);           // Y-axis label

            // The array is stored as given, because passing an Object[] to a params Object[]
            // passes the array itself, not a one-element wrapper.
            LoadYValuesArray(objData);                    // array from Excel file, containing the data
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="xLabel">a string containing a label for the X axis</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="newobjXarray">an Object[] containing the X-axis values</param>
        /// <param name="newobjYarray">an Object[] containing the Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                  Object[] newobjXarray, Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setObjXdata(chart1, newobjXarray);           // the X axis data Objects

            setObjYdata(chart1, newobjYarray);           // the Y axis data Objects
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="xLabel">a string containing a label for the X axis</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="Names">an array of strings containing the Y-axis names of the series</param>
        /// <param name="newobjXarray">an array of Objects[] containing the X-axis values</param>
        /// <param name="newobjYarray">an array of Objects[] containing the Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                 string[] Names, Object[] newobjXarray, Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setVarNames(chart1, Names);                 // the name of the series to be charted

            setObjXdata(chart1, newobjXarray);           // the X axis data Objects

            setObjYdata(chart1, newobjYarray);           // the Y axis data Objects
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart. This version allows one to 
        /// read the data file and include the observation name as a separate string in the constructor
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="xLabel">a string containing a label for the X axis</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="newVarName">the name of the series</param>
        /// <param name="newObservations">an array of strings containing the observation name</param>
        /// <param name="newobjXarray">an array of Objects[] containing the X-axis values</param>
        /// <param name="newobjYarray">an array of Objects[] containing the Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                  string newVarName, string[] newObservations,
                                  Object[] newobjXarray, Object[] newobjYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setVarName(chart1, newVarName);               // the name of the series to be charted
            setObservationString(chart1, newObservations);   // the observation names needed to identify the data               

            setObjXdata(chart1, newobjXarray);           // the X axis data Objects

            setObjYdata(chart1, newobjYarray);           // the Y axis data Objects
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart. This version allows one to 
        /// read the data file and include a series of observation name as an array of string in the constructor
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="xLabel">a string containing a label for the X axis</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="newVarNames">an array of strings containing the Y-axis names of the series</param>
        /// <param name="newObsStrings">arrays of strings containing the observation names</param>
        /// <param name="newobjXarray">an array of Objects[] containing the X-axis values</param>
        /// <param name="newobjYarray">an array of Objects[] containing the Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                  string[] newVarNames, string[][] newObsStrings,
                                  Object[] newobjXarray, Object[] newobjYarray, bool bw_flag)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setVarNames(chart1, newVarNames);                 // the name of the series to be charted
			setObservationStrings (chart1, newObsStrings); // the observation names needed to identify the data               

			setObjXdata (chart1, newobjXarray);           // the X axis data Objects

			setObjYdata (chart1, newobjYarray);           // the Y axis data Objects
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart.
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param>
        /// <param name="xLabel">a string containing a label for the X axis</param>
        /// <param name="yLabel">a string containing a label for the Y axis</param>
        /// <param name="newobjXarray">an Object[] containing the X-axis values</param>
        /// <param name="newobjYarray">an Object[] containing the Y-axis values</param>
        /// <param name="newobjDXYarray">an Object[] containing the DXY Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                  Object[] newobjXarray, Object[] newobjYarray, Object[] newobjDXYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setObjXdata(chart1, newobjXarray);           // the X axis data Objects

            setObjYdata(chart1, newobjYarray);           // the Y axis data Objects

            setObjDXYdata(chart1, newobjDXYarray);       // the DXY data Objects
        }

        /// <summary>
        /// Constructor for "stripped" down GraphicsClass chart.
        /// </summary> 
        /// <param name="chart1">the chart object</param>
        /// <param name="title">a string containing a title for the chart</param> 
        /// <param name="xLabel">a string containing a label for the X axis</param> 
        /// <param name="yLabel">a string containing a label for the Y axis</param> 
        /// <param name="Names">an array of strings containing the Y-axis names of the series</param>
        /// <param name="newobjXarray">an Object[] array containing the X-axis values</param>
        /// <param name="newobjYarray">an Object[] array containing the Y-axis values</param>
        /// <param name="newobjDXYarray">an Object[] array containing the DXY Y-axis values</param>
        public GraphicsClassBase(Chart chart1, string title, string xLabel, string yLabel,
                                  string[] Names, Object[] newobjXarray, Object[] newobjYarray, Object[] newobjDXYarray)
        {
            this.chart1 = chart1;                       // the chart object passed in
            setTitle(chart1, title);                    // the chart title

            setXLabel(chart1, xLabel);                  // the xLabel;

            setYLabel(chart1, yLabel);                  // the yLabel

            setVarNames(chart1, Names);                 // the name of the series to be charted

            setObjXdata(chart1, newobjXarray);           // the X axis data Objects

            setObjYdata(chart1, newobjYarray);           // the Y axis data Objects

            setObjDXYdata(chart1, newobjDXYarray);       // the DXY data Objects
        }

        #region Non_Operational

        /// <summary>
        /// Exposes the stored chart field.
        /// </summary>
        public Chart Chart1
        {
            get { return chart1; }
        }

        private void InitializeDravoTecSkin()
        {
            TitleDockable td = new TitleDockable();

            // set the backgroung color of the Chart object
            GradientBackground grad = new GradientBackground();
            grad.ColorFrom = Color.FromArgb(163, 185, 209);
            grad.ColorTo = Color.FromArgb(247, 248, 252);
            grad.Type = GradientType.Diamond;
           
           
           
            chart1.ForeColor = System.Drawing.Color.Black;
            chart1.Background = grad;
            chart1.PlotAreaColor = Color.Transparent;
           
            chart1.Palette = "Nature Sky";
            chart1.ToolBar.Visible = false;
            chart1.ToolBar.Visible = true;
            chart1.Highlight.Enabled = false;
            chart1.LegendBox.Visible = true;
            chart1.LegendBox.ContentLayout = ContentLayout.Near;
            chart1.LegendBox.Dock = DockArea.Bottom;
        }
        #endregion

        /// <summary>
        /// Stores the data in objYData array
        /// </summary>
        /// <param name="objYData">data</param>
        public void LoadYValuesArray(params Object[] objYData)
        {
            this.objYData = objYData;
        }

        /// <summary>
        /// Stores the data in objXData array
        /// </summary>
        /// <param name="objXData">data</param>
        public void LoadXValuesArray(params Object[] objXData)
        {
            this.objXData = objXData;
        }

        /// <summary>
        /// sets the title according to the boolan value of bw_flag
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="newtitle">the value of the new title</param>
        /// <param name="bw_Flag">defines whether to use the black--white appearance</param>
        public void setTitle(Chart chart1, string newtitle, bool bw_Flag)
        {
            // Also keeps the text in Title. Titles[0] must already exist, because this method only
            // restyles it.
            this.Title = newtitle;

            if (bw_Flag)
            {
                chart1.Titles[0].Text = newtitle;
                chart1.Titles[0].Font = new System.Drawing.Font("Arial", 18, FontStyle.Bold);
                chart1.Titles[0].TextColor = System.Drawing.Color.Black;
            }
            else
            {
                chart1.Titles[0].Text = newtitle;
                chart1.Titles[0].Font = new System.Drawing.Font("Arial", 16, FontStyle.Bold);
                chart1.Titles[0].TextColor = System.Drawing.Color.Brown;
            }
        }
        /// <summary>
        /// sets the X-axis label according to the boolean value of bw_flag.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="newxLabel">the new label for the X-axis of the chart</param>
        /// <param name="bw_flag">defines whether to use the black--white appearance</param>
        public void setXLabel(Chart chart1, string newxLabel, bool bw_flag)
        {
            // The black-and-white branch also styles the tick labels and the axis line. The colour
            // branch changes only the axis title.
            if (bw_flag)
            {       // Black and White option
                chart1.AxisX.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
                chart1.AxisX.TextColor = Color.Black;
                chart1.AxisX.Title.Text = newxLabel;
                chart1.AxisX.Title.Font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
                chart1.AxisX.Title.TextColor = Color.Black;
                chart1.AxisX.Line.Color = Color.Black;
                chart1.AxisX.Line.Width = 2;
            }
            else
            {                           // Color option
                chart1.AxisX.Title.Text = newxLabel;
                chart1.AxisX.Title.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
            }
        }
        /// <summary>
        /// sets the Y-axis label according to the boolean value of bw_flag.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="newyLabel">the new label for the Y-axis of the chart</param>
        /// <param name="bw_flag">defines whether to use the black--white appearance</param>
        public void setYLabel(Chart chart1, string newyLabel, bool bw_flag)
        {
            if (bw_flag)
            {       // Black and White option
                chart1.AxisY.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
                chart1.AxisY.TextColor = Color.Black;
                chart1.AxisY.Title.Text = newyLabel;
                chart1.AxisY.Title.Font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
                chart1.AxisY.Title.TextColor = Color.Black;
                chart1.AxisY.Line.Color = Color.Black;
                chart1.AxisY.Line.Width = 2;
            }
            else
            {                           // Color option
                chart1.AxisY.Title.Text = newyLabel;
                chart1.AxisY.Title.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
            }
        }

        public void _setNames(Chart chart1, string[] newNames, int numSeries)
        {
        }

        /// <summary>
        /// sets the black/white flag to newBW_Flag value
        /// </summary>
        /// <param name="newBW_flag">value to be set</param>
        public void setBW_flag(bool newBW_flag)
        {
            this.bw_flag = newBW_flag;
        }

        /// <summary>
        /// sets the NDData array to newNDData
        /// </summary>
        /// <param name="newNDData">new array</param>
        public void setNDData(Object[] newNDData)
        {
            NDData = newNDData;
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string XLabel
        {
            get { return xLabel; }
            set { xLabel = value; }
        }

        public string YLabel
        {
            get { return yLabel; }
            set { yLabel = value; }
        }

        public Object[] DataArray
        {
            get { return this.objData; }
            set { this.objData = value; }
        }

        public string[] NamesArray
        { get { return Names; } set { Names = value; } }

        public bool BW_flags
        { get { return bw_flag; } set { bw_flag = value; } }

        public int Bins
        { get { return nBins; } set { nBins = value; } }

        public Object[] NdDataArray
        { get { return NDData; } set { NDData = value; } }

		public Object[] LinesArray
		{ get { return Lines; } set { Lines = value; } }


		/// <summary>
		/// Removes the first tick on either axis
		/// </summary>
		/// <param name="chart1">the Chart object to be fixed</param>
		public void RemoveZeroGridline(Chart chart1)
        {
            // Remove last gridline
            chart1.AxisX.Style = AxisStyles.TickFirstLabel;
            // Assigning the flag alone drops every other style bit on both axes. XORing the same
            // flag off then leaves no style flags set.
            chart1.AxisY.Style = AxisStyles.TickFirstLabel;

            chart1.AxisX.Style = chart1.AxisX.Style ^ AxisStyles.TickFirstLabel;
            chart1.AxisY.Style = chart1.AxisY.Style ^ AxisStyles.TickFirstLabel;
        }

        /// <summary>
        /// Stores the data in XData array
        /// </summary>
        /// <param name="XData">x-axis data</param>
        public void LoadXValuesArray(params double[] XData)
        {
            this.XData = XData;
        }

        /// <summary>
        /// Stores the data in YData array
        /// </summary>
        /// <param name="YData">y-axis data</param>
        public void LoadYValuesArray(params double[] YData)
        {
            this.YData = YData;
        }

        /// <summary>
        /// Stores the data in ZData array
        /// </summary>
        /// <param name="ZData">z-axis data</param>
        public void LoadZValuesArray(params double[] ZData)
        {
            this.ZData = ZData;
        }


        /// <summary>
        /// Modifies the precision of the major gridlines and precision of the labels for the yaxis of the input chart according to inputted range of data.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="range">the range (max-min) of the data; used to determine the fineness of the gridlines</param>
        public double ChangeYaxisPrecision(Chart chart1, double range)
        {
            // Pads the current axis span by 1/50 on each side before snapping, so a point on the
            // old limit is not drawn on the new axis edge.
            double actual_min = chart1.AxisY.Min - Math.Abs(chart1.AxisY.Max - chart1.AxisY.Min) / 50;
            double actual_max = chart1.AxisY.Max + Math.Abs(chart1.AxisY.Max - chart1.AxisY.Min) / 50; ;

            // Stays NaN only if no branch below sets it; the Small and Large helpers return
            // whatever Step the axis holds after them.
            double change_YAxis_Interval = double.NaN;

            // Ranges below 0.0001 and above 8000000 go to fixed tables; everything in between uses
            // the search over step lists below.
            if (range < 0.0001)
            {
                change_YAxis_Interval = ChangeYaxisPrecisionSmall(chart1, range);
            }
            else if (range > 8000000)
            {
                change_YAxis_Interval = ChangeYaxisPrecisionLarge(chart1, range);
            }
            else     // normal range
            {
                if (range < 5)
                {
                    // Candidate steps in rising order. Because range is below 5 here and the last
                    // entry is 1.0, range / step is then below 5, so the search always stops
                    // inside the array.
                    double[] step = new double[21]
                    {  0.00001, 0.00002, 0.000025, 0.00005, 0.0001, 0.0002, 0.00025, 0.0005,
                        0.001, 0.002, 0.0025, 0.005, 0.01, 0.02, 0.025, 0.05, 0.1, 0.2, 0.25,
                        0.5, 1.0 };

                    int i = 0;
                    {
                        // Takes the first step that gives fewer than 7 intervals. For range 3:
                        // 3/0.25 = 12 keeps going, 3/0.5 = 6 stops, so i = 19 and the step is 0.5.
                        while (range / step[i] >= 7)
                        {
                            i++;
                        }
                        change_YAxis_Interval = step[i];
                    }

                    chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;

                    // Decimals follow the index into the step list. Each group of cases holds the
                    // steps that need that many decimals to print exactly, such as 0.000025 (index
                    // 2) with 6 and 0.25 (index 18) with 2.
                    switch (i)
                    {
                        case 2: chart1.AxisY.LabelsFormat.Decimals = 6; break;
                        case 0:
                        case 1:
                        case 3:
                        case 6: chart1.AxisY.LabelsFormat.Decimals = 5; break;
                        case 4:
                        case 5:
                        case 7:
                        case 10: chart1.AxisY.LabelsFormat.Decimals = 4; break;
                        case 8:
                        case 9:
                        case 11:
                        case 14: chart1.AxisY.LabelsFormat.Decimals = 3; break;
                        case 12:
                        case 13:
                        case 15:
                        case 18: chart1.AxisY.LabelsFormat.Decimals = 2; break;
                        case 16:
                        case 17:
                        case 19: chart1.AxisY.LabelsFormat.Decimals = 1; break;
                        // Only index 20 (step 1.0) reaches this case, and it needs no decimals.
                        default: chart1.AxisY.LabelsFormat.Decimals = 0; break;
                    }
                }
                else
                {
                    // Steps for ranges from 5 up to 8000000. At most 8000000 / 2000000 = 4
                    // intervals come from the last entry, so the search cannot run past it.
                    double[] step = new Double[26]
                        {1, 2, 4, 5, 10, 20, 25, 50, 100, 200, 250, 500, 1000, 2000, 2500, 5000, 10000, 20000, 25000, 50000,
                        100000, 200000, 250000, 500000, 1000000, 2000000};

                    int i = 0;
                    {
                        // Same search as above. For range 100: 100/10 = 10 keeps going, 100/20 = 5
                        // stops, so the step is 20.
                        while (range / step[i] >= 7)
                        {
                            i++;
                        }
                        change_YAxis_Interval = step[i];
                    }
                    chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                    chart1.AxisY.LabelsFormat.Decimals = 0;
                }
            }

            chart1.AxisY.Step = change_YAxis_Interval;

            // compute the bottom tick for the change_YAxis_Interval
            double bottom_Tick = 0.0;
            // Steps past the padded minimum, then backs off one step so the minimum stays below
            // the data. For padded minimum 3.068 and step 1 the walk goes 0, 1, 2, 3, 4, then
            // backs off to 3.
            if (actual_min > 0)
            {
                while (bottom_Tick < actual_min)
                {
                    bottom_Tick += change_YAxis_Interval;
                }
                bottom_Tick -= change_YAxis_Interval;
            }
            else
            {
                // For a minimum at or below zero, walking down stops at the first multiple that is
                // at or below the padded minimum, so no correction is needed.
                while (bottom_Tick > actual_min)
                {
                    bottom_Tick -= change_YAxis_Interval;
                }
            }
            chart1.AxisY.Min = bottom_Tick;

            // compute the top tick for the change_YAxis_Interval
            double top_Tick = 0.0;
            // For a maximum at or below zero, the walk goes one step past the padded maximum, so
            // it adds one step back to stay above the data.
            if (actual_max <= 0)
            {
                while (top_Tick > actual_max)
                {
                    top_Tick -= change_YAxis_Interval;
                }
                top_Tick += change_YAxis_Interval;
            }
            else
            {
                while (top_Tick < actual_max)
                {
                    top_Tick += change_YAxis_Interval;
                }
            }
            chart1.AxisY.Max = top_Tick;

            // return the value of the y axis interval 
            return change_YAxis_Interval;
        }

        /// <summary>
        /// Returns the change Y axis interval 
        /// </summary>
        /// <param name="chart1">chart 1</param>
        /// <param name="range">range</param>
        /// <returns>change Y axis interval</returns>
        public double ChangeYaxisPrecisionSmall(Chart chart1, double range)
        {
            // changes the y axis precision
            if (range < 0.00000000001)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 14;
                // For the tiniest ranges the step is a fifth of the range, which gives five
                // intervals. A range of exactly 0 gives a step of 0.
                chart1.AxisY.Step = range / 5.0;
                chart1.AxesStyle = AxesStyle.FlatFrame;
            }
            else if (range < 0.0000000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 12;
                chart1.AxisY.Step = 0.00000000005;
            }
            else if (range < 0.0000000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 12;
                chart1.AxisY.Step = 0.00000000025;
            }
            else if (range < 0.000000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 11;
                chart1.AxisY.Step = 0.0000000005;
            }
            else if (range < 0.00000002500)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 10;
                chart1.AxisY.Step = 0.0000000005;
            }
            else if (range < 0.00000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 10;
                chart1.AxisY.Step = 0.000000005;
            }
            else if (range < 0.00000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 9;
                chart1.AxisY.Step = 0.000000025;
            }
            else if (range < 0.0000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 9;
                chart1.AxisY.Step = 0.00000005;
            }
            else if (range < 0.0000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 8;
                chart1.AxisY.Step = 0.00000025;
            }
            else if (range < 0.000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 7;
                chart1.AxisY.Step = 0.0000005;
            }
            else if (range < 0.000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 7;
                chart1.AxisY.Step = 0.0000025;
            }
            else if (range < 0.00005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 6;
                chart1.AxisY.Step = 0.000005;
            }
            else if (range < 0.00025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 6;
                chart1.AxisY.Step = 0.000025;
            }
            else if (range < 0.0005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.00005;
            }
            else if (range < 0.0025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.00025;
            }
            else if (range < 0.005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.0005;
            }
            else if (range < 0.025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 4;
                chart1.AxisY.Step = 0.002;
            }
            else if (range < 0.05)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 4;
                chart1.AxisY.Step = 0.005;
            }
            else if (range < 0.1)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.01;
            }
            else if (range < 0.25)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.02;
            }
            else if (range < 0.500)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.05;
            }
            else if (range < 1.0)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 2;
                chart1.AxisY.Step = 0.1;
            }

            return (double)chart1.AxisY.Step;
        }

        /// <summary>
        /// Returns the change Y axis interval for large ranges
        /// </summary>
        /// <param name="chart1">chart 1</param>
        /// <param name="range">range</param>
        /// <returns>change Y axis interval</returns>
        public double ChangeYaxisPrecisionLarge(Chart chart1, double range)
        {
            // changes the y axis precision
            if (range < 1000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 200000;
            }
            else if (range < 2000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 250000;
            }
            else if (range >= 2000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                // Five equal intervals, whatever the magnitude.
                chart1.AxisY.Step = range / 5;
            }

            return (double)chart1.AxisY.Step;
        }

        /// <summary>
        /// changes the x axis precision
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="range">the range (max-min) of the data; used to determine the fineness of the gridlines</param>
        public void ChangeXaxisPrecision(Chart chart1, double range)
        {
            // Same banding as the Y-axis tables: thresholds rise, the first match wins, and each
            // band sets the label format, the decimals and a fixed step.
            if (range < 0.00000000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 15;
                chart1.AxisX.Step = range / 5.0;
                chart1.AxesStyle = AxesStyle.FlatFrame;
            }
            else if (range < 0.0000000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 12;
                chart1.AxisX.Step = 0.00000000005;
            }
            else if (range < 0.0000000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 12;
                chart1.AxisX.Step = 0.00000000025;
            }
            else if (range < 0.000000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 11;
                chart1.AxisX.Step = 0.0000000005;
            }
            else if (range < 0.00000002500)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 10;
                chart1.AxisX.Step = 0.0000000005;
            }
            else if (range < 0.00000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 10;
                chart1.AxisX.Step = 0.000000005;
            }
            else if (range < 0.00000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 9;
                chart1.AxisX.Step = 0.000000025;
            }
            else if (range < 0.0000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 9;
                chart1.AxisX.Step = 0.00000005;
            }
            else if (range < 0.0000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 8;
                chart1.AxisX.Step = 0.00000025;
            }
            else if (range < 0.000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 7;
                chart1.AxisX.Step = 0.0000005;
            }
            else if (range < 0.000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 7;
                chart1.AxisX.Step = 0.0000025;
            }
            else if (range < 0.00005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 6;
                chart1.AxisX.Step = 0.000005;
            }
            else if (range < 0.00025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 6;
                chart1.AxisX.Step = 0.000025;
            }
            else if (range < 0.0005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.00005;
            }
            else if (range < 0.0025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.00025;
            }
            else if (range < 0.005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.0005;
            }
            else if (range < 0.025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 4;
                chart1.AxisX.Step = 0.002;
            }
            else if (range < 0.05)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 4;
                chart1.AxisX.Step = 0.005;
            }
            else if (range < 0.1)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.01;
            }
            else if (range < 0.25)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.02;
            }
            else if (range < 0.500)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.05;
            }
            else if (range < 1)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 2;
                chart1.AxisX.Step = 0.1;
            }
            else if (range < 2.5)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 2;
                chart1.AxisX.Step = 0.2;
            }
            else if (range < 5)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 2;
                chart1.AxisX.Step = 0.5;
            }
            else if (range < 20)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 1;
            }
            else if (range < 50)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 5;
            }
            else if (range < 101)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10;
            }
            else if (range < 220)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20;
            }
            else if (range < 500)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 25;
            }
            else if (range < 2000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 100;
            }
            else if (range < 20000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 1000;
            }
            else if (range < 100000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10000;
            }
            else if (range < 200000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20000;
            }
            else if (range < 500000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 50000;
            }
            else if (range < 800000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 80000;
            }
            else if (range < 1000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 100000;
            }
            else if (range > 100000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = range / 10;
            }
        }

        /// <summary>
        /// changes the x axis precision for Index plots
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="range">the range (max-min) of the data; used to determine the fineness of the gridlines</param>
        public void ChangeXaxisIndexPlotPrecision(Chart chart1, double range)
        {
            // Index positions are whole numbers, so decimals are always 0. Each step keeps the
            // axis at about 20 ticks or fewer. For range 150 the step is 10, which gives 15 ticks.
            if (range < 21)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 1;
            }
            else if (range < 41)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2;
            }
            else if (range < 61)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 3;
            }
            else if (range < 81)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 4;
            }
            else if (range < 101)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 5;
            }
            else if (range < 201)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10;
            }
            else if (range < 401)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20;
            }
            else if (range < 1001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 50;
            }
            else if (range < 2001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 100;
            }
            else if (range < 5001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 250;
            }
            else if (range < 20001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 1000;
            }
            else if (range < 50001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2500;
            }
            else if (range < 200001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10000;
            }
            else
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20000;
            }
        }

        /// <summary>
        /// Replaces the built-in legend entries with one custom entry per name. With no names,
        /// nothing is changed.
        /// </summary>
        public void Build_Custom_Legend_Box(Chart chart1)
        {
            if (Names == null)
            {
                return;
            }

            int num_customItems = Names.Length;


            CustomLegendItem[] customItems = new CustomLegendItem[num_customItems];
            for (int i = 0; i < (num_customItems); i++)
            {
                // Hides the built-in item at the same index i, so each series shows only its
                // custom text.
                chart1.LegendBox.ItemAttributes[chart1.Series, i].Visible = false;

                customItems[i] = new CustomLegendItem();
                customItems[i].Text = Names[i];
                // A transparent colour means the entry shows text only and no coloured marker.
                customItems[i].Color = System.Drawing.Color.Transparent;
                customItems[i].MarkerShape = MarkerShape.Rect;
                chart1.LegendBox.CustomItems.Add(customItems[i]);
            }



        }

        #region Context_Menu_Insert

        /// <summary>
        /// Removes items from the chart's context menu to make room
        /// for inserting new context menu items
        /// </summary>
        /// <param name="chart1">the chart</param>
        public void Context_Menu_Setup(Chart chart1)
        {
            // make room for custom drawn context menu items
            chart1.Commands[EditCommandId].SubCommands.RemoveAt(4);
            // Runs after the first RemoveAt has shifted later items down one place, so it removes
            // the item that was at index 8 before this method ran. Swapping the two calls would
            // remove different items.
            chart1.Commands[EditCommandId].SubCommands.RemoveAt(7);
        }

        /// <summary>
        /// Adds a toggle list item to the chart's context menus
        /// </summary>
        /// <param name="chart1">the chart</param>
        /// <param name="id_Number">an int value indicating the id number of newCommand</param>
        /// <param name="insertAt">an int value indicating the index at which to add the newCommand</param>
        /// <param name="text">a string containing the text of newCommand</param>
        /// <param name="newCommand">a Command object</param>
        public void Add_TwoState_Context_Menu_Item(Chart chart1, int id_Number, int insertAt,
                                                   string text, ref SysaVo.WebForms.Command newCommand)
        {
            newCommand = new SysaVo.WebForms.Command(id_Number);
            newCommand.Text = text;
            newCommand.Checked = false;
            // The |= keeps any style bits the new Command already had and adds the toggle and
            // list-item behaviour.
            newCommand.Style |= CommandStyles.TwoState | CommandStyles.ListItem;
            newCommand.Enabled = true;

            // add the new command to the commands collection
            chart1.Commands.Add(newCommand);

            // now add it to the context menu
            chart1.Commands[EditCommandId].SubCommands.Insert(insertAt, newCommand.ID);
        }

        /// <summary>
        /// Adds a separator bar to the chart's context menu
        /// </summary>
        /// <param name="chart1">the chart</param>
        /// <param name="insertAt">an int value indicating the index at which to add the separator</param>
        public void Add_Context_Menu_Separator(Chart chart1, int insertAt)
        {
            // An entry of -1 in the sub-command list is used as the separator bar.
            chart1.Commands[EditCommandId].SubCommands.Insert(insertAt, -1);
        }

        /// <summary>
        /// Adds a text only item to the chart's context menu
        /// </summary>
        /// <param name="chart1">the chart</param>
        /// <param name="id_Number">an int value indicating the id number of newCommand</param>
        /// <param name="insertAt">an int value indicating the index at which to add the newCommand</param>
        /// <param name="text">a string containing the text of newCommand</param>
        /// <param name="newCommand">a Command object</param>
        public void Add_Text_Only_Context_Menu_Item(Chart chart1, int id_Number, int insertAt,
                                                    string text, ref SysaVo.WebForms.Command newCommand)
        {
            newCommand = new SysaVo.WebForms.Command(id_Number);
            newCommand.Text = text;
            newCommand.Checked = false;
            // Plain assignment, unlike the two-state version, so only the list-item style is set.
            newCommand.Style = CommandStyles.ListItem;
            newCommand.Enabled = true;

            // add the new command to the commands collection
            chart1.Commands.Add(newCommand);

            // now add it to the context menu
            chart1.Commands[EditCommandId].SubCommands.Insert(insertAt, newCommand.ID);
        }

        #endregion

        #region Non_operational

        /// <summary>
        /// sets the title of the chart to newtitle in brown with arial font of size 16
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="newtitle">the value of the new title</param>
        private void setTitle(Chart chart1, string newtitle)
        {
            // Adds a new title each call, but styles only Titles[0]. When earlier titles exist,
            // the new text is added while the first title is the one restyled.
            chart1.Titles.Add(
            new DravoTec.WinForms.TitleDockable(newtitle));

            chart1.Titles[0].Font = new Font("Arial", 16, FontStyle.Bold);
            chart1.Titles[0].TextColor = System.Drawing.Color.Brown;
        }


        /// <summary>
        /// Sets X-axis label in chart1 to newxLabel and formats it
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="newxLabel">the new label for the X-axis of the chart</param>
        public void setXLabel(Chart chart1, string newxLabel)
        {
            chart1.AxisX.Title.Text = newxLabel;
            chart1.AxisX.Title.Font = new Font("Arial", 12, FontStyle.Bold);
        }

        private void setYLabel(Chart chart1, string newyLabel)
        {
            chart1.AxisY.Title.Text = newyLabel;
            chart1.AxisY.Title.Font = new Font("Arial", 12, FontStyle.Bold);
        }

        private void setVarName(Chart chart1, string varName)
        {
            if (varName != null)
            {
                Names = new string[1];
                Names[0] = varName;
            }
        }

        private void setVarNames(Chart chart1, string[] newNames)
        {
            if (newNames != null)
            {
                // Copies the names, so later changes to the caller's array do not reach Names. A
                // null argument leaves the previous Names in place.
                Names = new string[newNames.GetLength(0)];
                for (int i = 0; i < newNames.GetLength(0); i++)
                {
                    Names[i] = newNames[i];
                }
            }
        }

        private void setObjXdata(Chart chart1, Object[] newObjXarray)
        {
            if (newObjXarray != null)
            {
                // Copies only the outer array; the inner data arrays are still shared with the
                // caller. A null argument keeps the previous data.
                this.objXData = new Object[newObjXarray.GetLength(0)];
                for (int i = 0; i < newObjXarray.GetLength(0); i++)
                {
                    this.objXData[i] = newObjXarray[i];
                }
            }
        }

        private void setObjYdata(Chart chart1, Object[] newObjYarray)
        {
            if (newObjYarray != null)
            {
                this.objYData = new Object[newObjYarray.GetLength(0)];
                for (int i = 0; i < newObjYarray.GetLength(0); i++)
                {
                    this.objYData[i] = newObjYarray[i];
                }
            }
        }

        private void setObjDXYdata(Chart chart1, Object[] newObjDXYarray)
        {
            if (newObjDXYarray != null)
            {
                this.objDxyData = new Object[newObjDXYarray.GetLength(0)];

                for (int i = 0; i < newObjDXYarray.GetLength(0); i++)
                {
                    this.objDxyData[i] = newObjDXYarray[i];
                }
            }
        }

        private void setObservationString(Chart chart1, string[] newObservations)
        {
            if (newObservations != null)
            {
                // Wraps the single observation array as element 0, so objObsStrings has the same
                // one-entry-per-series shape as the multi-series setter.
                objObsStrings = new Object[1];
                objObsStrings[0] = newObservations;
                Observations = newObservations;
            }
        }

        private void setObservationStrings(Chart chart1, Object[] newobjObsarray)
        {
            if (newobjObsarray != null)
            {
                this.objObsStrings = new Object[newobjObsarray.GetLength(0)];
                for (int i = 0; i < newobjObsarray.GetLength(0); i++)
                {
                    this.objObsStrings[i] = newobjObsarray[i];
                }
            }
        }
        #endregion



        /// <summary>
        /// Sets the style of the y-axis so that its ends are shown.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        public void SetYaxisShowEnds(Chart chart1)
        {
            // this function sets y axis to show its ends
            chart1.AxisY.Style = DravoTec.WinForms.AxisStyles.ShowEnds;
        }

        public void SetXaxisShowEnds(Chart chart1)
        {
            // this function sets x axis to show its ends
            chart1.AxisX.Style = DravoTec.WinForms.AxisStyles.ShowEnds;
        }

        public double AdjustSetYaxisRange(Chart chart1, double minY, double maxY)
        {
            // Widens the span by 1/40 on each side. The 0.00001 term keeps Min below Max when minY
            // equals maxY. For 0 and 40: epsilon is 1.00001, the axis runs from -1.00001 to
            // 41.00001, and 42.00002 is returned.
            double epsilon = (maxY - minY) / 40 + 0.00001;

            chart1.AxisY.Max = maxY + epsilon;
            chart1.AxisY.Min = minY - epsilon;
            return ((double)chart1.AxisY.Max - (double)chart1.AxisY.Min);
        }

        public double AdjustSetXaxisRange(Chart chart1, double minX, double maxX)
        {
            // Same padding as the Y-axis version. The return value is the padded span, not the
            // data range.
            double epsilon = (maxX - minX) / 40 + 0.00001;

            chart1.AxisX.Max = maxX + epsilon;
            chart1.AxisX.Min = minX - epsilon;
            return ((double)chart1.AxisX.Max - (double)chart1.AxisX.Min);
        }

        #region Set_Min_and_Max

        public void SetXmin (Chart chart1, double newMinX) {
			chart1.AxisX.Min = newMinX;
		}

        public void SetXmax (Chart chart1, double newMaxX) {
			chart1.AxisX.Max = newMaxX;
		}

        public void SetYmin (Chart chart1, double newMinY) {
			chart1.AxisY.Min = newMinY;
		}

        public void SetYmax (Chart chart1, double newMaxY) {
			chart1.AxisY.Max = newMaxY;
		}
        #endregion

        /// <summary>
        /// Modifies the precision of the major gridlines and precision of the labels for the yaxis of the input chart according to inputted range of data.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="range">the range (max-min) of the data; used to determine the fineness of the gridlines</param>
        public void SetYaxisPrecision(Chart chart1, double range)
        {        // changes the axis interval ----------------------
            // Thresholds rise and the first match wins. Unlike the Change* tables, this covers
            // every range up to 20000000 and above, so some branch always sets the step.
            if (range < 0.00000000001)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 14;
                // Five equal intervals for near-zero ranges. The FlatFrame style is set only in this
                // branch and is not undone by the others.
                chart1.AxisY.Step = range / 5.0;
                chart1.AxesStyle = AxesStyle.FlatFrame;
            }
            else if (range < 0.0000000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 12;
                chart1.AxisY.Step = 0.00000000005;
            }
            else if (range < 0.0000000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 12;
                chart1.AxisY.Step = 0.00000000025;
            }
            else if (range < 0.000000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 11;
                chart1.AxisY.Step = 0.0000000005;
            }
            else if (range < 0.00000002500)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 10;
                chart1.AxisY.Step = 0.0000000005;
            }
            else if (range < 0.00000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 10;
                chart1.AxisY.Step = 0.000000005;
            }
            else if (range < 0.00000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 9;
                chart1.AxisY.Step = 0.000000025;
            }
            else if (range < 0.0000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 9;
                chart1.AxisY.Step = 0.00000005;
            }
            else if (range < 0.0000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 8;
                chart1.AxisY.Step = 0.00000025;
            }
            else if (range < 0.000005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 7;
                chart1.AxisY.Step = 0.0000005;
            }
            else if (range < 0.000025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 7;
                chart1.AxisY.Step = 0.0000025;
            }
            else if (range < 0.00005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 6;
                chart1.AxisY.Step = 0.000005;
            }
            else if (range < 0.00025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 6;
                chart1.AxisY.Step = 0.000025;
            }
            else if (range < 0.0005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.00005;
            }
            else if (range < 0.0025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.00025;
            }
            else if (range < 0.005)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 5;
                chart1.AxisY.Step = 0.0005;
            }
            else if (range < 0.025)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 4;
                chart1.AxisY.Step = 0.002;
            }
            else if (range < 0.050)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 4;
                chart1.AxisY.Step = 0.005;
            }
            else if (range < 0.1)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.01;
            }
            else if (range < 0.25)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.02;
            }
            else if (range < 0.50)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 3;
                chart1.AxisY.Step = 0.05;
            }
            else if (range < 1.0)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 2;
                chart1.AxisY.Step = 0.1;
            }
            else if (range < 1.5)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 1;
                chart1.AxisY.Step = 0.2;
            }

            else if (range < 2.5)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 1;
                chart1.AxisY.Step = 0.3;
            }
            else if (range < 4)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 1;
                chart1.AxisY.Step = 0.5;
            }
            else if (range < 5)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 1;
                chart1.AxisY.Step = 0.6;
            }
            else if (range < 8)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 1;
            }
            else if (range < 15)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 2;
            }
            else if (range < 25)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 3;
            }
            else if (range < 30)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 4;
            }
            else if (range < 40)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 5;
            }
            else if (range < 60)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 8;
            }
            else if (range < 80)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 10;
            }
            else if (range < 160)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 20;
            }
            else if (range < 200)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 25;
            }
            else if (range < 250)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 30;
            }
            else if (range < 400)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 50;
            }
            else if (range < 600)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 60;
            }
            else if (range < 800)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 100;
            }
            else if (range < 1600)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 200;
            }
            else if (range < 2000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 250;
            }
            else if (range < 3000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 400;
            }
            else if (range < 4000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 500;
            }
            else if (range < 6000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 800;
            }
            else if (range < 8000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 1000;
            }
            else if (range < 16000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 2000;
            }
            else if (range < 20000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 2500;
            }
            else if (range < 30000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 4000;
            }
            else if (range < 40000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 5000;
            }
            else if (range < 60000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 8000;
            }
            else if (range < 80000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 10000;
            }
            else if (range < 160000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 20000;
            }
            else if (range < 600000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 80000;
            }
            else if (range < 800000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 100000;
            }
            else if (range < 2000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 250000;
            }
            else if (range < 2500000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 300000;
            }
            else if (range < 4000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 500000;
            }
            else if (range < 10000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 2000000;
            }
            else if (range < 20000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = 2500000;
            }
            else if (range >= 20000000)
            {
                chart1.AxisY.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisY.LabelsFormat.Decimals = 0;
                chart1.AxisY.Step = range / 5;
            }
        }

        /// <summary>
        /// Modifies the precision of the major gridlines and precision of the labels for the xaxis of the input chart according to inputted range of data.
        /// </summary>
        /// <param name="chart1">the Chart object</param>
        /// <param name="range">the range (max-min) of the data; used to determine the fineness of the gridlines</param>
        public void SetXaxisPrecision(Chart chart1, double range)
        {
            // Same bands and steps as SetYaxisPrecision, applied to the X axis.
            if (range < 0.00000000001)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 14;
                chart1.AxisX.Step = range / 5.0;
                chart1.AxesStyle = AxesStyle.FlatFrame;
            }
            else if (range < 0.0000000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 12;
                chart1.AxisX.Step = 0.00000000005;
            }
            else if (range < 0.0000000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 12;
                chart1.AxisX.Step = 0.00000000025;
            }
            else if (range < 0.000000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 11;
                chart1.AxisX.Step = 0.0000000005;
            }
            else if (range < 0.00000002500)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 10;
                chart1.AxisX.Step = 0.0000000005;
            }
            else if (range < 0.00000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 10;
                chart1.AxisX.Step = 0.000000005;
            }
            else if (range < 0.00000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 9;
                chart1.AxisX.Step = 0.000000025;
            }
            else if (range < 0.0000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 9;
                chart1.AxisX.Step = 0.00000005;
            }
            else if (range < 0.0000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 8;
                chart1.AxisX.Step = 0.00000025;
            }
            else if (range < 0.000005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 7;
                chart1.AxisX.Step = 0.0000005;
            }
            else if (range < 0.000025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 7;
                chart1.AxisX.Step = 0.0000025;
            }
            else if (range < 0.00005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 6;
                chart1.AxisX.Step = 0.000005;
            }
            else if (range < 0.00025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 6;
                chart1.AxisX.Step = 0.000025;
            }
            else if (range < 0.0005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.00005;
            }
            else if (range < 0.0025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.00025;
            }
            else if (range < 0.005)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 5;
                chart1.AxisX.Step = 0.0005;
            }
            else if (range < 0.025)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 4;
                chart1.AxisX.Step = 0.002;
            }
            else if (range < 0.050)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 4;
                chart1.AxisX.Step = 0.005;
            }
            else if (range < 0.1)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.01;
            }
            else if (range < 0.25)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.02;
            }
            else if (range < 0.50)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.05;
            }
            else if (range < 1.0)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 2;
                chart1.AxisX.Step = 0.1;
            }
            else if (range < 1.5)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.2;
            }

            else if (range < 2.5)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.3;
            }
            else if (range < 4)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.5;
            }
            else if (range < 5)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.6;
            }
            else if (range < 8)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 1;
            }
            else if (range < 15)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2;
            }
            else if (range < 25)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 3;
            }
            else if (range < 30)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 4;
            }
            else if (range < 40)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 5;
            }
            else if (range < 60)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 8;
            }
            else if (range < 80)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10;
            }
            else if (range < 160)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20;
            }
            else if (range < 200)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 25;
            }
            else if (range < 250)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 30;
            }
            else if (range < 400)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 50;
            }
            else if (range < 600)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 60;
            }
            else if (range < 800)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 100;
            }
            else if (range < 1600)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 200;
            }
            else if (range < 2000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 250;
            }
            else if (range < 3000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 400;
            }
            else if (range < 4000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 500;
            }
            else if (range < 6000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 800;
            }
            else if (range < 8000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 1000;
            }
            else if (range < 16000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2000;
            }
            else if (range < 20000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2500;
            }
            else if (range < 30000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 4000;
            }
            else if (range < 40000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 5000;
            }
            else if (range < 60000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 8000;
            }
            else if (range < 80000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 10000;
            }
            else if (range < 160000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 20000;
            }
            else if (range < 600000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 80000;
            }
            else if (range < 800000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 100000;
            }
            else if (range < 2000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 250000;
            }
            else if (range < 2500000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 300000;
            }
            else if (range < 4000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 500000;
            }
            else if (range < 10000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2000000;
            }
            else if (range < 20000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = 2500000;
            }
            else if (range >= 20000000)
            {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Currency;
                chart1.AxisX.LabelsFormat.Decimals = 0;
                chart1.AxisX.Step = range / 5;
            }
        }

        /// <summary>
        /// Changes the x axis for the histogram.
        /// </summary>
        /// <param name="stat1">the stat object</param>
        /// <param name="dataMin">the min value of the data in the chart</param>
        /// <param name="dataMax">the max value of the data in the chart</param>
        public double SetHistoXaxis (ref Statistics stat1, double dataMin, double dataMax) {
            stat1.Gallery.Histogram.DataMin = dataMin;
            stat1.Gallery.Histogram.DataMax = dataMax;

            // Returns the span after setting both histogram limits, so the caller can pass it to a
            // precision method.
            return (dataMax - dataMin);
        }

        /// <summary>
        /// Changes the x axis for the histogram
        /// </summary>
        /// <param name="stat1">the stat object</param>
        /// <param name="dataMin">the minimum value in dataset</param>
        /// <param name="dataMax">the maximum value in dataset</param>
        public void AdjustHistogramXaxis (ref Statistics stat1, double dataMin, double dataMax) {
			// Change LabelsFormat for X-axis
			double range = dataMax - dataMin;
			// Starting number of decimals, kept only for the zero-range case.
			int count = 2;
            // Ranges above 5 keep the library's default X-axis label format.
            if (range > 5) {
                // Do nothing
            }
            else {
                stat1.Gallery.Histogram.AxisX.LabelsFormat.Format = AxisFormat.Float;
                // A zero range gets 0.1 added on each side so the histogram has a non-empty span,
                // and the labels get 2 decimals.
                if (range == 0) {
                    stat1.Gallery.Histogram.DataMin = dataMin - 0.1;
                    stat1.Gallery.Histogram.DataMax = dataMax + 0.1;
                    stat1.Gallery.Histogram.AxisX.DataFormat.Decimals = count;
                    stat1.Gallery.Histogram.AxisX.LabelsFormat.Decimals = count;
                }
                else {
					count = 1;
					// Dividing by 2.5 and adding one decimal per factor of ten gives enough digits
					// for the bins. For range 0.3: 0.12 becomes 1.2 after one pass, so 2 decimals.
					// For range 4: 1.6 needs no pass, so 1 decimal.
					range /= 2.5;
                    while (range < 1) {
                        range *= 10;
                        count++;
                    }
                    stat1.Gallery.Histogram.AxisX.DataFormat.Decimals = count;
                    stat1.Gallery.Histogram.AxisX.LabelsFormat.Decimals = count;
                }
            }
        }

        /// <summary>
        /// Changes the x axis binning for the curve_goodness_of_fit graph
        /// </summary>
        /// <param name="chart1">the chart object</param>
        /// <param name="range">the x axis range</param>
        public void SetGOF_XaxisPrecision (Chart chart1, double range) {
			// Below 0.02 and from 5 upward this uses the general X-axis table; only the bands in
			// between use the steps set here.
			if (range < 0.02) {
                SetXaxisPrecision(chart1, range);
            }
            else if (range < 0.04) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 3;
                chart1.AxisX.Step = 0.005;
            }
            else if (range < 0.65) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 2;
                chart1.AxisX.Step = 0.05;
            }
            else if (range < 0.9) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.1;
            }
            else if (range < 1.5) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.2;
            }
            else if (range < 2.5) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.3;
            }
            else if (range < 4) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.5;
            }
            else if (range < 5) {
                chart1.AxisX.LabelsFormat.Format = AxisFormat.Number;
                chart1.AxisX.LabelsFormat.Decimals = 1;
                chart1.AxisX.Step = 0.6;
            }
            else {
                SetXaxisPrecision(chart1, range);
            }
        }

        /// <summary>
        /// Builds custom Interactive Study
        /// </summary>
        /// <param name="id">the id of the study</param>
        /// <param name="text">the text label of the study</param>
        /// <returns>the Interactive Study</returns>
        public StudyCustom Build_StudyCustom_Title (int id, string text) {
            // Title in Legend for curve band
            StudyCustom cs1 = new StudyCustom(id, text);
            // A bold, non-indented heading entry in the legend; the Line variant below differs
            // only by being indented.
            cs1.Interactive = false;
            cs1.Bold = true;
            cs1.Visible = false;
            cs1.Indented = false;

            return cs1;
        }

        public StudyCustom Build_StudyCustom_Line (int id, string text) {
            // Title in Legend for curve band
            StudyCustom cs1 = new StudyCustom(id, text);
            cs1.Interactive = false;
            cs1.Bold = true;
            cs1.Visible = false;
            cs1.Indented = true;

            return cs1;
        }

        public StudyCustom Build_Interactive_StudyCustom (int id, string text) {
            StudyCustom cs1 = new StudyCustom(id, text);
            // Same as the Value overload below except that no Value is set.
            cs1.Interactive = true;
            cs1.Color = System.Drawing.Color.White;
            cs1.Bold = false;
            cs1.Visible = false;
            cs1.Indented = true;
            cs1.Decimals = 2;

            return cs1;
        }

        public StudyCustom Build_Interactive_StudyCustom(int id, string text, double Value)
        {
            StudyCustom cs1 = new StudyCustom(id, text);
            cs1.Interactive = true;
            cs1.Color = System.Drawing.Color.White;
            cs1.Bold = false;
            cs1.Visible = false;
            cs1.Indented = true;
            cs1.Value = Value;
            cs1.Decimals = 2;

            return cs1;
        }

        public StudyCustom Build_Non_Intereactive_StudyCustom (int id, string text, double Value) {
            StudyCustom cs1 = new StudyCustom(id, text);
            cs1.Interactive = false;
            cs1.Bold = false;
            cs1.Visible = false;
            cs1.Indented = true;
            cs1.Value = Value;
            cs1.Decimals = 2;

            return cs1;
        }

        /// <summary>
        /// builds a custom grid line
        /// </summary>
        /// <param name="Width">the width of the gridline to be drawn</param>
        /// <param name="Value">the 'height'/position of the gridline to be drawn</param>
        /// <param name="color">the color of the gridline to be drawn</param>
        /// <returns>the new gridline</returns>
        public CustomGridLine Build_CustomGridLine (int Width, double Value, System.Drawing.Color color) {
            CustomGridLine g1 = new CustomGridLine();
            g1.Color = color;
            g1.Width = Width;
            // The value sets the position of the line on the axis.
            g1.Value = Value;

            g1.Title.Alignment = System.Drawing.StringAlignment.Near;
            // The line itself is hidden.
            g1.ShowLine = false;

            return g1;
        }


        /// <summary>
        /// Toggles the display of the Regression line
        /// </summary>
        /// <param name="regLine">the context menu item for displaying the regression line</param>
        /// <param name="sl1">the regression line study object</param>
        public void Show_Regression_Line (ref SysaVo.WebForms.Command regLine, ref StudyLine sl1) {
            // Only the study's visibility is toggled; the regLine command passed in is not changed
            // here.
            if (sl1.Visible) {
                sl1.Visible = false;
                return;
            }
            sl1.Visible = true;
        }

        /// <summary>
        /// Loads the Non-target legend content for Analysis charts
        /// </summary>
        /// <param name="statistics1"></param>
        /// <param name="Legend"></param>
        public void SetAnalysisStudy (ref Statistics statistics1, AnalysisStudy Legend) {
            // Studies are added in the order of Legend.list, which sets the order of the legend
            // entries. Each item type has its own format: plain text with NAME, 4 decimals with
            // NAME_VALUE, 0 decimals with NAME_INT, and text only with MESSAGE.
            foreach (ITEMS thisItem in Legend.list) {
                if (thisItem.type == LEGENDTYPE.NAME) {
                    // Every NAME entry uses id 1.
                    StudyCustom sc1 = new StudyCustom(1, thisItem.text);
                    statistics1.Studies.Add(sc1);
                }

                if (thisItem.type == LEGENDTYPE.NAME_VALUE) {
                    Study sc1 = new Study(StudyType.CustomStudy);
                    sc1.Text = thisItem.text;
                    sc1.Value = thisItem.dataValue;
					sc1.Decimals = 4;
                    statistics1.Studies.Add(sc1);
                }

                if (thisItem.type == LEGENDTYPE.MESSAGE) {
                    Study sc1 = new Study(StudyType.CustomStudy);
                    sc1.Text = thisItem.text;
                    statistics1.Studies.Add(sc1);
                }

                if (thisItem.type == LEGENDTYPE.NAME_INT) {
                    Study sc1 = new Study(StudyType.CustomStudy);
                    sc1.Text = thisItem.text;
                    sc1.Value = thisItem.intValue;
                    sc1.Decimals = 0;
                    statistics1.Studies.Add(sc1);
                }
            }
        }


        /// <summary>
        /// Pads array to specified maximum count
        /// </summary>
        /// <param name="maxCount">maximum count</param>
        /// <param name="padValue">padding value</param>
        /// <param name="originalArray">input array</param>
        /// <param name="paddedArray">output array</param>
        public void PadArray (int maxCount, double padValue, double[] originalArray, out double[] paddedArray) {
            // A null input gives a null output and no exception.
            if (originalArray == null) {
                paddedArray = null;
                return;
            }
            // When the length already equals maxCount, the same array is returned as it is: NaN
            // and very large values are not replaced, and changes to the result also change the
            // input.
            if (originalArray.GetLength(0) == maxCount) {
                paddedArray = originalArray;
                return;
            }
            else {
                // The input length must not be larger than maxCount, or the first loop indexes
                // past the end of the new array.
                paddedArray = new double[maxCount];
                int i = 0;
                for (i = 0; (i < originalArray.GetLength(0)); i++) {
                    // NaN and values of 1E+31 or more are treated as empty and replaced with
                    // padValue. For maxCount 5, padValue 0 and input {1, NaN, 3}, the result is
                    // {1, 0, 3, 0, 0}.
                    if (double.IsNaN(originalArray[i]) || (originalArray[i] >= 1E+31)) {
                        paddedArray[i] = padValue;
                    }
                    else {
                        paddedArray[i] = originalArray[i];
                    }
                }

                // The rest of the array, from the end of the input to maxCount, is filled with
                // padValue.
                for (; i < maxCount; i++)
                    paddedArray[i] = padValue;

                return;
            }
        }

        public void Add_Label (Chart chart1, double dX, double dY, string label_text, System.Drawing.Color color) {
            // An empty label returns at once.
            if (label_text == "") {
                return;
            }
        }
    }
}
