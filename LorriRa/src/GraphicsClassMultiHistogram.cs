using System;
using System.Windows.Forms;
using System.Drawing;
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using DravoTec.WinForms.Adornments;
using ProLib;
using FarPoint.Excel;

namespace LorriRa
{
   class GraphicsClassMultiHistogram :  GraphicsClassBase
   {
      private string[] varNames;     // var names that correspond to X and Ys on the graph 
      private object[] objY;         // Measurement and HLS tables

      private Statistics statistics1        = null;
      private Study      NumDisplay         = null;
      private Study      NumObserved        = null;
      private StudyCustom scObservedMean    = null;
      private StudyCustom scObservedMedian  = null;
      private StudyCustom scMaximumDL       = null;
      private StudyCustom scMinimumDL       = null;
      private StudyCustom scObservedSD      = null;
      private StudyCustom scNorm            = null;
      private StudyCustom scLess            = null;
      private StudyCustom scMore            = null;

      private CustomGridLine cglOMu          = null;
      private CustomGridLine cglMed          = null;
      private CustomGridLine cglMaxDL        = null;
      private CustomGridLine cglMinDL        = null;

      // Constructor includes the following parameters
      //   chart1 - dravoTec object reference
      //   title - title that appears at the top of the graph
      //   varNames - string array of the variables 
      //   MultiFlag - unused flag
      //   objYData - table of data
      /// <summary>
      ///  Constructor taking a chart, title and values for the histogram
      /// </summary>
      public GraphicsClassMultiHistogram( DravoTec.WinForms.Chart chart1, String title, string[] varNames,
                                          bool MultiFlag, object[] objYData) : base( chart1, title, varNames, objYData)
      {
         // setChart must run before Build_Histogram, because the second method uses statistics1.
         setChart( chart1, varNames );
         // Code 0 means every value is treated as observed. The NaN limits are passed along but
         // not read on that path.
         Build_Histogram( chart1, 0, Double.NaN, Double.NaN );

      }// end of constructor GraphicsClass_Multi_Histogram for No_DL data



      // Constructor includes the following parameters
      //   chart1 - dravoTec object reference
      //   title - title that appears at the top of the graph
      //   varNames - string array of the variables 
      //   MultiFlag - unused flag
      //   DL2_Code - code for ND approach {0 = NoDL sets; 1 = replace with DL}; 2 = replace with 0; 3 = RROS_replace}; 
      //   minND - minimum ND value
      //   maxND - maximum ND value
      //   objYData - table of data
      //   objDxyData - table of corresponding data qualifers
      /// <summary>
      ///  Constructor taking a chart, title and values for the histogram
      /// </summary>
      public GraphicsClassMultiHistogram( DravoTec.WinForms.Chart chart1, String title, string[] varNames,
                                          bool MultiFlag, int DL2_Code, double minND, double maxND,
                                          object[] objYData, object[] objDxyData  ) : base( chart1, title, varNames, objYData, objDxyData )
      {
         setChart(chart1, varNames );
         // DL2_Code decides how the legend reports detects and nondetects for each dataset.
         Build_Histogram( chart1, DL2_Code, minND, maxND );


      }// end of constructor GraphicsClass_Multi_Histogram with DLs


      // Event handler for changes in the Study custom box
      private void statistics1_StudyChanged( object sender, StudyChangedEventArgs e )
      {
         // Each click flips the normal curve, so two clicks restore it.
         if ( e.Study == scNorm )
         {
             (( IntervalChartWithNormal )statistics1.Gallery.Histogram).ShowNormal = !( ( IntervalChartWithNormal) statistics1.Gallery.Histogram).ShowNormal;
         }

         else if ( e.Study == scLess )
         {
             // The count never drops below 4. At 4, a click on Less Bins does nothing.
             if (( (IntervalChart) statistics1.Gallery.Histogram).Intervals > 4  )
             {
               (( IntervalChart )statistics1.Gallery.Histogram).Intervals --;
             }
         }
         else if ( e.Study == scMore )
         {
             // The count never rises above 100. At 100, a click on More Bins does nothing.
             if (((IntervalChart) statistics1.Gallery.Histogram).Intervals < 100 )
             {
             ((IntervalChart)statistics1.Gallery.Histogram).Intervals ++;
             }
         }
         else if ( e.Study == scObservedMean )
         {
            // These toggles use cglOMu, cglMed, cglMaxDL and cglMinDL, which are never assigned in
            // this class. Those branches depend on the lines being created before these studies
            // fire.
            cglOMu.ShowLine  = ! cglOMu.ShowLine;
         }
         else if ( e.Study == scObservedMedian )
         {
            cglMed.ShowLine  = ! cglMed.ShowLine;
         }
         else if ( e.Study == scMaximumDL )
         {
            cglMaxDL.ShowLine = ! cglMaxDL.ShowLine;
         }
         else if ( e.Study == scMinimumDL )
         {
            cglMinDL.ShowLine = ! cglMinDL.ShowLine;
         }
      }// end of event handler for statistics1_StudyChange

