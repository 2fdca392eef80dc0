/*
 * Handles missing entries in an nn-by-p matrix, where any value at or above 1e+31 counts as
 * missing. Two methods fill gaps column by column with the column's mean or median. GStat computes
 * that statistic over the array PStat returns for the column. A third method drops every row that
 * holds a gap, and all three return a new matrix through an out parameter.
 */
namespace ProLib
	{
	public class MISS
		{
        public static void Missing_Data_Replace_Mean(int nn, int p, double[,] dataMatrix, 
            out double[,] matrix)
        {
            double mean; 
            int i;
            double[] data, fdata;
	    
	        matrix = new double[nn,p];
	        for (int column=0; column<p; column++)
	        {
	     	
		        data = Extract_Column_Array(column,nn,p,dataMatrix);
		        fdata = PStat.get_Data_Fix_Data_Array(nn,data);
        		
		        int n = PStat.calc_Number_Observations(fdata);
		        mean = GStat.calc_Mean(n, fdata);
        		
		         for (i=0;i<nn;i++)
		         {
		        	// Only values below 1e+31 are kept; anything else in the column becomes the
		        	// column mean.
		        	if (data[i] < 1e+31)
	            	   matrix[i,column]=data[i];
		        	else	
	            	   matrix[i,column] = mean;	
	            }	    	    
	        }

        }



        public static void Missing_Data_Replace_Median(int nn, int p, double[,] dataMatrix, 
            out double[,] matrix)
	    {
            double median;

            int i;

            double[] data;
		    double[] fdata;
	    
	        matrix = new double[nn,p];
	        for (int column=0; column<p; column++)
	        {
	     	
		        data = Extract_Column_Array(column,nn,p,dataMatrix);
		        fdata = PStat.get_Data_Fix_Data_Array(nn,data);
        		
                int n = PStat.calc_Number_Observations(fdata);
                median = GStat.calc_Median(n, fdata);
        		
		         for (i=0;i<nn;i++)
		         {
		        	// Same rule as the mean version, with the column median as the fill value.
		        	if (data[i] < 1e+31)
	            	   matrix[i,column]=data[i];
		        	else	
	            	   matrix[i,column] = median;	
	            }	    	    
	        }
	   	}


        public static void Missing_Data_Remove_Rows(int nn, int p, double[,] dataMatrix, out int n,
            out double[,] matrix)
        {
            int i,j,k,m;
            int counter=0;

            bool missing;

            double[,] data_hold = new double[nn,p];

	        //Copy array
	        for (i=0; i<nn; i++)
		        for (j=0; j<p; j++)
			        data_hold[i,j] = dataMatrix[i,j];
        	
	        //Identify rows with missing
	        for (i=0; i<nn; i++) 
            {
		        missing=false;
		        // A row with any missing cell is set to 1e+31 throughout, so the copy loop below
		        // needs to test only column 0.
		        for (j=0; j<p; j++) if (data_hold[i,j] >= 1e+31) missing=true;
		        if (missing)
                {
			        for (j=0; j<p; j++) data_hold[i,j] = 1e+31;
		        }
		        else
                {
			        counter++;
                }
	        }
        	
	        // n counts the complete rows. For three rows with a gap only in the middle one, n is
	        // 2, and rows 0 and 2 are kept in order.
	        n = counter;

	        matrix = new double[n,p];

	        m=0;
	        //save data
	        for (k=0; k<nn; k++) 
            {
		        if (data_hold[k,0] < 1e+31) 
                    {
			        for (j=0; j<p; j++)
				        matrix[m,j] = data_hold[k,j];
        			
			        m++;
                    }

	        }
        }

	    /// <summary>
	    /// Copies rows 0 to n-1 of one column into a new array.
	    /// </summary>
	    public static double[] Extract_Column_Array(int column, int n, int p, double[,] data_matrix)
	    {
	        int i;
	        double[] return_array = new double[n];

	        for (i=0;i<n;i++)
		        return_array[i] =  data_matrix[i,column];

	        return return_array;

	    }
		}
}
