/*
 * Reads delimited text line by line and exposes each line as a row of typed columns through
 * IDataProvider. The first call to GetItemProperties or MoveNext reads the first line to infer
 * column names and types. If the first line has a leading separator (a legend column), or every
 * field on it is text, it is taken as a header and the second line is read to re-infer the types.
 * MoveNext keeps one line of lookahead. Current splits the current row into the shared strings
 * array, and each ColumnDescriptor converts its own entry of that array to its column type on
 * demand.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Collections;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.DataProviders
{
   /// <summary>
   /// Represents a delimited text source that can be used as a DataProvider 
   /// object by DravoTec 7.0 for Windows.
   /// </summary>
   public class TextProvider: IDataProvider
   {

      /// <summary>
      /// Lookahead line: after MoveNext it holds the line after the current row, or null once the
      /// reader is exhausted.
      /// </summary>
      TextReader reader;
      char[] separators;
      /// <summary>
      /// previousLine is the row that Current parses; it is set only by MoveNext.
      /// </summary>
      string line, previousLine;
      StringBuilder fieldText;
      /// <summary>
      /// Text of the field most recently read by ParseLine; PropType and Current read it right
      /// after each ParseLine call.
      /// </summary>
      string value;
      int valuesCount;
      bool headers;
      char decimalSeparator;
      /// <summary>
      /// True only when the reader was opened from a file name, so MoveNext closes it at the end of
      /// data; a caller-supplied reader stays open.
      /// </summary>
      bool disposeReader;
      string format;
      /// <summary>
      /// Per-row field texts, one slot per column, filled by Current and read by
      /// ColumnDescriptor.GetValue through its index; slots past the end of a short line are null.
      /// </summary>
      string[] strings;
      CultureInfo culture;


      #region Constructors

      //=03.01.2006===============================================================
      ///	<summary>
      /// Initializes a new instance of the TextProvider class.
      /// </summary>
      ///	<remarks>
      ///	 <p>Initializes a new instance of the TextProvider class without a source.</p>
      ///  </remarks>
      //==========================================================================
      public TextProvider()
      { 
      }

      //=08.07.2007===============================================================
      ///	<summary>
      /// Initializes a new instance of the TextProvider class.
      /// </summary>
      ///	<remarks>
      ///	 <p>Initializes a new instance of the TextProvider class from a file.</p>
      ///  </remarks>
      ///	<param name="fileName">
      /// A <see cref="System.String"/> object representing
      /// the file name to read.
      /// </param>
      //==========================================================================
      public TextProvider(string fileName)
      {
         Open(fileName);
      }

      //=08.07.2007===============================================================
      ///	<summary>
      /// Initializes a new instance of the TextProvider class.
      /// </summary>
      ///	<remarks>
      ///	 <p>Initializes a new instance of the TextProvider class from a reader.</p>
      ///  </remarks>
      ///	<param name="reader">
      /// A <see cref="System.IO.TextReader"/> object representing
      /// the reader to load from.
      /// </param>
      //==========================================================================
      public TextProvider(TextReader reader)
      {
         Open(reader);
      }

      #endregion

      #region Initialization
      /// <summary>
      /// Called by both Open overloads, so opening resets separators, culture, decimal separator,
      /// header state and cached columns. Set Separators and Culture after Open and before the
      /// first read. The parameterless constructor skips this, so Open must be called before use.
      /// </summary>
      private void Init()
      {
         separators = new char[]{',','\t'};
         fieldText= new System.Text.StringBuilder();
         headers = false;
         decimalSeparator = '.';
         culture = new System.Globalization.CultureInfo("en-US");
         itemProps = null;
      }

      //=03.01.2006===============================================================
      ///	<summary>
      /// Opens the connection with the File.
      /// </summary>
      ///	<remarks>
      ///	 <p>Opens the connection with the File.</p>
      ///  </remarks>
      ///	<param name="fileName">
      /// A <see cref="System.String"/> object representing
      /// the file name to open.
      /// </param>
      //==========================================================================
      public void Open(string fileName)
      {    
         reader = File.OpenText(fileName);
         disposeReader = true;
         Init();
      }

      //=08.07.2007===============================================================
      ///	<summary>
      /// Opens the connection with the Reader.
      /// </summary>
      ///	<remarks>
      ///	 <p>Opens the connection with the Reader.</p>
      ///  </remarks>
      ///	<param name="reader">
      /// A <see cref="System.IO.TextReader"/> object representing
      /// the reader to load from.
      /// </param>
      //==========================================================================
      public void Open(TextReader reader)
      {    
         this.reader = reader;
         disposeReader = false;
         Init();
      }

      #endregion

      #region DravoTec.WinForms.Data.IDataProvider Members

      //=03.01.2006===============================================================
      ///	<summary>
      /// Closes the connection with the Provider.
      /// </summary>
      ///	<remarks>
      ///	 <p>Closes the connection with the Provider.</p>
      ///  </remarks>
      //==========================================================================
      public void Close()
      {
         // Closes the reader whether or not it was supplied by the caller, and drops cached
         // columns so they are rebuilt on the next read.
         if(reader!= null)
         {
            reader.Close();
            reader = null;
         }

         itemProps = null;
      }

      System.ComponentModel.PropertyDescriptorCollection IDataProvider.GetItemProperties()
      {
         if(itemProps == null)
         {
            FieldFlags date;
            bool legend = false;

            // DateFormat is kept across Open calls; only a null format falls back to the culture's
            // short date pattern, for example M/d/yyyy under en-US.
            if(format == null)
               format = culture.DateTimeFormat.ShortDatePattern;

            // A leading separator in the first line marks a legend column and also implies a
            // header line.
            line = reader.ReadLine();
            char ch1 = line[0];
            char [] chs = separators;
            int m  = 0;
            while(m<chs.Length)
            {
               if(ch1 == chs[m])
               {
                  headers = true;
                  legend = true;
                  break;
               }

               m++;
            }

            ArrayList props = new ArrayList();
            bool allStrings = true;
            int len = line.Length;
            int pos = 0;
            int index = 0;
            if(legend)
            {
               // Skips the leading separator so that the first named column starts at the next
               // field.
               pos++;
               props.Add(new ColumnDescriptor(0, "Legend", typeof(string)));
               index++;
            }

            // One column per field of the first line. The loop stops when ParseLine reports the
            // end of the line. A trailing separator ends the line too, so "a,b," gives two
            // columns.
            while(true)
            {
               date = ParseLine(line, len, ref pos, true);
               Type type = PropType(date);
               string name = value.Trim();
               // A blank field name falls back to the column index; for example the second field
               // of "x,,y" becomes column "1".
               props.Add(new ColumnDescriptor(index, (name.Length == 0) ? index.ToString(culture) : name, type));
               if(type != typeof(string))
                  allStrings = false;
               if((date & FieldFlags.EndOfLine) != 0)
                  break;
               index++;
            }

            // Includes the legend column, so it matches both the descriptor indexes and the
            // strings slots.
            valuesCount = props.Count;
            this.strings = new string[valuesCount];

            // An all-text first line is treated as column names; the second line then supplies the
            // types. Example: first line "Name,Value", second line "a,2.5" gives Name as string
            // and Value as double.
            if(allStrings || headers)
            {
               line = reader.ReadLine();
               // With only one line, len stays 0 and the loop below is skipped, so types inferred
               // from the header remain.
               len = (line == null) ? 0 : line.Length;
               pos = 0;
               index = 0;
               if(legend)
               {
                  ParseLine(line, len, ref pos, true);
                  index++;
               }

               // Fields missing from a short second line parse as empty text. An empty field keeps
               // isNumber true, so such columns become double.
               while(line != null && index<valuesCount)
               {
                  date = ParseLine(line, len, ref pos, true);
                  ColumnDescriptor d = (ColumnDescriptor)props[index];
                  props[index] = new ColumnDescriptor(index, d.Name, PropType(date));
                  index++;
               }

               headers = true;
            }

            // Cached until Close or Open, so the header lines are read only once.
            PropertyDescriptor[] pda = (PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor));
            itemProps = new PropertyDescriptorCollection(pda);
         }
         return itemProps;
      }
      
      
      PropertyDescriptorCollection itemProps;

      //=03.01.2006===============================================================
      ///	<summary>
      /// Gets the current item of the Provider.
      /// </summary>
      ///	<remarks>
      ///	 <p>Gets the current item of the Provider.</p>
      ///  </remarks>
      //==========================================================================
      object IDataProvider.Current
      {
         get
         {
            FieldFlags date;
            // Requires a row selected by a successful MoveNext; previousLine is null before that
            // and after the end of data.
            int len = previousLine.Length;
            int pos = 0;
            int index = 0;

            // Fields beyond valuesCount are ignored. Once the line ends, the inner loop nulls the
            // remaining slots and pushes index past valuesCount, which ends the outer loop.
            while(index<valuesCount)
            {
               date = ParseLine(previousLine, len, ref pos, false);
               this.strings[index] = value;
               if((date & FieldFlags.EndOfLine) != 0)
               {
                  index++;
                  while(index<valuesCount)
                  {
                     this.strings[index] = null;
                     index++;
                  }
               }
               index++;
            }

            // Returns the provider itself; the column descriptors cast it back and read the
            // strings array.
            return this;
         }
      }
      
      /// <summary>
      /// Only forward reading is supported: position and count report -1, and assigning a position
      /// has no effect.
      /// </summary>
      int IDataProvider.Position
      {
         get{return -1;}
         set{}
      }

      int IDataProvider.Count
      {
         get{return -1;}
      }

      //=03.01.2006===============================================================
      ///	<summary>
      /// Moves to the next item of the Provider.
      /// </summary>
      ///	<remarks>
      ///	 <p>Moves to the next item of the Provider.</p>
      ///  </remarks>
      //==========================================================================
      bool IDataProvider.MoveNext()
      {
         
         // Builds the columns first if needed; that consumes the header line, and line then holds
         // the first data row.
         if(itemProps == null)
            ((IDataProvider)this).GetItemProperties();

         // One-line lookahead: the buffered line becomes the current row, and the next line is
         // read below.
         previousLine = line;

         if(previousLine == null)
         {
            // At the end of data only a reader opened from a file is closed; a caller's reader is
            // left open.
            if(disposeReader)
            {
               reader.Close();
               reader = null;
            }
            return false;
         }

         line = reader.ReadLine();
         return true;
      }

      //=03.01.2006===============================================================
      ///	<summary>
      /// Gets the Flags of the Provider.
      /// </summary>
      ///	<remarks>
      ///	 <p>Gets the Flags of the Provider.</p>
      ///  </remarks>
      //==========================================================================
      DataProviderFlags IDataProvider.Flags
      {
         get
         {
            DataProviderFlags flags = DataProviderFlags.None;
            // Set whenever a header line was detected, so consumers know the first line supplied
            // column names.
            if(headers)
               flags|=DataProviderFlags.ColumnNames;
            return flags;
         }
      }
      
      /// <summary>
      /// Handlers are not stored, so this event is never raised.
      /// </summary>
      event DataChangedEventHandler IDataProvider.DataChanged
      {
         add {}
         remove {}
      }

      #endregion

      #region Public Interface

      public string Separators
      {
         // Each character becomes a separate separator; for example "; " splits on both semicolon
         // and space.
         set{separators = value.ToCharArray();}
         get{return new string(separators);}
      }


      public string DateFormat
      {
         get{return format;}
         set{format = value;}
      }

      public CultureInfo Culture
      {
         get{return culture;}
         // Only the first character of the culture's decimal separator is used to recognise
         // numeric fields.
         set{culture = value; decimalSeparator = culture.NumberFormat.NumberDecimalSeparator[0];}
      }
      #endregion

      #region Retrieving Methods

      /// <summary>
      /// Reads one field starting at pos and leaves pos just past the separator that ended it.
      /// Separators inside double quotes are kept as text. A backslash outside quotes escapes the
      /// next character. With header true the result also carries IsNumber or IsString; EndOfLine
      /// is set when the field ends the line.
      /// </summary>
      FieldFlags ParseLine(string line, int len, ref int pos, bool header)
      {
         char ch;
         int count = 0;
         bool inString = false;
         bool isNumber = true;
         bool escaped = false;
         bool endValue = false;
         bool append;
         FieldFlags dd = 0;

         // The builder is shared across calls, so it is cleared for every field.
         fieldText.Length = 0;

         while(!endValue && pos<len)
         {
            ch = line[pos];

            if(ch == '\\')
            {
               if(inString)
                  fieldText.Append("\\");
               else
               {
                  // Toggling means two backslashes outside quotes leave a single backslash in the
                  // field text.
                  escaped = !escaped;
                  if(escaped)
                  {
                     // The backslash is stored as a placeholder; the next escape char overwrites
                     // it at fieldText[count-1].
                     fieldText.Append('\\');
                     count++;
                     isNumber = false;
                  }
               }
               pos++;
               continue;
            }

            switch(ch)
            {
               // A NUL character ends the field without being stored.
               case '\x0000':
                  endValue = true;
                  break;

               // An escaped quote outside a string becomes a literal quote; otherwise the quote
               // only toggles string mode and is not stored.
               case '"':
                  if(escaped && !inString)
                     fieldText[count-1] = '"';
                  else
                     inString = !inString;
                  isNumber = false;
                  break;

               // An escaped n becomes CR LF, so count must grow by one more for the placeholder
               // index to stay in step.
               case 'n':
                  if(escaped)
                  {
                     fieldText[count-1] = '\r';
                     fieldText.Append('\n');
                  }
                  else
                     fieldText.Append('n');
                  count++;
                  isNumber = false;
                  break;

               // An escaped t only replaces the placeholder with a tab, so count does not change.
               case 't':
                  if(escaped)
                     fieldText[count-1] = '\t';
                  else
                  {
                     fieldText.Append('t');
                     count++;
                  }
                  isNumber = false;
                  break;

               default:
                  // Skips a leading line feed before any field text.
                  if((ch == '\n') && (count == 0))
                     break;

                  append = true;
                  // Digits, the decimal separator and minus keep a field numeric. For example
                  // "-3.5" stays a number under en-US, while "3e5" becomes text.
                  if(((ch < '0') || (ch > '9')) && (ch != decimalSeparator) && (ch != '-'))
                  {
                     // A separator outside quotes ends the field and is not stored; inside quotes
                     // it is kept as text.
                     if(Array.IndexOf(separators, ch) >= 0)
                     {
                        append = inString;
                        endValue = !inString;
                     }

                     if(!endValue)
                        isNumber = false;
                  }

                  if(append)
                  {
                     fieldText.Append(ch);
                     count++;
                  }
                  break;
            }

            // An escape applies only to the character right after the backslash.
            escaped = false;
            pos++;
         }

         this.value = fieldText.ToString();

         if(header)
         {
            if(isNumber)
               dd |= FieldFlags.IsNumber;
            else
               dd |= FieldFlags.IsString;
         }

         // Reported as soon as the line is consumed, including when a separator was the last
         // character.
         if(pos == len)
            dd |= FieldFlags.EndOfLine;

         return dd;
      }

      /// <summary>
      /// Must be called right after ParseLine, because it tests the shared value field. Non-numeric
      /// text becomes DateTime when ChartHelpers.TryParseDate accepts it with the current format
      /// and culture; otherwise it is string.
      /// </summary>
      Type PropType(FieldFlags date)
      {
         if((date & FieldFlags.IsNumber) != 0)
         {
            return typeof(double);
         }
         else
         {
            DateTime dt;
            if(value!=null)
            {
               if(ChartHelpers.TryParseDate(value, format, culture, out dt))
                  return typeof(DateTime);
               return typeof(string);
            }
            else
            {
               return typeof(string);
            }
         }
      }

      #region Nested Type: ColumnDescriptor
      /// <summary>
      /// Property descriptor for one column, reading the entry at its index from the provider's
      /// strings array.
      /// </summary>
      class ColumnDescriptor : TypedDescriptor
      {
         int index;

         public ColumnDescriptor(int index, string name, Type ptype)
            : base(name, ptype)
         {
            this.index = index;
         }

         /// <summary>
         /// obj must be the TextProvider returned by Current, since the value comes from its
         /// per-row strings.
         /// </summary>
         public override object GetValue(object obj)
         {
            object v;
            TextProvider tp = (TextProvider)obj;
            string str = tp.strings[index];
            // Null slots, from short lines, and empty fields both yield null.
            if(str!=null)
            {
               if(str.Length > 0)
               {
                  try
                  {
                     // Doubles parse with the provider's culture and dates must match DateFormat
                     // exactly. Any other type returns the raw text.
                     switch(Type.GetTypeCode(type))
                     {
                        case System.TypeCode.Double:
                           v = Double.Parse(str, tp.culture);
                           break;
                        case System.TypeCode.Decimal:
                           v = str;
                           break;
                        case System.TypeCode.DateTime:
                           v = DateTime.ParseExact(str, tp.format, tp.culture);
                           break;
                        case System.TypeCode.Int32:
                           v = Int32.Parse(str, tp.culture);
                           break;
                        case System.TypeCode.String:
                           v = str;
                           break;
                        default:
                           v = str;
                           break;
                     }
                     return v;
                  }
                  catch(FormatException)
                  {
                  }
                  // Text that fails to parse as its column type is returned unchanged as a string.
                  return str;
               }            
            }
            return null;
         }
      }

      #endregion

      #endregion
   }
}