      // Function to initialize the DravoTec control 
      private void setChart( DravoTec.WinForms.Chart chart1, string[] varNames )
      {
         // Series and data are cleared first, so a chart that is being reused does not keep an
         // earlier dataset.
         chart1.Series.Clear();
         chart1.Data.Clear();        // resets HLS and measurements
         // There is one series for each dataset. The series names set below assume varNames has no
         // more entries than objYData.
         chart1.Data.Series = objYData.Length;        // resets to Measurements

         for ( int s = 0; s < varNames.Length; s++ )
            chart1.Series[s].Text = varNames[s];  // add names to otbl

         chart1.LegendBox.Visible = true; 
         chart1.LegendBox.Dock = DockArea.Top; 
         chart1.View3D.Enabled = true;
         // Clustering places all datasets on one depth level in 3-D.
         chart1.View3D.Cluster = true;// this value merges all the datasets to one level (zero) in 3-D
         chart1.AxisX.Visible = true;
         chart1.AxisX.ResetMin();
         chart1.AxisX.ResetMax();

         chart1.AxisY.LabelsFormat.Decimals = 0;

         chart1.LegendBox.Visible = true;


         chart1.DataGrid.ReadOnly = false; 
 
         chart1.AllSeries.MarkerSize = 2;                    // for points
         chart1.Highlight.Enabled = true;
         // The logarithmic and inverted styles are removed and automatic margins are added, so
         // frequency counts always read upward on a linear axis.
         chart1.AxisY.Style = chart1.AxisY.Style & ~AxisStyles.Logarithmic;
         chart1.AxisY.Style = chart1.AxisY.Style & ~AxisStyles.Inverted;
         chart1.AxisY.Style = chart1.AxisY.Style | AxisStyles.Automargins;

         // A new Statistics object is bound to this chart, and all studies and the histogram
         // gallery below belong to it.
         statistics1 = new Statistics();
         statistics1.Chart = chart1;
         statistics1.LegendBox.Visible = true;
         statistics1.LegendBox.Dock = DockArea.Bottom;


      }  // end of setChart



      // Function to build and format the histogram
      private void Build_Histogram( DravoTec.WinForms.Chart chart1, int DL2_Code, Double minND, Double maxND )
      {
         // These start at the opposite extremes so the first usable value replaces both. For
         // example, the values 3, NaN and 7 give minV = 3 and maxV = 7.
         double minV = Double.MaxValue;
         double maxV = Double.MinValue;

         int numDS = objYData.Length;
         int numNames = Names.Length;
         // Only the first min datasets are plotted. A dataset without a matching name, or a name
         // without a dataset, is skipped here.
         int min = GraphLib.Minimum( numDS, numNames );

         // set up private copys of variables  
         objY       = new object[numDS];

         for ( int col = 0; col < numDS; col++ )
         {
            objY[col]   = objYData[col];
         }

         varNames   = new string[numNames];
         for ( int col = 0; col < numNames; col++ )
            varNames[col]   = Names[col];
         
        // fill the chart data for each dataset
        for ( int series = 0; series < min; series++ )
        {
           // A null dataset gets no chart data and leaves minV and maxV unchanged.
           if ( objYData[series] != null )
           {
              double[] varY = (double[] )objYData[series];
              int nRows = varY.Length;

              int ms  = chart1.Points[series,0].MarkerSize;

              // Point 0 is set to NaN first, so the series has a point before the loop runs. With
              // an empty array, nothing else is written to this series.
              chart1.Data.Y[series,0] = Double.NaN;

              for ( int row = 0; row < nRows; row++ )
              {
                 // match out values and find max and min values in Y for range of Y axis
                 if ( Double.IsNaN( varY[row] ) || varY[row] >= 1e31 )
                    chart1.Data.Y[series, row]  = Double.NaN;
                 else
                    chart1.Data.Y[series, row]  = varY[row];
 
                 // Only values below 1e31 that are not NaN can move minV and maxV, so the axis
                 // range comes from plottable values alone. If every value is excluded, minV stays
                 // at Double.MaxValue and maxV at Double.MinValue.
                 if ( varY[row] < 1e31 )
                 {
                    if ( ! Double.IsNaN( varY[row] ) && varY[row] < minV )
                       minV = varY[row];
                    if ( ! Double.IsNaN( varY[row] ) && varY[row] > maxV )
                       maxV = varY[row];
                 }
              }  // end of for each row 
           }  // end if objY[series] is not NULL
        }  // end of for each column


        // Begin custom addition for Multivariate graphs
        Build_Multi_Dataset_Legend_Box( chart1, varNames, DL2_Code, minND, maxND );
        if ( min > 1 )
           chart1.LegendBox.Visible = true;

        // End of custom addition for Multivariate graphs


         Set_Histogram( chart1 );

         double Binwidth = SetHistoXaxis( ref statistics1, minV, maxV );
         // A bin width below 4 from SetHistoXaxis triggers a second pass over the axis using the
         // same data range.
         if ( Binwidth < 4 )
            AdjustHistogramXaxis( ref statistics1, minV, maxV );

         // The handler is attached only after every study exists, so scNorm, scLess and scMore are
         // set before any change event compares against them.
         statistics1.StudyChanged += new DravoTec.WinForms.Statistical.StudyChangedEventHandler(statistics1_StudyChanged);

          chart1.AxisY.Title.Text = "Frequency";
          chart1.AxesX[1].Title.Text = "Data Range";
      
      }   // end of function Build_Histogram
      
      
      // Function to initialize histogram to a default set of values
      private void Set_Histogram( DravoTec.WinForms.Chart chart1 )
      {
         // The histogram gallery is assigned before its axis and interval settings are changed
         // below.
         chart1.GalleryAttributes = statistics1.Gallery.Histogram;
         statistics1.Gallery.Histogram.AxisX.ResetMin();
         statistics1.Gallery.Histogram.AxisX.ResetMax();
         statistics1.Gallery.Histogram.AxisX.ForceBaseline = false;
         statistics1.Gallery.Histogram.ShowLimits = false; 

         // This is the starting bin count. The Less and More buttons then move it one step at a
         // time, within the range 4 to 100.
         statistics1.Gallery.Histogram.Intervals = 10;    // 10 default bins

         statistics1.Gallery.Histogram.AxisX.Min      = 34.0;
         statistics1.Gallery.Histogram.AxisX.Max      = 988;

         statistics1.Gallery.Histogram.ShowNormal  = true; 
 
 
      }  // end of Set_Histogram

