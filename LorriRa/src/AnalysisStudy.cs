using System.Collections.Generic;

namespace LorriRa
{
    /// <summary>
    /// Legend content of an analysis chart: the entries in the order they were added, which is
    /// the order the chart classes show them in.
    /// </summary>
    public class AnalysisStudy
    {
        public List<ITEMS> list = new List<ITEMS>();

        public void AddTitle(string text)
        {
            ITEMS item = new ITEMS();
            item.text = text;
            item.type = LEGENDTYPE.TITLE;
            list.Add(item);
        }

        public void AddMessage(string text)
        {
            ITEMS item = new ITEMS();
            item.text = text;
            item.type = LEGENDTYPE.MESSAGE;
            list.Add(item);
        }

        public void AddNameValue(string text, double dataValue)
        {
            ITEMS item = new ITEMS();
            item.text = text;
            item.dataValue = dataValue;
            item.decimals = 4;
            item.type = LEGENDTYPE.NAME_VALUE;
            list.Add(item);
        }

        public void AddNameInteger(string text, int intValue)
        {
            ITEMS item = new ITEMS();
            item.text = text;
            item.intValue = intValue;
            item.decimals = 0;
            item.type = LEGENDTYPE.NAME_INT;
            list.Add(item);
        }
    }
}