      // function to build legends for multi mood 3, dataset graphs 
      private void Build_Multi_Dataset_Legend_Box( DravoTec.WinForms.Chart chart1, string[] varNames, int DL2_Code, Double minND, Double maxND )
      {
         // ls gives each study the next position in the legend table. It must go up by one for
         // every study added, titles included, or rows would overlap.
         int ls = 0;      // counter for xpoistion in studies table

         // outouts here sit in a smaller font at the bottom of the graph,
         // where the labels are defined by a series of LegendBox statements

         statistics1.LegendBox.Visible = true;
         statistics1.LegendBox.BackColor = Color.WhiteSmoke;
         statistics1.LegendBox.Border = DockBorder.Thin;
         statistics1.LegendBox.Dock = DockArea.Bottom;

         int total_Detects, num_Nondetects;
         double[] dataArray = null;
         double[] samplePartitionArray = null, detects = null;

         // This loop runs over objY, not over the min count used for plotting. varNames therefore
         // needs at least as many entries as objY. Like the plotting loop, it skips a null dataset,
         // so every other entry of objY must be a double array.
         for ( int ds  = 0; ds < objY.Length; ds++ )
         {
            if ( objY[ds] == null ) continue;
            // The dataset name goes in as a title row before its statistics.
            statistics1.Studies.Add( Build_StudyCustom_Title( ls ++, varNames[ds]));
            dataArray = (double[]) objY[ds];

            // DL2_Code picks which rows are shown. Code 0 uses every value, while codes 1 and 2
            // report counts and statistics for the detects only. Any other code shows just the
            // title row.
            switch ( DL2_Code )
            {
               case 0:
                  NumDisplay     = Build_Non_Intereactive_StudyCustom( ls++, "Number of Values", dataArray.Length );
                  NumDisplay.Decimals = 0;

                  statistics1.Studies.Add(NumDisplay);
                  scObservedMean = Build_Non_Intereactive_StudyCustom( ls++, "Mean", GStat.calc_Mean( dataArray.Length, dataArray ) );
                  statistics1.Studies.Add(scObservedMean);
                  scObservedSD   = Build_Non_Intereactive_StudyCustom( ls++, "SD", GStat.calc_Standard_Deviation( dataArray.Length, dataArray ) );
                  statistics1.Studies.Add(scObservedSD);
                  break;
               case 1:
                  // objDxyData[ds] must be a double array that runs in parallel to dataArray.
                  samplePartitionArray = (double[]) objDxyData[ds];
                  detects = NDStat.get_Detection_Array( dataArray.Length, dataArray, samplePartitionArray );
                  // If there is no detection array, this dataset gets only its title row and the
                  // next dataset continues at the following position.
                  if ( detects == null ) break;

                  NumObserved     = Build_Non_Intereactive_StudyCustom( ls++, "Number of Detects", detects.Length );
                  NumObserved.Decimals = 0;
                  statistics1.Studies.Add(NumObserved);
                  // The nondetect count is taken from the qualifier array alone, not from the
                  // values.
                  num_Nondetects  = NDStat.get_Nondetect_Count( samplePartitionArray.Length, samplePartitionArray );
                  NumDisplay      = Build_Non_Intereactive_StudyCustom( ls++, "Number of Nondetects", num_Nondetects );
                  NumDisplay.Decimals = 0;

                  statistics1.Studies.Add(NumDisplay);
                  scObservedMean = Build_Non_Intereactive_StudyCustom( ls++, "Mean of Detects", GStat.calc_Mean( detects.Length, detects ) );
                  statistics1.Studies.Add(scObservedMean);
                  scObservedSD   = Build_Non_Intereactive_StudyCustom( ls++, "SD", GStat.calc_Standard_Deviation( detects.Length, detects ) );
                  statistics1.Studies.Add(scObservedSD);
                  break;
               case 2:
                  samplePartitionArray = (double[]) objDxyData[ds];
                  detects = NDStat.get_Detection_Array( dataArray.Length, dataArray, samplePartitionArray );
                  if ( detects == null ) break;

                  NumObserved     = Build_Non_Intereactive_StudyCustom( ls++, "Number of Detects", detects.Length );
                  NumObserved.Decimals = 0;

                  statistics1.Studies.Add(NumObserved);
                  num_Nondetects  = NDStat.get_Nondetect_Count( samplePartitionArray.Length, samplePartitionArray );
                  NumDisplay      = Build_Non_Intereactive_StudyCustom( ls++, "Number of Nondetects", num_Nondetects );
                  NumDisplay.Decimals = 0;

                  statistics1.Studies.Add(NumDisplay);
                  scObservedMean = Build_Non_Intereactive_StudyCustom( ls++, "Mean of Detects", GStat.calc_Mean( detects.Length, detects ) );
                  statistics1.Studies.Add(scObservedMean);
                  scObservedSD   = Build_Non_Intereactive_StudyCustom( ls++, "SD", GStat.calc_Standard_Deviation( detects.Length, detects ) );
                  statistics1.Studies.Add(scObservedSD);
                  break;
               case 3:
                  samplePartitionArray = (double[]) objDxyData[ds];
                  // Here detects is computed, but the rows below use the full dataArray, and there
                  // is no null check.
                  detects = NDStat.get_Detection_Array( dataArray.Length, dataArray, samplePartitionArray );

                  NumObserved     = Build_Non_Intereactive_StudyCustom( ls++, "Number of Detects", dataArray.Length );
                  NumObserved.Decimals = 0;

                  statistics1.Studies.Add(NumObserved);
                  num_Nondetects  = NDStat.get_Nondetect_Count( samplePartitionArray.Length, samplePartitionArray );
                  NumDisplay      = Build_Non_Intereactive_StudyCustom( ls++, "Number of Nondetects", num_Nondetects );
                  NumDisplay.Decimals = 0;

                  statistics1.Studies.Add(NumDisplay);
                  scObservedMean = Build_Non_Intereactive_StudyCustom( ls++, "Mean", GStat.calc_Mean( dataArray.Length, dataArray ) );
                  statistics1.Studies.Add(scObservedMean);
                  scObservedSD   = Build_Non_Intereactive_StudyCustom( ls++, "SD", GStat.calc_Standard_Deviation( dataArray.Length, dataArray ) );
                  statistics1.Studies.Add(scObservedSD);
                  break;
               default:
                  break;
            }
         }  // for each dataset

         // An empty title row separates the per-dataset statistics from the interactive controls.
         statistics1.Studies.Add( Build_StudyCustom_Title( ls++, ""));
         // scNorm, scLess and scMore are the only studies the change handler acts on. The rows
         // built above are display only.
         scNorm      = Build_Interactive_StudyCustom( ls++, "Normal Distribution" );
         statistics1.Studies.Add(scNorm);


         // A second blank row sets the bin controls apart from the normal-curve toggle.
         statistics1.Studies.Add( Build_StudyCustom_Title( ls++, ""));
         scLess      = Build_Interactive_StudyCustom( ls++, "Less Bins" );
         statistics1.Studies.Add(scLess);
         scMore      = Build_Interactive_StudyCustom( ls++, "More Bins" );
         statistics1.Studies.Add(scMore);
      }   // end of Build_Multi_Dataset_Legend_Box

   }  // end of class Graphics_Class_Multi_Histogram 
}
